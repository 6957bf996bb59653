/*
 * Fills the stat-upgrade notification with a localized template holding the upgrade's name and
 * level, plus an icon chosen from the upgrade's stat type.
 */
using UnityEngine;


public class StatsUpgradeNotificationDisplay : NotificationDisplay
{
    [SerializeField] private UILabel m_descriptionLabel;
    [SerializeField] private UISprite m_iconSprite;

    public override void UpdateDisplay()
    {
        base.UpdateDisplay();

        StatsUpgradeNotificationData data = (StatsUpgradeNotificationData)m_data;

        UpgradeableDefinition upgradeableDefinition = data.UpgradeableDefinition;

        // Description is a localization key. In the result, %N becomes the upgrade name and %M its
        // level, so a level-3 upgrade turns %M into "3".
        m_descriptionLabel.text = Localization.Get(data.Description).Replace("%N", upgradeableDefinition.Name).Replace("%M", upgradeableDefinition.Level.ToString());

        // UpgradeType is a string, and it is mapped to a stat id before the icon is chosen.
        CharacterDefinition.StatId stat = CharacterDefinition.GetStatIdFromString(upgradeableDefinition.UpgradeType);
        // Stats other than these four leave the icon sprite as it was.
        switch(stat)
        {
            case CharacterDefinition.StatId.Health:
            {
                m_iconSprite.spriteName = "HC-UI-stats-item-icon-health-heart";
            }
            break;

            case CharacterDefinition.StatId.Attack:
            {
                m_iconSprite.spriteName = "HC-UI-stats-item-icon-strength-arm";
            }
            break;

            case CharacterDefinition.StatId.Defense:
            {
                m_iconSprite.spriteName = "HC-UI-stats-item-icon-shield";
            }
            break;

            case CharacterDefinition.StatId.CriticalHitChance:
            {
                m_iconSprite.spriteName = "HC-UI-stats-item-icon-critical-chance";
            }
            break;
        }
    }
}
