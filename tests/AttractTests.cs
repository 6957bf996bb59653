/*
 * Boots the game and drives it with key and wait commands from the attract panel through the two
 * logos to the initial hero select. It then checks that RightArrow and Return pick the Twins, make
 * them the current hero and open the mission map.
 */
using UnityEngine;
using Xunit;

/// <summary>The attract reel and logo parade, skipped and advanced, and the menus driven by the arcade controller.</summary>
public class AttractTests : PlayerTest
{
    [Fact]
    public void TheArcadeControllerSkipsTheReelStepsThroughTheLogosAndPicksAHero()
    {
        Boot();
        Assert.True(Shown("AttractPanel"));
        Play("key Return", "wait 1");
        Assert.True(Shown("LogoParadePanel"));
        Assert.Equal("logo-publisher", Find<UISprite>("logoSprite").spriteName);
        Play("key Space", "wait 1");
        Assert.Equal("logo-studio", Find<UISprite>("logoSprite").spriteName);
        Play("key Space", "wait 2");
        Assert.True(Shown("InitialHeroSelectPanel"));

        // Focus opens on Captain Steamhammer's button, and a single RightArrow step reaches the
        // Twins'.
        Assert.Equal("CaptainSteamhammerButton", UICamera.selectedObject.name);
        Play("key RightArrow");
        Assert.Equal("TheTwinsButton", UICamera.selectedObject.name);
        Play("key Return", "wait 2");
        Assert.Equal(CharacterManager.Characters.TheTwins, GameState.CurrentHero);
        Assert.True(Shown("MissionMapPanel"));
        NoErrors();
    }
}
