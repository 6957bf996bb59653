/*
 * Fills the achievement labels when a new entry is shown. m_data must be an
 * AchievementNotificationData or the cast throws.
 */
using UnityEngine;

public class AchievementNotificationDisplay : NotificationDisplay
{
    [SerializeField] private UILabel m_descriptionLabel;
    [SerializeField] private UILabel m_rewardAmountLabel;

    public override void UpdateDisplay()
    {
        base.UpdateDisplay();

        AchievementNotificationData data = (AchievementNotificationData)m_data;

        m_descriptionLabel.text = data.Description;
        // A reward of "50" shows as "+50".
        m_rewardAmountLabel.text = "+" + data.rewardAmount;
    }
}
