using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Dispatching a hero on an auto-complete mission, finishing it now with gems and reading the report.</summary>
public class DispatchTests : PlayerTest
{
    static MissionMapHotspot Hotspot(string id)
    {
        return Object.FindObjectsOfType<MissionMapHotspot>().Single(h => h.Mission.HotspotId == id);
    }

    /// <summary>The Seer's map with the social hotspot's page open, the twins picked at an earlier launch.</summary>
    void OpenSocialHotspot()
    {
        Boot();
        Play(ToHeroSelect);
        Play("click TheTwinsButton", "wait 2");
        Relaunch();
        Boot();
        Play(ToHeroSelect);
        MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).GetHotspotProgressById("SwampLandsHotSpot01").NumCompletions = 1;
        Play("click SeerButton", "wait 2");
        Click(Hotspot("SwampLandsSocial01").Button);
        Play("click acceptButton");
        Assert.True(Shown("DispatchHeroPanel"));
    }

    [Fact]
    public void ADispatchedHeroFinishedNowWithGemsResolvesIntoAReport()
    {
        OpenSocialHotspot();
        Play("click TheTwinsDispatchButton");
        Assert.False(Shown("DispatchHeroPanel"));
        AvailableMission mission = MissionTracker.Instance.GetAvailableMissionByHotspotId("SwampLandsSocial01");
        Assert.True(mission.IsAssignedForAutoComplete);
        Assert.Equal(CharacterManager.Characters.TheTwins, mission.AssignedCharacter);
        Assert.Equal(mission, CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).DispatchedToAiMission);
        Assert.False(Shown("HeroReportsPanel"));

        // Short of gems, nothing is finished and the store opens.
        GemTracker.Instance.Gems = mission.InstantFinishGemCost - 1;
        Play("click finishNowButton", "click yesButton", "wait 1");
        Assert.True(Shown("StorePopupPanel"));
        Assert.True(mission.IsAssignedForAutoComplete && !mission.IsAutoCompleteFinished);
        Assert.Equal(mission.InstantFinishGemCost - 1, GemTracker.Instance.Gems);

        // No, then Yes: charged once, and the result is rolled before the report shows it.
        Play("click closeButton");
        int gems = GemTracker.Instance.Gems = 50, experience = CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).ExperiencePoints;
        Play("click finishNowButton");
        Assert.True(Shown("GemActionPanel"));
        Play("click noButton", "click finishNowButton", "click yesButton", "wait 1");
        Assert.Equal(gems - mission.InstantFinishGemCost, GemTracker.Instance.Gems);
        // With the tests' fixed seed the roll completes it.
        Assert.Equal(MissionResult.Complete, mission.Result);
        Assert.True(Shown("HeroReportsPanel"));
        Assert.Equal(mission, Object.FindObjectsOfType<HeroReportEntry>().Single().Mission);

        // OK closes the report for good; the completed dispatch pays its hero, who is free again.
        Play("click okButton", "wait 1");
        Assert.False(Shown("HeroReportsPanel"));
        Assert.False(mission.IsAssignedForAutoComplete);
        Assert.Equal(experience + mission.ExperienceValue, CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).ExperiencePoints);
        Click(Hotspot("SwampLandsSocial01").Button);
        Play("click acceptButton", "click TheTwinsDispatchButton");
        Assert.True(mission.IsAssignedForAutoComplete);

        // A failed dispatch pays its hero the reduced experience its report shows, once.
        experience = CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).ExperiencePoints;
        // Seed 2 makes the roll fail.
        UnityEngine.Random.InitState(2);
        Play("click finishNowButton", "click yesButton", "wait 1");
        Assert.Equal(MissionResult.Failed, mission.Result);
        Play("click okButton", "wait 1");
        Assert.Equal(experience + mission.BaseExperienceValue * 15 / 100, CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).ExperiencePoints);
        NoErrors();
    }

    [Fact]
    public void TheHeroInPlayCannotBeDispatched()
    {
        OpenSocialHotspot();
        Play("click SeerDispatchButton");
        Assert.True(Shown("MessageBoxOkPanel"));
        Assert.False(MissionTracker.Instance.GetAvailableMissionByHotspotId("SwampLandsSocial01").IsAssignedForAutoComplete);
    }
}
