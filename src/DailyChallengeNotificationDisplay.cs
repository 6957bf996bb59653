/*
 * Fills the daily challenge labels when a new entry is shown. m_data must be a
 * DailyChallengeNotificationData or the cast throws.
 */
using UnityEngine;


public class DailyChallengeNotificationDisplay : NotificationDisplay
{
    [SerializeField] private UILabel m_descriptionLabel;
    [SerializeField] private UILabel m_rewardAmountLabel;

    public override void UpdateDisplay()
    {
        base.UpdateDisplay();

        DailyChallengeNotificationData data = (DailyChallengeNotificationData)m_data;

        m_descriptionLabel.text = data.Description;
        // A reward of "50" shows as "+50".
        m_rewardAmountLabel.text = "+" + data.rewardAmount;
    }
}
