/*
 * Raises achievement notices and follows one display to check that they queue. The second notice
 * waits until the first is gone, and loading a mission hides the display while notices are still
 * pending.
 */
using UnityEngine;
using Xunit;

/// <summary>In-game notices show one at a time in arrival order; a new mission drops the rest.</summary>
public class NotificationQueueTests : PlayerTest
{
    [Fact]
    public void NoticesShowOneAtATimeInOrderAndANewMissionDropsThoseLeft()
    {
        BootAsSeer();
        AchievementNotificationDisplay display = Object.FindObjectOfType<InGameNotificationQueue>().GetComponentsInChildren<AchievementNotificationDisplay>(true)[0];
        UILabel description = (UILabel)Host.Get(display, "m_descriptionLabel");
        AchievementManager.Instance.IncrementAchievementValue("DESTROY_CRATES", 10);
        AchievementManager.Instance.IncrementAchievementValue("DEAL_DAMAGE", 1000);
        Assert.Contains("DESTROY_CRATES", description.text);
        // The first notice is still up after three seconds. The loop that follows then polls every
        // quarter second, for up to ten seconds, until the next notice replaces it.
        Engine.RunFor(3f);
        Assert.Contains("DESTROY_CRATES", description.text);
        for (int i = 0; i < 40 && description.text.Contains("DESTROY_CRATES"); i++) Engine.RunFor(0.25f);
        Assert.Contains("DEAL_DAMAGE", description.text);
        Assert.True(display.gameObject.activeSelf);

        AchievementManager.Instance.IncrementAchievementValue("COMPLETE_MISSIONS", 1);
        // These two notices are still queued when the mission loads, and the load must drop them.
        AchievementManager.Instance.IncrementAchievementValue("DESTROY_CRATES", 50);
        Play("click acceptButton", "wait 5");
        Assert.False(display.gameObject.activeSelf);
        NoErrors();
    }
}
