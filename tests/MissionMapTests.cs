/*
 * Checks the Seer's mission map: which pages are locked, which hotspots appear, the labels of the
 * first mission, and what accepting a mission does with enough energy and with too little. Pages
 * collects every MissionMapPage under the hero's campaign object, hidden ones included, so a page
 * keeps its index whether or not it is shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mission map, its pages, the confirm dialog and starting a mission.</summary>
public class MissionMapTests : PlayerTest
{
    static MissionMapPage[] Pages(string hero)
    {
        // The true argument takes in inactive children too, so locked pages still appear in the
        // array, in hierarchy order.
        return GameObject.Find(hero + "Campaign").GetComponentsInChildren<MissionMapPage>(true);
    }

    [Fact]
    public void TheMapOpensOnTheFirstPageWithLaterPagesLocked()
    {
        BootAsSeer();
        NoErrors();
        MissionMapPage[] pages = Pages("Seer");
        Assert.False(pages[0].Locked);
        Assert.True(pages[1].Locked);
        Assert.Equal(new[] { "SwampLandsHotSpot01" }, Object.FindObjectsOfType<MissionMapHotspot>().Select(h => h.Mission.HotspotId));
        Assert.Equal("SL01_CLEARTHEAREA_NAME", Find<UILabel>("mainObjectiveLabel").text);
        Assert.Equal("-3", Find<UILabel>("energyCostLabel").text);
        Assert.Equal("55", Find<UILabel>("gemAmountLabel").text);
    }

    [Fact]
    public void ACompletedHotspotUnlocksTheNextPage()
    {
        Boot();
        Play(ToHeroSelect);
        // The first hotspot is marked done before the Seer is picked, so the map builds its pages
        // from that progress without a mission being played.
        MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).GetHotspotProgressById("SwampLandsHotSpot01").NumCompletions = 1;
        Play("click SeerButton", "wait 2");
        MissionMapPage[] pages = Pages("Seer");
        Assert.False(pages[1].Locked);
        Assert.True(pages[2].Locked);
        Assert.Contains("SwampLandsSocial01", Object.FindObjectsOfType<MissionMapHotspot>().Select(h => h.Mission.HotspotId));
    }

    [Fact]
    public void AcceptingSpendsEnergyAndLoadsTheMissionScene()
    {
        BootAsSeer();
        int energy = GameStateUpdater.Instance.Energy;
        // The five-second wait gives the mission scene time to load before its name is read.
        Play("click acceptButton", "wait 5");
        Assert.Equal(energy - 3, GameStateUpdater.Instance.Energy);
        Assert.Equal("SwampLands_Area01", Application.loadedLevelName);
        Assert.Equal("SL01_ClearTheArea", MissionManager.Instance.CurrentMissionData.Id);
        Assert.NotNull(GameplayManager.Instance.PlayerCharacter);
        NoErrors();
    }

    [Fact]
    public void AcceptingWithoutEnoughEnergyOpensTheRechargePanel()
    {
        BootAsSeer();
        // Two energy is below the three the first mission costs, so accepting stays in the menu
        // scene and spends nothing.
        GameStateUpdater.Instance.Energy = 2;
        Play("click acceptButton", "wait 1");
        Assert.True(Shown("RechargeEnergyPanel"));
        Assert.Equal(2, GameStateUpdater.Instance.Energy);
        Assert.Equal("UISceneLite", Application.loadedLevelName);
    }
}
