/*
 * Drives the hero flows through the UI and checks game state after each step: the first pick on
 * initial hero select, recruiting and selecting from the hub's heroes tab, and buying from hero
 * select through a confirm panel. The Item helper finds one hero's list entry, so a test can press
 * that entry's own recruit or select button. In these tests a recruit costs three gems, and with
 * two gems the press changes neither the recruited flag nor the gem count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Picking a starting hero, browsing, recruiting with gems and selecting heroes.</summary>
public class HeroTests : PlayerTest
{
    static HeroListItem Item(CharacterManager.Characters hero)
    {
        // Returns the first HeroListItem whose field named m_definition holds the given hero's
        // class. First throws if no listed item matches, and that fails the test.
        return Object.FindObjectsOfType<HeroListItem>().First(i => ((CharacterDefinition)Host.Get(i, "m_definition")).CharacterClass == hero);
    }

    [Fact]
    public void TheInitialPickSetsTheHeroAndOpensItsMap()
    {
        Boot();
        Play(ToHeroSelect);
        Play("click TheTwinsButton", "wait 1");
        Assert.Equal(CharacterManager.Characters.TheTwins, GameState.CurrentHero);
        Assert.True(CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).IsRecruited);
        Assert.True(Shown("MissionMapPanel"));
        Assert.Equal("THETWINS_PAGE_0", Find<UILabel>("pageLabel").text);
    }

    [Fact]
    public void RecruitingCostsGemsAndARecruitedHeroCanBeSelected()
    {
        BootAsSeer();
        CompleteTheCampaign();
        Play("click HeroesPanelTab");
        int gems = GemTracker.Instance.Gems;
        HeroListItem twins = Item(CharacterManager.Characters.TheTwins);
        Click((UIButton)Host.Get(twins, "m_recruitButton"));
        Assert.True(CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).IsRecruited);
        // The gem count is read after the tab opens and just before the click, so the difference
        // is the recruit cost alone: for example, 40 gems before leaves 37.
        Assert.Equal(gems - 3, GemTracker.Instance.Gems);

        Click((UIButton)Host.Get(twins, "m_selectButton"));
        Assert.Equal(CharacterManager.Characters.TheTwins, GameState.CurrentHero);
        NoErrors();
    }

    [Fact]
    public void RecruitingWithTooFewGemsDoesNothing()
    {
        BootAsSeer();
        CompleteTheCampaign();
        // Two gems is one short of the three a recruit takes, so the click must leave both the
        // recruited flag and the count unchanged.
        GemTracker.Instance.Gems = 2;
        Play("click HeroesPanelTab");
        Click((UIButton)Host.Get(Item(CharacterManager.Characters.TheTwins), "m_recruitButton"));
        Assert.False(CharacterManager.GetCharacterDefinition(CharacterManager.Characters.TheTwins).IsRecruited);
        Assert.Equal(2, GemTracker.Instance.Gems);
    }

    [Fact]
    public void BuyingOnHeroSelectConfirmsThenRecruitsTheViewedHero()
    {
        BootAsSeer();
        CompleteTheCampaign();
        Play("click heroCommandButton");
        HeroSelectGridIcon icon = Object.FindObjectsOfType<HeroSelectGridIcon>().First(i => i.Character == CharacterManager.Characters.CaptainSteamhammer);
        // The icon is clicked first so that the buy button acts on the hero in view and not on the
        // current hero.
        Click(icon.Button);
        Play("click buyButton");
        // Buying does not recruit at once. The confirm panel has to be passed first.
        Assert.True(Shown("ConfirmHeroRecruitmentPanel"));
        Play("click confirmButton");
        Assert.False(Shown("ConfirmHeroRecruitmentPanel"));
        Assert.True(CharacterManager.GetCharacterDefinition(CharacterManager.Characters.CaptainSteamhammer).IsRecruited);
        Assert.Equal(CharacterManager.Characters.CaptainSteamhammer, GameState.CurrentHero);
        NoErrors();
    }
}
