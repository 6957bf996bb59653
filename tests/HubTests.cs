using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 3: the hero command hub and its tabs.</summary>
public class HubTests : PlayerTest
{
    [Fact]
    public void TabsSwitchTheHubsPanelsAndTheHeroButtonLeadsToHeroSelect()
    {
        BootAsSeer();
        Switch("MissionMapPanel", "HeroCommandPanel");
        Assert.True(Shown("HeroCommandPanel"));
        Assert.True(Shown("HeroStatsPanel"));

        Play("click SkillsPanelTab");
        Assert.True(Shown("SkillsPanel"));
        Assert.False(Shown("HeroStatsPanel"));
        Play("click HeroesPanelTab");
        Assert.True(Shown("HeroesPanel"));
        Assert.False(Shown("SkillsPanel"));

        Play("click heroCommandButton");
        Assert.True(Shown("HeroSelectPanel"));
        Assert.False(Shown("HeroCommandPanel"));
        Assert.False(Shown("HeroesPanel"));
        NoErrors();
    }

    [Fact]
    public void PressingTheCurrentTabAgainChangesNothing()
    {
        BootAsSeer();
        Switch("MissionMapPanel", "HeroCommandPanel");
        Play("click HeroStatsPanelTab");
        Assert.True(Shown("HeroStatsPanel"));
    }
}
