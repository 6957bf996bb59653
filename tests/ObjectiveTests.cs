/*
 * Launches one mission for each objective type and drives it to its end with walks, kills and
 * timed engine runs, checking the objective's progress and result along the way. Launch is given a
 * hotspot id and a mission id joined by a dot, and it hands back the mission's Objective. The
 * first test reaches the same objective through StartSeerMission and MissionManager instead. Where
 * an objective can fail, the test relaunches and starts the mission again, so the failing run
 * begins from fresh state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each objective type completes, and fails where it can.</summary>
public class ObjectiveTests : PlayerTest
{
    /// <summary>
    /// Read fresh on each use, because a launch or relaunch puts a new player character in place.
    /// </summary>
    static Character Hero { get { return GameplayManager.Instance.PlayerCharacter; } }

    [Fact]
    public void ClearTheAreaCompletesWhenItsSpawnedEnemiesDie()
    {
        // The started object's gameObject is tested only so the mission starts before the
        // objective is read. If that object is gone, objective is null and the type check fails.
        Objective objective = StartSeerMission().gameObject ? MissionManager.Instance.Mission.PrimaryObjective : null;
        Assert.IsType<ClearTheArea>(objective);
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character[] minions = Living(CharacterManager.CharacterType.Minion);
        Assert.Equal(2, minions.Length);
        Kill(minions[0]);
        // Progress is enemies killed over enemies spawned: one of two dead gives 0.5, and the
        // label shows the same as (1 / 2).
        Assert.Equal(0.5f, objective.Progress);
        Assert.EndsWith("(1 / 2)", Find<UILabel>("objectiveNameLabel").text);
        Assert.Equal(ObjectiveResult.Incomplete, objective.ObjectiveResult);
        Kill(minions[1]);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void DefeatTheWavesSpawnsWaveAfterWave()
    {
        DefeatTheWaves waves = (DefeatTheWaves)Launch("RussianMuseumHotspot01.RM01_DefeatTheWaves");
        Engine.RunFor(3f);
        // Waves are numbered from 1. Clearing every living minion moves the count to wave 2, whose
        // minions appear within the next three seconds.
        Assert.Equal(1, waves.CurrentWave);
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Assert.Equal(2, waves.CurrentWave);
        Engine.RunFor(3f);
        Assert.NotEmpty(Living(CharacterManager.CharacterType.Minion));
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Assert.Equal(ObjectiveResult.Complete, waves.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void DefeatTheBossCompletesWhenTheBossDies()
    {
        Objective objective = Launch("RussianMuseumHotspot02.RM02_DefeatTheBoss");
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character boss = Living(CharacterManager.CharacterType.Villain).Single();
        Assert.Equal(CharacterManager.Characters.SandWitch, boss.CharacterClass);
        boss.ApplyDamage(new AttackProperties(boss.MaxHealth / 2f));
        // Progress follows the health the boss has lost, so taking off half gives a value inside
        // 0.3 to 0.7.
        Assert.InRange(objective.Progress, 0.3f, 0.7f);
        Kill(boss);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void BossHealthCompletesWhenTheBossFleesAtItsTargetHealth()
    {
        Objective objective = Launch("CircusHotSpot02.CS02_BossHealth");
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character boss = Living(CharacterManager.CharacterType.Villain).Single();
        // Twenty percent of max health does not reach the health at which the boss flees, so the
        // objective stays incomplete. The further fifty percent, seventy in all, does reach it.
        boss.ApplyDamage(new AttackProperties(boss.MaxHealth * 0.2f));
        Engine.RunFor(0.5f);
        Assert.Equal(ObjectiveResult.Incomplete, objective.ObjectiveResult);
        boss.ApplyDamage(new AttackProperties(boss.MaxHealth * 0.5f));
        Engine.RunFor(2f);
        Assert.IsType<CharacterStates.MovementLockState>(boss.State);
        Assert.True(boss.IsInvulnerable);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void RescueCiviliansCompletesWhenTheHeroReachesEachCivilian()
    {
        Objective objective = Launch("SwampLandsHotSpot01.SL01_RescueCivilians");
        Character[] civilians = Living(CharacterManager.CharacterType.Civilian);
        Assert.Equal(2, civilians.Length);
        Walk(Hero, civilians[0].transform.position);
        Engine.RunFor(4f);
        // With two civilians, each one reached adds half of the progress. Four seconds are run
        // after each walk so the rescue can register.
        Assert.Equal(0.5f, objective.Progress);
        Walk(Hero, civilians[1].transform.position);
        Engine.RunFor(4f);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void RaceTheClockCompletesAtTheGoalAndFailsWhenTimeRunsOut()
    {
        Objective objective = Launch("SwampLandsSocial01.SLS_RaceTheClock");
        float timeLeft = objective.TimeLeft;
        Walk(Hero, new Vector3(0f, 0f, 6f));
        // The clock must lose less than a second over the six-unit walk.
        Assert.True(objective.TimeLeft > timeLeft - 1f);
        Walk(Hero, new Vector3(0f, 0f, 12f));
        Engine.RunFor(1.5f);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);

        Relaunch();
        objective = Launch("SwampLandsSocial01.SLS_RaceTheClock");
        // Left idle, the clock runs out within forty-five seconds and the objective fails.
        Engine.RunFor(45f);
        Assert.Equal(ObjectiveResult.Failed, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void CollectCompletesWhenEveryMissionCollectibleIsPickedUp()
    {
        Objective objective = Launch("RussianMuseumDeploy01.RMD_Collect");
        int gems = GemTracker.Instance.Gems;
        // ToList copies the gems first, so picking them up during the loop leaves the sequence
        // being walked unchanged.
        foreach (Gem gem in Object.FindObjectsOfType<Gem>().ToList()) Walk(Hero, gem.transform.position);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        // A gem each, and the first tier of COMPLETE_MISSIONS.
        Assert.Equal(gems + 2 + 5, GemTracker.Instance.Gems);
        NoErrors();
    }

    [Fact]
    public void DestructionCompletesWhenItsTargetsAreDestroyed()
    {
        Objective objective = Launch("CircusHotSpotStory01.CS01_Destruction");
        Character[] targets = Object.FindObjectsOfType<Character>().Where(c => CharacterManager.IsDestructible(c.CharacterClass)).ToArray();
        Assert.Equal(2, targets.Length);
        // The Seer's ray, at a character's height, breaks the target in front of her.
        Walk(Hero, new Vector3(-2f, 0f, 2f));
        // The W tap only turns the hero to face forward. The two Space holds give the hits the
        // left target needs, and the right target is killed directly so that progress can be
        // checked at 0.5 in between.
        Play("hold W 0.05", "hold Space 0.4", "hold Space 0.4", "wait 1");
        Assert.Equal(0f, targets.Single(t => t.transform.position.x < 0f).Health);
        Assert.Equal(0.5f, objective.Progress);
        Kill(targets.Single(t => t.transform.position.x > 0f));
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void ProtectCompletesWhenTheVipReachesTheEndAndFailsWhenTheHeroDies()
    {
        Objective objective = Launch("SwampLandsStanGuest01.SLG_Protect");
        Assert.Equal(CharacterManager.Characters.StanLeeGuest, Hero.CharacterClass);
        Character vip = Object.FindObjectOfType<VipCharacter>().GetComponent<Character>();
        Engine.RunFor(10f);
        // Left alone for ten seconds, the VIP walks past z = 7 and the objective completes.
        Assert.True(vip.transform.position.z > 7f);
        Assert.Equal(ObjectiveResult.Complete, objective.ObjectiveResult);

        Relaunch();
        objective = Launch("SwampLandsStanGuest01.SLG_Protect");
        // On the fresh run the hero is killed before the VIP can finish, and that fails the
        // objective.
        Kill(Hero);
        Assert.Equal(ObjectiveResult.Failed, objective.ObjectiveResult);
        NoErrors();
    }
}
