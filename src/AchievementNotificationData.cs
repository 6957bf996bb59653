/// <summary>
/// Holds a description and a reward amount, both already strings, for a completed achievement. The
/// notification queue builds it, and AchievementNotificationDisplay reads it back to fill its
/// labels.
/// </summary>
public class AchievementNotificationData : NotificationData
{
    private string m_description;
    private string m_rewardAmount;

    public AchievementNotificationData(string description, string rewardAmount)
    {
        m_description = description;
        m_rewardAmount = rewardAmount;
    }

    public string Description
    {
        get
        {
            return m_description;
        }
    }

    public string rewardAmount
    {
        get
        {
            return m_rewardAmount;
        }
    }
}
