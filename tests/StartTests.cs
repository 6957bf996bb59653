/*
 * Covers Player from launch: the first screen and the objects kept at boot, a full first mission
 * whose results must be saved and read back after a relaunch, and the mission data read at boot.
 * The second test sets the Attack level by hand between two result panels, so the relaunch checks
 * that a change made after the mission ends and before the map opens is kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start path of Player: boot, play a mission, relaunch; the data read at boot.</summary>
public class StartTests : PlayerTest
{
    [Fact]
    public void BootShowsTheAttractPanelWithTheManagersKept()
    {
        Boot();
        Assert.True(Shown("AttractPanel"));
        Assert.False(Shown("TransitionPanel"));
        Assert.Equal("UISceneLite", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("LoadManager"));
        Assert.NotNull(SfxLibrary.Instance);
        // No SplashPanel object is left once boot has reached the attract panel.
        Assert.Null(GameObject.Find("SplashPanel"));
        NoErrors();
    }

    [Fact]
    public void APlayedMissionIsCompletedSavedAndShownAfterARelaunch()
    {
        Boot();
        Play(ToHeroSelect);
        Assert.True(Shown("InitialHeroSelectPanel"));
        Play(SeerFirstMission);
        Assert.Equal(ObjectiveResult.Complete, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);
        Play("click nextButton");
        Assert.True(Shown("MissionCompletePanel"));
        // Set by hand while the mission complete panel is up; after the relaunch it must still
        // read 2.
        GameState.CurrentCharacterDefinition.StatDefinitions["Attack"].Level = 2;
        Play("click nextButton", "click skillNextButton", "click nextButton", "wait 1");
        Assert.True(Shown("MissionMapPanel"));
        NoErrors();

        Relaunch();
        Boot();
        Assert.Equal(CharacterManager.Characters.Seer, GameState.CurrentHero);
        Assert.Equal(1, MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).GetHotspotProgressById("SwampLandsHotSpot01").NumCompletions);
        // The starting gems, the mission's shield reward and the first tier of COMPLETE_MISSIONS.
        Assert.Equal(55 + 25 + 5, GemTracker.Instance.Gems);
        Assert.True(GameState.CurrentCharacterDefinition.ExperiencePoints > 0);
        Assert.Equal(2, GameState.CurrentCharacterDefinition.StatDefinitions["Attack"].Level);
    }

    [Fact]
    public void EveryLocationsHotspotsAreReadAndOfferedWithTheirObjectives()
    {
        BootAsSeer();
        System.Collections.Generic.List<HotspotData> hotspots = MissionReader.Instance.HotspotData;
        // Every Location value must appear in at least one hotspot, so the distinct count equals
        // the enum's length.
        Assert.Equal(System.Enum.GetValues(typeof(Location)).Length, hotspots.Select(h => h.Location).Distinct().Count());
        // Each hotspot must map to an available mission.
        Assert.All(hotspots, h => Assert.NotNull(MissionTracker.Instance.GetAvailableMissionByHotspotId(h.Id)));
        // Each mission id must name an objective asset under Resources/Objectives.
        Assert.All(hotspots.SelectMany(h => h.MissionData), m => Assert.NotNull(Resources.Load("Objectives/" + m.Id)));
    }
}
