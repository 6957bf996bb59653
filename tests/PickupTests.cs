/*
 * Plays missions and checks what props, pickups and traps do to the hero and to the game's counts.
 * Most tests enter the prop level through PlayTheLevelWithTraps and then move the hero to fixed
 * positions where a crate, barrel, mine or laser stands. The rest start the Seer's first mission
 * and build objects on the spot: a shield collectible drawn to the hero, a spawn trigger wired by
 * field name to the scene's one spawn point, and a death swapper added to a minion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pickups, traps and world objects placed in a mission as a level holds them.</summary>
public class PickupTests : PlayerTest
{
    static Character Hero { get { return GameplayManager.Instance.PlayerCharacter; } }

    /// <summary>Plays the level that holds the props and traps, as the Seer from the debug launcher.</summary>
    void PlayTheLevelWithTraps()
    {
        BootAsSeer();
        // The clicks go from settings through restorePurchasesButton to the entry named by hotspot
        // and mission, then past two dialogue pages and the okButton and okayButton prompts.
        Play("click settingsButton", "click restorePurchasesButton", "click RussianMuseumHotspot01.RM01_ClearTheArea", "wait 3",
            "click nextButton", "click nextButton", "wait 1", "click okButton", "wait 1", "click okayButton");
        // Fails early if the clicks did not land in the level that these tests' fixed positions
        // are set for.
        Assert.Equal(Missions.WorldObjectsScene, Application.loadedLevelName);
    }

    [Fact]
    public void ABrokenCrateDropsExperienceAGemAndHealthForTheHeroAndCounts()
    {
        PlayTheLevelWithTraps();
        int experience = GameState.CurrentCharacterDefinition.ExperiencePoints, gems = GemTracker.Instance.Gems;
        // The A tap turns the hero toward the crate before the Space hold. Within the six-second
        // wait the gem reaches the count without any walk.
        Play("hold A 0.1", "hold Space 0.4", "wait 6");
        Assert.False(GameObject.Find("Crate"));
        Assert.Equal(1f, AchievementManager.Instance.GetAchievement("DESTROY_CRATES").Value);
        Assert.True(GameState.CurrentCharacterDefinition.ExperiencePoints > experience);
        Assert.Equal(gems + 1, GemTracker.Instance.Gems);

        HealthOrb health = Object.FindObjectsOfType<HealthOrb>().Single();
        // The damage comes first so the orb has health to restore; a hero at full health would
        // show no rise.
        Hero.ApplyDamage(new AttackProperties(40f));
        float hurt = Hero.Health;
        Walk(Hero, health.transform.position);
        Assert.True(Hero.Health > hurt);
        NoErrors();
    }

    [Fact]
    public void AHitBarrelCountsDownThenExplodesOnTheHeroBesideIt()
    {
        PlayTheLevelWithTraps();
        // From this spot the hero is close enough to the barrel to be caught by its blast.
        Walk(Hero, new Vector3(-4f, 0f, -4.5f));
        Character barrel = Find<Character>("Barrel");
        float health = Hero.Health;
        // One hit from the hero facing it starts the countdown and leaves the barrel standing.
        Play("hold S 0.05", "hold Space 0.4");
        Assert.False(barrel.Dead);
        // The countdown is read from the floating labels: 3 at the hit, 2 a second later, and the
        // barrel gone 1.5 seconds after that.
        Assert.Contains("3", Object.FindObjectsOfType<FloatingLabel>().Select(l => l.m_label.text));
        Engine.RunFor(1f);
        Assert.Contains("2", Object.FindObjectsOfType<FloatingLabel>().Select(l => l.m_label.text));
        Engine.RunFor(1.5f);
        // The barrel tests false because the destroyed Unity object was removed from the scene,
        // not merely killed.
        Assert.False(barrel);
        Assert.True(Hero.Health < health);
        NoErrors();
    }

    [Fact]
    public void AMineGoesOffWhenTheHeroStepsOnIt()
    {
        PlayTheLevelWithTraps();
        float health = Hero.Health;
        // The mine lies on the way to (9.5, 0, 0), so walking there sets it off.
        Walk(Hero, new Vector3(9.5f, 0f, 0f));
        Assert.True(Hero.Health < health);
        NoErrors();
    }

    [Fact]
    public void ASingleBeamLaserTrapHurtsWhileOnAndCannotBeDestroyed()
    {
        PlayTheLevelWithTraps();
        Walk(Hero, new Vector3(10f, 0f, -6.5f));
        // Health is sampled after the walk, so only damage taken while standing in the beam for
        // four seconds counts.
        float health = Hero.Health;
        Engine.RunFor(4f);
        Assert.True(Hero.Health < health);
        Character laser = Find<Character>("Beam");
        Assert.True(laser.IsInvulnerable);
        // A thousand points of damage leave the laser alive, as its invulnerable flag says they
        // should.
        laser.ApplyDamage(new AttackProperties(1000f));
        Assert.False(laser.Dead);
        NoErrors();
    }

    [Fact]
    public void ADrawnShieldFliesToTheShieldIconAndAddsAGem()
    {
        StartSeerMission();
        // The shield is placed on the hero and drawn to it directly, so no walk to the pickup is
        // needed. The forty-second run covers its flight to the icon.
        GameObject shield = ResourceFactory.InstantiateResource("Collectibles/ShieldCollectable", true, 1);
        shield.transform.position = Hero.transform.position;
        int gems = GemTracker.Instance.Gems;
        shield.GetComponent<CollectibleShield>().DrawToPlayer(Hero.gameObject);
        Engine.RunFor(40f);
        Assert.Equal(gems + 1, GemTracker.Instance.Gems);
        NoErrors();
    }

    [Fact]
    public void ASpawnTriggerStartsItsSpawnPointWhenTheHeroEntersAndFiresOnce()
    {
        StartSeerMission();
        SpawnPoint point = Object.FindObjectsOfType<SpawnPoint>().Single();
        // The spawn point's own collider is turned off, so only the new trigger can start it.
        point.GetComponent<Collider>().enabled = false;
        GameObject go = Place("SpawnTrigger", new Vector3(3f, 0f, 0f), typeof(BoxCollider), typeof(SpawnTrigger));
        go.GetComponent<BoxCollider>().isTrigger = true;
        // m_scriptToNotify and m_methodToInvoke name the spawn point and its Spawn method. The
        // object is activated only after both are set.
        Host.Set(go.GetComponent<SpawnTrigger>(), "m_scriptToNotify", point);
        Host.Set(go.GetComponent<SpawnTrigger>(), "m_methodToInvoke", "Spawn");
        go.SetActive(true);
        Assert.Empty(Living(CharacterManager.CharacterType.Minion));
        Walk(Hero, new Vector3(3f, 0f, 0f));
        Engine.RunFor(1f);
        Assert.Equal(2, Living(CharacterManager.CharacterType.Minion).Length);
        // Firing deactivates the trigger's object, which keeps it from firing a second time.
        Assert.False(go.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ADyingCharactersSwapperHidesItAndLeavesItsRemains()
    {
        StartSeerMission();
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character minion = Living(CharacterManager.CharacterType.Minion)[0];
        // The swapper is added to a living minion at run time and given its alive objects and
        // remains prefab through fields.
        DeathObjectSwapper swapper = minion.gameObject.AddComponent<DeathObjectSwapper>();
        GameObject body = minion.transform.Find("Mesh").gameObject;
        Host.Set(swapper, "m_aliveObjects", new[] { body });
        Host.Set(swapper, "m_deathObjectPrefab", Engine.NewPrefab("Remains"));
        Vector3 at = minion.transform.position;
        // Three times max health plus 100 is well past the minion's health, so the one hit kills
        // it.
        minion.ApplyDamage(new AttackProperties(minion.MaxHealth * 3f + 100f));
        // One engine step lets the death be handled before the checks run.
        Engine.Step();
        Assert.False(body.activeSelf);
        // The remains must appear at the position the minion held when the hit landed.
        Assert.Equal(at, Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("Remains")).position);
        NoErrors();
    }
}
