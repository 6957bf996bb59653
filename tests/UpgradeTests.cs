/*
 * Checks stat upgrades on the hero command panel. OpenStats boots as the seer, sets the
 * experience, opens the panel and returns the Attack stat definition; Item looks up that stat's
 * list item again after each action instead of keeping one.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stat upgrades bought with experience finish over time or at once for shields, with a notification.</summary>
public class UpgradeTests : PlayerTest
{
    static CharacterUpgradeListItem Item(string stat)
    {
        return Object.FindObjectsOfType<CharacterUpgradeListItem>().Single(i => i.Definition.UpgradeType == stat);
    }

    UpgradeableDefinition OpenStats(int experience)
    {
        BootAsSeer();
        GameState.CurrentCharacterDefinition.ExperiencePoints = experience;
        Switch("MissionMapPanel", "HeroCommandPanel");
        return GameState.CurrentCharacterDefinition.StatDefinitions["Attack"];
    }

    [Fact]
    public void AnUpgradeCostsExperienceAndFinishesWhenItsTimeHasPassed()
    {
        UpgradeableDefinition attack = OpenStats(300);
        Click((UIButton)Host.Get(Item("Attack"), "m_upgradeButton"));
        // Starting the first Attack upgrade takes 250 experience: 300 - 250 = 50.
        Assert.Equal(50, GameState.CurrentCharacterDefinition.ExperiencePoints);
        Assert.True(Item("Attack").IsUpgrading());
        Engine.RunFor(1f);
        // One second of game time is not enough; the level stays 0 while upgrading.
        Assert.Equal(0, attack.Level);

        // Two minutes of wall-clock time pass for the 120 second first level.
        attack.TimeUpgradeStarted = attack.TimeUpgradeStarted.AddSeconds(-121);
        // One more second lets the item see the earlier start time, finish level 1 and show the
        // notification.
        Engine.RunFor(1f);
        Assert.Equal(1, attack.Level);
        Assert.False(Item("Attack").IsUpgrading());
        Assert.Contains("STAT_NOTIFICATION_DESC", Object.FindObjectsOfType<StatsUpgradeNotificationDisplay>().Single().GetComponentsInChildren<UILabel>().Select(l => l.text));
        NoErrors();
    }

    [Fact]
    public void FinishingNowCostsShieldsAndTooFewShieldsOrExperienceOpenTheStore()
    {
        UpgradeableDefinition attack = OpenStats(300);
        Click((UIButton)Host.Get(Item("Attack"), "m_upgradeButton"));
        int gems = GemTracker.Instance.Gems;
        Click((UIButton)Host.Get(Item("Attack"), "m_finishNowButton"));
        Assert.Equal(1, attack.Level);
        // Finishing at once must cost some gems; the exact amount is not checked.
        Assert.True(GemTracker.Instance.Gems < gems);

        // Only 50 experience is left, so a second upgrade opens the store popup and the level
        // stays 1.
        Click((UIButton)Host.Get(Item("Attack"), "m_upgradeButton"));
        Assert.True(Shown("StorePopupPanel"));
        Assert.Equal(1, attack.Level);
        NoErrors();
    }
}
