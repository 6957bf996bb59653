/*
 * Opens the debug launcher through the options panel's restore-purchases button and starts a
 * mission by its hotspot-dot-mission button. It checks the scene, the hero, the stat levels and
 * the skills. A second test checks that mouse input on the menu camera returns when the launcher
 * closes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The debug launcher on the options panel starts any mission as the chosen hero, fully upgraded.</summary>
public class DebugLauncherTests : PlayerTest
{
    [Fact]
    public void TheLauncherStartsTheChosenMissionAsTheChosenHeroWithItsSkills()
    {
        Objective objective = Launch("RussianMuseumHotspot01.RM01_DefeatTheWaves", "Captain Steamhammer");
        Assert.IsType<DefeatTheWaves>(objective);
        Assert.Equal(CharacterManager.Characters.CaptainSteamhammer, GameState.CurrentHero);
        Assert.Equal("RussianMuseumInterior_Russian_Area01", Application.loadedLevelName);
        Assert.All(GameState.CurrentCharacterDefinition.StatDefinitions.Values, s => Assert.Equal(10, s.Level));
        // xUnit's Subset checks that the second set lies within the first, so all four named
        // skills must be keys of the hero's SkillMap.
        Assert.Subset(GameplayManager.Instance.PlayerCharacter.SkillMap.Keys.ToHashSet(), new[] { "HammerSlam", "Uppercut", "Bash", "Whirlwind" }.ToHashSet());
        Assert.True(Object.FindObjectOfType<UICamera>().useMouse);
        NoErrors();
    }

    [Fact]
    public void ClosingTheLauncherGivesInputBackToTheMenus()
    {
        BootAsSeer();
        Play("click settingsButton", "click restorePurchasesButton");
        // While the launcher is open, the menu camera takes no mouse input.
        Assert.False(Object.FindObjectOfType<UICamera>().useMouse);
        Play("click Close Debug");
        Assert.False(Panel("OptionsPanel").GetComponent<HotspotDebugScreen>().enabled);
        Assert.True(Object.FindObjectOfType<UICamera>().useMouse);
    }
}
