using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 10: pickups, traps and world objects placed in a mission as a level holds them.</summary>
public class PickupTests : PlayerTest
{
    static Character Hero { get { return GameplayManager.Instance.PlayerCharacter; } }

    /// <summary>A scene object with the game's components, their fields set as in the level.</summary>
    static Character PlacedCharacter(GameObject go, CharacterManager.Characters c)
    {
        Character character = go.GetComponent<Character>();
        Host.Set(character, "m_characterClass", c);
        Host.Set(character, "m_deaths", new System.Collections.Generic.List<Character.Death>());
        Host.Set(character, "m_hologramDeaths", new System.Collections.Generic.List<Character.Death>());
        Host.Set(character, "m_meshRenderersToModify", new SkinnedMeshRenderer[0]);
        return character;
    }

    [Fact]
    public void ABrokenCrateDropsExperienceAGemAndHealthForTheHero()
    {
        StartSeerMission();
        GameObject crate = Place("Crate", new Vector3(0f, 0f, 3f), typeof(BoxCollider), typeof(Exploder.ExploderObject), typeof(DestructibleObject));
        crate.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        crate.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        DestructibleObject destructible = crate.GetComponent<DestructibleObject>();
        Host.Set(destructible, "m_experienceChance", 2f);
        Host.Set(destructible, "m_gemChance", 2f);
        Host.Set(destructible, "m_numHits", 1);
        crate.SetActive(true);
        int experience = GameState.CurrentCharacterDefinition.ExperiencePoints, gems = GemTracker.Instance.Gems;

        Play("hold Space 0.4", "wait 6");
        Assert.False(crate);
        Assert.True(GameState.CurrentCharacterDefinition.ExperiencePoints > experience);
        Assert.Equal(gems + 1, GemTracker.Instance.Gems);

        HealthOrb health = Object.FindObjectsOfType<HealthOrb>().Single();
        Hero.ApplyDamage(new AttackProperties(40f));
        float hurt = Hero.Health;
        Walk(Hero, health.transform.position);
        Assert.True(Hero.Health > hurt);
        NoErrors();
    }

    [Fact]
    public void AHitBarrelCountsDownThenExplodesOnTheHeroBesideIt()
    {
        StartSeerMission();
        GameObject go = Place("Barrel", new Vector3(1f, 0f, 1f), typeof(BoxCollider), typeof(MeshRenderer), typeof(Character), typeof(ExplodingBarrel));
        Character barrel = PlacedCharacter(go, CharacterManager.Characters.ExplodingDestructible);
        ExplodingBarrel exploding = go.GetComponent<ExplodingBarrel>();
        exploding.skillToActivate = "Explode";
        exploding.SecondsToExplode = 3;
        exploding.SteamPrefab = new GameObject("Steam");
        exploding.SteamPrefab.transform.parent = go.transform;
        go.SetActive(true);
        Engine.Step();
        float health = Hero.Health;

        barrel.ApplyDamage(new AttackProperties(1f));
        Engine.Step();
        Assert.Equal(new[] { "3" }, Object.FindObjectsOfType<FloatingLabel>().Select(l => l.m_label.text));
        Engine.RunFor(1f);
        Assert.Contains("2", Object.FindObjectsOfType<FloatingLabel>().Select(l => l.m_label.text));
        Engine.RunFor(1.5f);
        Assert.False(go);
        Assert.True(Hero.Health < health);
        NoErrors();
    }

    [Fact]
    public void AMineGoesOffWhenTheHeroStepsOnIt()
    {
        StartSeerMission();
        GameObject go = Place("Mine", new Vector3(0f, 0f, 2f), typeof(SphereCollider), typeof(Character), typeof(ExplodingMine));
        go.GetComponent<SphereCollider>().isTrigger = true;
        PlacedCharacter(go, CharacterManager.Characters.ProximityMine);
        go.SetActive(true);
        float health = Hero.Health;
        Walk(Hero, new Vector3(0f, 0f, 1.5f));
        Assert.True(Hero.Health < health);
        NoErrors();
    }

    [Fact]
    public void ATimedLaserTrapHurtsWhileOnAndCannotBeDestroyed()
    {
        StartSeerMission();
        GameObject go = Place("Laser", Vector3.zero, typeof(LaserTrap));
        GameObject beam = new GameObject("Beam", typeof(BoxCollider), typeof(Character));
        beam.transform.parent = go.transform;
        beam.transform.localPosition = Vector3.zero;
        Character laser = PlacedCharacter(beam, CharacterManager.Characters.LaserTrap);
        LaserTrap trap = go.GetComponent<LaserTrap>();
        trap.CycleTime = 2f;
        trap.CycleStartOffset = 0.5f;
        go.SetActive(true);
        float health = Hero.Health;
        Engine.RunFor(1f);
        Assert.True(Hero.Health < health);
        Assert.True(laser.IsInvulnerable);
        laser.ApplyDamage(new AttackProperties(1000f));
        Assert.False(laser.Dead);
        NoErrors();
    }

    [Fact]
    public void ADrawnShieldFliesToTheShieldIconAndAddsAGem()
    {
        StartSeerMission();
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
        point.GetComponent<Collider>().enabled = false;
        GameObject go = Place("SpawnTrigger", new Vector3(3f, 0f, 0f), typeof(BoxCollider), typeof(SpawnTrigger));
        go.GetComponent<BoxCollider>().isTrigger = true;
        Host.Set(go.GetComponent<SpawnTrigger>(), "m_scriptToNotify", point);
        Host.Set(go.GetComponent<SpawnTrigger>(), "m_methodToInvoke", "Spawn");
        go.SetActive(true);
        Assert.Empty(Living(CharacterManager.CharacterType.Minion));
        Walk(Hero, new Vector3(3f, 0f, 0f));
        Engine.RunFor(1f);
        Assert.Equal(2, Living(CharacterManager.CharacterType.Minion).Length);
        Assert.False(go.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ADyingCharactersSwapperHidesItAndLeavesItsRemains()
    {
        StartSeerMission();
        Walk(Hero, new Vector3(0f, 0f, 4f));
        Character minion = Living(CharacterManager.CharacterType.Minion)[0];
        DeathObjectSwapper swapper = minion.gameObject.AddComponent<DeathObjectSwapper>();
        GameObject body = minion.transform.Find("Mesh").gameObject;
        Host.Set(swapper, "m_aliveObjects", new[] { body });
        Host.Set(swapper, "m_deathObjectPrefab", Engine.NewPrefab("Remains"));
        Vector3 at = minion.transform.position;
        minion.ApplyDamage(new AttackProperties(minion.MaxHealth * 3f + 100f));
        Engine.Step();
        Assert.False(body.activeSelf);
        Assert.Equal(at, Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("Remains")).position);
        NoErrors();
    }
}
