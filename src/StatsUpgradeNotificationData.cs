
/// <summary>
/// Carries an upgraded definition plus a description string to StatsUpgradeNotificationDisplay.
/// That display resolves the description through Localization and fills it with the definition's
/// name and level.
/// </summary>
public class StatsUpgradeNotificationData : NotificationData
{
    private UpgradeableDefinition m_upgradeableDefinition;
    private string m_description;

    public StatsUpgradeNotificationData(UpgradeableDefinition upgradeableDefinition, string description)
    {
        m_upgradeableDefinition = upgradeableDefinition;
        m_description = description;
    }

    public UpgradeableDefinition UpgradeableDefinition
    {
        get
        {
            return m_upgradeableDefinition;
        }
    }

    public string Description
    {
        get
        {
            return m_description;
        }
    }

}
