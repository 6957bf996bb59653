using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 9: mission complete with its rewards and story progress, failure, continue, pause and quit.</summary>
public class MissionEndTests : PlayerTest
{
    static Character Hero { get { return GameplayManager.Instance.PlayerCharacter; } }

    [Fact]
    public void AStoryMissionPaysExperienceAndShieldsAndUnlocksTheNextPage()
    {
        StartSeerMission();
        CharacterDefinition seer = GameState.CurrentCharacterDefinition;
        int experience = seer.ExperiencePoints, gems = GemTracker.Instance.Gems;
        Play("hold W 0.8");
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4", "click nextButton");
        Assert.True(Shown("MissionCompletePanel"));
        Assert.True(seer.ExperiencePoints > experience);
        Assert.Equal(gems + 25 + 5, GemTracker.Instance.Gems);
        Assert.Equal(1, MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).NumPagesUnlocked);
        Play("click nextButton", "click nextButton", "wait 1");
        Assert.False(Object.FindObjectsOfType<MissionMapPage>()[1].Locked);
        NoErrors();
    }

    [Fact]
    public void AFinalStoryMissionGrantsItsSkillAndCompletesTheStory()
    {
        Boot();
        Play(ToHeroSelect);
        MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.TheTwins).GetHotspotProgressById("CircusHotSpotStory01").NumCompletions = 1;
        Play("click TheTwinsButton", "wait 2");
        Assert.Equal("CS02_BOSSHEALTH_NAME", Find<UILabel>("mainObjectiveLabel").text);
        UpgradeableDefinition vault = GameState.CurrentCharacterDefinition.SkillDefinitions["Vault"];
        Assert.Equal(0, vault.Level);
        Play("click acceptButton", "wait 5", "click okButton", "wait 1", "click okayButton", "wait 2");
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character boss = Living(CharacterManager.CharacterType.Villain).Single();
        boss.ApplyDamage(new AttackProperties(boss.MaxHealth * 0.8f));
        Play("wait 6");
        Assert.True(Shown("MissionCompletePanel"));
        Assert.Equal(1, vault.Level);
        Assert.True(GameState.CurrentCharacterDefinition.HasCompletedStory);
        NoErrors();
    }

    [Fact]
    public void ADeadHeroIsOfferedOneContinueThenTheMissionFails()
    {
        StartSeerMission();
        Kill(Hero);
        Play("wait 4");
        Assert.True(Shown("VungleMissionContinuePanel"));
        Assert.Equal(ObjectiveResult.Failed, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);

        Vungle.AdAvailable = true;
        Play("click continueButton");
        Vungle.FinishAd(30, 30);
        Play("wait 3");
        Assert.True(Shown("GameplayPanel"));
        Assert.False(Hero.Dead);
        Assert.Equal(ObjectiveResult.Incomplete, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);

        Kill(Hero);
        Play("wait 4");
        Assert.True(Shown("MissionFailedPanel"));
        Assert.Equal(MissionResult.Failed, MissionTracker.Instance.SelectedMission.Result);
        NoErrors();
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndQuitReturnsToTheMap()
    {
        Character hero = StartSeerMission();
        Play("click pauseButton");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Play("hold W 0.5");
        Assert.Equal(0f, hero.transform.position.z, 2);
        Play("click resumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("GameplayPanel"));
        Play("click pauseButton", "click quitButton", "wait 2");
        Assert.True(Shown("MissionMapPanel"));
        Assert.Null(GameplayManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }
}
