/*
 * Drives the store screen of a game booted as the seer hero and checks what each purchase does to
 * gems, the hero's experience and the opened URLs. Each test first calls OpenStore, then clicks
 * buttons found by item object name through BuyButton.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The store: shields from the game's own debug store, experience for shields, the Facebook like.</summary>
public class StoreTests : PlayerTest
{
    void OpenStore()
    {
        BootAsSeer();
        Switch("MissionMapPanel", "HeroCommandPanel");
        Play("click StorePanelTab");
        Assert.True(Shown("StorePanel"));
    }

    static UIButton BuyButton(string item)
    {
        // Expects exactly one UIButton under the named object; Single throws when there is none or
        // more than one.
        return GameObject.Find(item).GetComponentsInChildren<UIButton>().Single();
    }

    [Fact]
    public void BuyingShieldsAddsTheProductsAmount()
    {
        OpenStore();
        int gems = GemTracker.Instance.Gems;
        Click(BuyButton(GameState.ProductIDs[1]));
        // Buying the second product ID must add exactly 125 gems, and the input blocker must be
        // gone once the click returns.
        Assert.Equal(gems + 125, GemTracker.Instance.Gems);
        Assert.False(Shown("InputBlockerPanel"));
        NoErrors();
    }

    [Fact]
    public void ExperienceCostsShieldsAndTooFewShieldsOpenTheShieldStore()
    {
        OpenStore();
        int gems = GemTracker.Instance.Gems, experience = GameState.CurrentCharacterDefinition.ExperiencePoints;
        Click(BuyButton("Experience50"));
        Assert.Equal(gems - 50, GemTracker.Instance.Gems);
        Assert.Equal(experience + 2500, GameState.CurrentCharacterDefinition.ExperiencePoints);
        // With 50 gems already spent, this purchase must fail: the popup opens and the gem count
        // stays at its lowered value.
        Click(BuyButton("Experience10"));
        Assert.True(Shown("StorePopupPanel"));
        Assert.Equal(gems - 50, GemTracker.Instance.Gems);
        NoErrors();
    }

    [Fact]
    public void TheFacebookLikeOpensThePage()
    {
        OpenStore();
        Click(BuyButton("FacebookLike"));
        // Last takes the most recently opened URL.
        Assert.StartsWith("https://www.facebook.com/", Application.OpenedURLs.Last());
    }
}
