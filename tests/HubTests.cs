using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hero command hub, reached at the end of a hero's campaign, and its tabs.</summary>
public class HubTests : PlayerTest
{
    [Fact]
    public void TheCampaignsEndLeadsToTheHubWhoseTabsSwitchItsPanelsAndWhoseHeroButtonLeadsToHeroSelect()
    {
        BootAsSeer();
        CompleteTheCampaign();
        Assert.True(GameState.CurrentCharacterDefinition.HasCompletedStory);
        Assert.True(Shown("HeroCommandPanel"));
        Assert.True(Shown("HeroStatsPanel"));

        // Pressing the current tab again changes nothing.
        Play("click HeroStatsPanelTab");
        Assert.True(Shown("HeroStatsPanel"));
        Play("click SkillsPanelTab");
        Assert.True(Shown("SkillsPanel"));
        Assert.False(Shown("HeroStatsPanel"));
        Play("click StorePanelTab");
        Assert.True(Shown("StorePanel"));
        Play("click HeroesPanelTab");
        Assert.True(Shown("HeroesPanel"));
        Assert.False(Shown("StorePanel"));

        Play("click heroCommandButton");
        Assert.True(Shown("HeroSelectPanel"));
        Assert.False(Shown("HeroCommandPanel"));
        Assert.False(Shown("HeroesPanel"));
        Play("click backButton");
        Assert.True(Shown("HeroCommandPanel"));

        // Back on the map, the gem and experience displays show what the hero has now.
        Play("click missionMapButton", "wait 3");
        Assert.Equal(GemTracker.Instance.Gems.ToString("n0"), Find<UILabel>("gemAmountLabel").text);
        Assert.Equal(GameState.CurrentCharacterDefinition.ExperiencePoints.ToString("n0"), Find<UILabel>("experienceAmountLabel").text);
        NoErrors();
    }
}
