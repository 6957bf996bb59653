using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 11: dispatching a hero on an auto-complete mission, finishing it now with gems and reading the report.</summary>
public class DispatchTests : PlayerTest
{
    static MissionMapHotspot Hotspot(string id)
    {
        return Object.FindObjectsOfType<MissionMapHotspot>().Single(h => h.Mission.HotspotId == id);
    }

    /// <summary>The Seer's map with the social hotspot's page open and the twins recruited.</summary>
    void OpenSocialHotspot()
    {
        Boot();
        Play(ToHeroSelect);
        MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).GetHotspotProgressById("SwampLandsHotSpot01").NumCompletions = 1;
        CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).IsRecruited = true;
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

        int gems = GemTracker.Instance.Gems;
        Click((UIButton)Host.Get(Hotspot("SwampLandsSocial01"), "m_finishNowButton"));
        Assert.True(Shown("GemActionPanel"));
        Play("click yesButton", "wait 1");
        Assert.Equal(gems - mission.InstantFinishGemCost, GemTracker.Instance.Gems);
        Assert.Contains(mission.Result, new[] { MissionResult.Complete, MissionResult.Failed });
        Assert.True(Shown("HeroReportsPanel"));
        Assert.Equal(mission, Object.FindObjectsOfType<HeroReportEntry>().Single().Mission);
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
