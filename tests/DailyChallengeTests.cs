/*
 * Feeds DailyChallengeManager saved tables built by Saved, then plays or relaunches to check
 * counting, payment, announcement, rerolling and persistence. The challenge is the Seer's
 * throughout. Kills come from the harness Kill helper. The map label and the completion label are
 * private fields, read through Host.Get.
 */
using System;
using System.Collections;
using System.Linq;
using DailyChallenges;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A daily challenge a hero, counted in play, paid and announced when done, shown on the map.</summary>
public class DailyChallengeTests : PlayerTest
{
    /// <summary>
    /// Builds the table that ReadFromHashTable takes: a Time string and a Seer entry holding type,
    /// value, goal and a fixed reward of 2. The Enemy key is written only when an enemy is given.
    /// </summary>
    static Hashtable Saved(DateTime time, string type, int value, int goal, string enemy = null)
    {
        Hashtable seer = new Hashtable { { "type", type }, { "value", value }, { "goal", goal }, { "reward", 2 } };
        if (enemy != null) seer["Enemy"] = enemy;
        return new Hashtable { { "Time", time.ToString() }, { "Seer", seer } };
    }

    [Fact]
    public void DefeatingEnemiesCompletesTheHerosChallengeWhichPaysAndIsAnnounced()
    {
        BootAsSeer();
        DailyChallengeManager.Instance.ReadFromHashTable(Saved(DateTime.Now, "DefeatEnemy", 0, 2));
        // The map is left and reopened through missionMapButton after the challenge is read, so
        // its display describes the new challenge.
        Switch("MissionMapPanel", "HeroCommandPanel");
        Play("click missionMapButton", "wait 1");
        Assert.Equal("DAILY_CHALLENGE_DEFEAT_ENEMIES_DESC", ((UILabel)Host.Get(Object.FindObjectOfType<DailyChallengeMapDisplay>(), "m_descriptionLabel")).text);
        Play(AcceptPastDialogueAndBrief);
        Play("click okayButton", "hold W 0.8");
        int gems = GemTracker.Instance.Gems;
        Character[] minions = Living(CharacterManager.CharacterType.Minion);
        Kill(minions[0]);
        DailyChallenge challenge = DailyChallengeManager.Instance.GetChallengeForCharacter(CharacterManager.Characters.Seer);
        Assert.Equal(1, challenge.Value);
        Kill(minions[1]);
        // The 2 matches the reward field Saved writes, and the completion label below shows the
        // same 2.
        Assert.Equal(gems + 2 + 5, GemTracker.Instance.Gems);
        Assert.Equal("2", ((UILabel)Host.Get(Object.FindObjectOfType<DailyChallengeCompleteDisplay>(), "m_rewardLabel")).text);
        // The notice waits behind the achievement notices of the same kills, and the end dialogue stops time.
        Play("wait 4", "click nextButton");
        // Polls in half-second runs, at most 40 of them (20 seconds), until the notice appears.
        for (int i = 0; i < 40 && Object.FindObjectOfType<DailyChallengeNotificationDisplay>() == null; i++) Engine.RunFor(0.5f);
        Assert.Contains("+2", Object.FindObjectOfType<DailyChallengeNotificationDisplay>().GetComponentsInChildren<UILabel>().Select(l => l.text));
        NoErrors();
    }

    [Fact]
    public void EveryHeroGetsAChallengeTodaysIsKeptAcrossLaunchesAndYesterdaysIsRolledAgain()
    {
        BootAsSeer();
        DailyChallengeManager challenges = DailyChallengeManager.Instance;
        Assert.All(CharacterManager.GetHeroCharacters(), hero => Assert.NotNull(challenges.GetChallengeForCharacter(hero)));
        // A table stamped yesterday is rerolled on reading, so the Seer's count restarts at 0
        // rather than keeping 5.
        challenges.ReadFromHashTable(Saved(DateTime.Now.AddDays(-1), "CompleteMission", 5, 10));
        Assert.Equal(0, challenges.GetChallengeForCharacter(CharacterManager.Characters.Seer).Value);

        challenges.ReadFromHashTable(Saved(DateTime.Now, "DefeatSpecificEnemy", 3, 5, "AssassinGnome"));
        GameState.Save();
        // Relaunch resets the engine and statics but keeps the save file, so Boot reads back what
        // GameState.Save wrote.
        Relaunch();
        Boot();
        DefeatSpecificEnemyChallenge kept = (DefeatSpecificEnemyChallenge)DailyChallengeManager.Instance.GetChallengeForCharacter(CharacterManager.Characters.Seer);
        Assert.Equal(CharacterManager.Characters.AssassinGnome, kept.EnemyType);
        Assert.Equal(3, kept.Value);
    }

    [Fact]
    public void ASpecificEnemyChallengeCountsOnlyThatEnemy()
    {
        StartSeerMission();
        Play("hold W 0.8");
        Character[] minions = Living(CharacterManager.CharacterType.Minion);
        DailyChallengeManager.Instance.ReadFromHashTable(Saved(DateTime.Now, "DefeatSpecificEnemy", 0, 5, "AssassinGnome"));
        Kill(minions[0]);
        // The first minion is not an AssassinGnome, so its death leaves the count at 0. Rereading
        // with the second minion's class then makes that kill count.
        Assert.Equal(0, DailyChallengeManager.Instance.GetChallengeForCharacter(CharacterManager.Characters.Seer).Value);
        DailyChallengeManager.Instance.ReadFromHashTable(Saved(DateTime.Now, "DefeatSpecificEnemy", 0, 5, minions[1].CharacterClass.ToString()));
        Kill(minions[1]);
        Assert.Equal(1, DailyChallengeManager.Instance.GetChallengeForCharacter(CharacterManager.Characters.Seer).Value);
    }
}
