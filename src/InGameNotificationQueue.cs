/*
 * Shows in-game notifications one at a time. Game events create data objects that AddToQueue
 * appends. AdvanceQueue picks the display matching the head entry's type and waits for its
 * completion event. After that the head is removed, and half a second later the next entry is
 * shown. m_currentNotificationDisplay stays set until that delay ends.
 */
using System.Collections.Generic;
using UnityEngine;
using DailyChallenges;


public class InGameNotificationQueue : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the entry on screen, and later entries wait in arrival order.
    /// </summary>
    private List<NotificationData> m_notificationQueue;

    [SerializeField]
    private DailyChallengeNotificationDisplay dailyChallengeDisplay;

    [SerializeField]
    private AchievementNotificationDisplay achievementDisplay;
    
    [SerializeField]
    private ShieldCollectNotificationDisplay shieldCollectDisplay;

    [SerializeField]
    private StatsUpgradeNotificationDisplay statsDisplay;


    private NotificationDisplay m_currentNotificationDisplay;

    private void Awake()
    {
        m_notificationQueue = new List<NotificationData>();

        dailyChallengeDisplay.gameObject.SetActive(false);
        achievementDisplay.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
        DailyChallenge.OnDailyChallengeComplete += OnDailyChallengeComplete;
        Achievement.OnAchievementComplete += OnAchievementComplete;
        Character.ShieldCollect += OnShieldCollect;
        UpgradeManager.OnUpgradeFinishedEvent += OnStatUpgradeFinished;
    }

    private void OnDisable()
    {
        GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
        DailyChallenge.OnDailyChallengeComplete -= OnDailyChallengeComplete;
        Achievement.OnAchievementComplete -= OnAchievementComplete;
        Character.ShieldCollect -= OnShieldCollect;
        UpgradeManager.OnUpgradeFinishedEvent -= OnStatUpgradeFinished;
    }

    /// <summary>
    /// A newly ready gameplay manager drops any pending or showing notifications.
    /// </summary>
    private void OnGameplayManagerReady(GameplayManager gameplayManager)
    {
        ClearQueue();
    }
    private void OnDailyChallengeComplete(DailyChallenge challenge)
    {
        // Reward amounts are turned into strings here, and the display adds the plus sign.
        DailyChallengeNotificationData data = new DailyChallengeNotificationData(challenge.Description, challenge.RewardAmount.ToString());
        AddToQueue(data);
    }

    private void OnAchievementComplete(Achievement achievement)
    {
        AchievementNotificationData data = new AchievementNotificationData(achievement.Description, achievement.RewardAmount.ToString());
        AddToQueue(data);
    }

    private void OnShieldCollect()
    {
        ShieldCollectNotificationData data = new ShieldCollectNotificationData();
        AddToQueue(data);
    }

    private void OnStatUpgradeFinished(UpgradeableDefinition upgradeableDefinition, CharacterManager.Characters character)
    {
        // The description is a localization key. StatsUpgradeNotificationDisplay resolves it and
        // fills in the upgrade's name and level.
        StatsUpgradeNotificationData data = new StatsUpgradeNotificationData(upgradeableDefinition, "STAT_NOTIFICATION_DESC");
        AddToQueue(data);
    }

    public void ClearQueue()
    {
        Debug.Log("InGameNotificationQueue::ClearQueue");
        if( m_currentNotificationDisplay != null )
        {
            // Unsubscribing stops this display's completion from calling back into the replaced
            // queue.
            m_currentNotificationDisplay.OnNotificationDisplayComplete -= OnNotificationDisplayComplete;
            m_currentNotificationDisplay.gameObject.SetActive(false);
            m_currentNotificationDisplay = null;
        }
        m_notificationQueue = new List<NotificationData>();
    }

    public void AddToQueue(NotificationData notificationData)
    {
        m_notificationQueue.Add(notificationData);
        // Starts only when this is the sole entry and nothing is on screen. For example, adding A
        // to an empty queue shows it at once, while adding B then gives a count of 2 and waits.
        // During the half-second gap the old display is still set, so an item added then waits for
        // DelayedAdvance.
        if (m_notificationQueue.Count == 1 && m_currentNotificationDisplay == null)
        {
            AdvanceQueue();
        }

        Debug.Log(m_notificationQueue.Count);
    }

    private void AdvanceQueue()
    {
        Debug.Log("Advance Notification Queue!");

        NotificationData data = m_notificationQueue[0];

        // Dispatch is by the concrete data type, and each type has its own display object.
        if (data is DailyChallengeNotificationData)
        {
            m_currentNotificationDisplay = dailyChallengeDisplay;
        }
        else if (data is AchievementNotificationData)
        {
            m_currentNotificationDisplay = achievementDisplay;
            SfxLibrary.Instance.OnUiUnlockUpgrade();
        }
        else if (data is ShieldCollectNotificationData)
        {
            m_currentNotificationDisplay = shieldCollectDisplay;
        }
        else if (data is StatsUpgradeNotificationData)
        {
            m_currentNotificationDisplay = statsDisplay;
        }

        m_currentNotificationDisplay.gameObject.SetActive(true);
        m_currentNotificationDisplay.Display(data);
        // Subscribed after Display and removed again in OnNotificationDisplayComplete, so each
        // display reports once per shown entry.
        m_currentNotificationDisplay.OnNotificationDisplayComplete += OnNotificationDisplayComplete;
    }

    private void OnNotificationDisplayComplete(NotificationDisplay notificationDisplay)
    {
        Debug.Log("OnNotificationDisplayComplete");
        notificationDisplay.OnNotificationDisplayComplete -= OnNotificationDisplayComplete;
        // The finished entry leaves the list now. The display stays active and assigned for 0.5
        // seconds until DelayedAdvance hides it.
        m_notificationQueue.RemoveAt(0);
        Invoke("DelayedAdvance", 0.5f);
        
    }

    private void DelayedAdvance()
    {
        m_currentNotificationDisplay.gameObject.SetActive(false);
        m_currentNotificationDisplay = null;

        if (m_notificationQueue.Count > 0)
        {
            AdvanceQueue();
        }

    }
}
