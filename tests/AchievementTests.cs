/*
 * Drives the game as a player would and checks the achievement system end to end. The first test
 * finishes a mission and follows the rewards through the gem balance, the notification labels and
 * the achievements list panel. The second test raises one achievement's value directly, step by
 * step. It checks what each tier pays, that completion happens only once, and that progress
 * survives a save and a relaunch.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Achievements count progress in tiers, pay each tier, notify and list it.</summary>
public class AchievementTests : PlayerTest
{
    [Fact]
    public void AFinishedMissionPaysTheFirstTierNotifiesAndShowsInTheList()
    {
        StartSeerMission();
        Play("hold W 0.8");
        int gems = GemTracker.Instance.Gems;
        // Killing every living minion is what ends the mission, and that finished mission is what
        // advances COMPLETE_MISSIONS.
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4");
        Achievement missions = AchievementManager.Instance.GetAchievement("COMPLETE_MISSIONS");
        Assert.Equal(1, missions.CurrentTier);
        // Each first tier pays 5 gems; the damage dealt may have finished one too.
        Assert.Equal(gems + 5 * AchievementManager.Instance.Achievements.Count(a => a.CurrentTier == 1), GemTracker.Instance.Gems);
        UILabel[] shown = Object.FindObjectOfType<AchievementNotificationDisplay>().GetComponentsInChildren<UILabel>();
        Assert.Contains("+5", shown.Select(l => l.text));

        // This is the path through the after-mission screens back to the map, where the
        // achievements button sits.
        Play("click nextButton", "click nextButton", "click skillNextButton", "click nextButton", "wait 1", "click achievementButton", "wait 1");
        Assert.True(Shown("AchievementsPanel"));
        AchievementListItem item = Object.FindObjectsOfType<AchievementListItem>().Single(i => i.m_descriptionLabel.text.Contains("COMPLETE_MISSIONS"));
        Assert.Equal("0/10", item.m_progressLabel.text);
        // The first of the three tier markers is lit, matching CurrentTier 1 above.
        Assert.Equal(new[] { true, false, false }, item.m_tierObjects.Select(t => t.activeSelf));
        Play("click backButton", "wait 1");
        Assert.True(Shown("MissionMapPanel"));
        NoErrors();
    }

    [Fact]
    public void EachTierPaysOnceTheLastCompletesItAndTheTierIsRestoredAtTheNextLaunch()
    {
        BootAsSeer();
        AchievementManager achievements = AchievementManager.Instance;
        Achievement crates = achievements.GetAchievement("DESTROY_CRATES");
        int completions = 0, gems = GemTracker.Instance.Gems;
        // The handler counts completion events. The finally block below removes it again, because
        // the event is static and would otherwise keep firing in later tests.
        AchievementManager.AchievementHandler counted = a => completions++;
        AchievementManager.OnAchievementComplete += counted;
        try
        {
            achievements.IncrementAchievementValue("DESTROY_CRATES", 9);
            // A count of 9 is still below the first tier, so no gems are paid yet.
            Assert.Equal(gems, GemTracker.Instance.Gems);
            achievements.IncrementAchievementValue("DESTROY_CRATES", 5);
            Assert.Equal(1, crates.CurrentTier);
            // Reaching a tier resets Value to 0. Progress therefore starts again from zero rather
            // than keeping the amount left over past the threshold.
            Assert.Equal(0f, crates.Value);
            achievements.IncrementAchievementValue("DESTROY_CRATES", 50);
            achievements.IncrementAchievementValue("DESTROY_CRATES", 200);
            Assert.True(crates.Complete);
            Assert.Equal(1, completions);
            achievements.IncrementAchievementValue("DESTROY_CRATES", 200);
            // The extra 200 after completion pays nothing more. The gain is 5, 10 and 25 for the
            // three tiers, 40 in all.
            Assert.Equal(gems + 5 + 10 + 25, GemTracker.Instance.Gems);
        }
        finally { AchievementManager.OnAchievementComplete -= counted; }
        // Saving must come before Relaunch, which makes the next read come from the saved file as
        // a fresh launch would.
        GameState.Save();

        Relaunch();
        Boot();
        Assert.True(AchievementManager.Instance.GetAchievement("DESTROY_CRATES").Complete);
        Assert.Equal(gems + 40, GemTracker.Instance.Gems);
    }
}
