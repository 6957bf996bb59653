/*
 * Sets energy, due times and gems directly on the trackers, then lets time run or clicks through
 * the recharge panel. It checks regained points, the cap, gem and ad refills, and the store
 * opening when gems run out.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Energy regains over time and is recharged with a gem or by watching an ad.</summary>
public class EnergyTests : PlayerTest
{
    [Fact]
    public void EnergyRegainsOnePointAnIntervalWhileAway()
    {
        BootAsSeer();
        GameStateUpdater.Instance.Energy = 2;
        // 25 minutes past the due time: one point for the due time and two more for 20 minutes.
        GameStateUpdater.Instance.NextEnergyGainTime = DateTime.Now.AddMinutes(-25);
        Engine.RunFor(1f);
        Assert.Equal(5, GameStateUpdater.Instance.Energy);
        // After catching up, the next gain is rescheduled into the future rather than left in the
        // past.
        Assert.True(GameStateUpdater.Instance.NextEnergyGainTime > DateTime.Now);
        GameStateUpdater.Instance.Energy = 20;
        // The setter clamps: setting 20 reads back as MaxEnergy.
        Assert.Equal(GameStateUpdater.MaxEnergy, GameStateUpdater.Instance.Energy);
    }

    [Fact]
    public void AGemRefillsEnergyAndTooFewGemsOpenTheStore()
    {
        BootAsSeer();
        GameStateUpdater.Instance.Energy = 1;
        // With 1 energy, accepting a mission opens the recharge panel.
        Play("click acceptButton", "wait 1");
        Assert.True(Shown("RechargeEnergyPanel"));
        int gems = GemTracker.Instance.Gems;
        Play("click rechargeButton");
        Assert.Equal(GameStateUpdater.MaxEnergy, GameStateUpdater.Instance.Energy);
        Assert.Equal(gems - 1, GemTracker.Instance.Gems);
        Assert.False(Shown("RechargeEnergyPanel"));

        GameStateUpdater.Instance.Energy = 1;
        GemTracker.Instance.Gems = 0;
        Play("click acceptButton", "wait 1", "click rechargeButton");
        Assert.True(Shown("StorePopupPanel"));
        // The store shows one currency item per product ID.
        Assert.Equal(GameState.ProductIDs.Length, Panel("StorePopupPanel").GetComponentsInChildren<PremiumCurrencyListItem>().Length);
        Assert.Equal(1, GameStateUpdater.Instance.Energy);
    }

    [Fact]
    public void AWatchedAdAddsEnergyAndCountsTowardTheDailyLimit()
    {
        BootAsSeer();
        GameStateUpdater.Instance.Energy = 1;
        Play("click acceptButton", "wait 1", "click watchButton");
        // The ad adds 3 points, taking energy from 1 to 4, and records one reward time toward the
        // daily limit.
        Assert.Equal(4, GameStateUpdater.Instance.Energy);
        Assert.False(Shown("RechargeEnergyPanel"));
        Assert.Single(F84VungleManager.GetVungleRewardTimesFromString());
        NoErrors();
    }
}
