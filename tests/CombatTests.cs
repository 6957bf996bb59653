/*
 * Starts the Seer's or the Twins' first mission with the harness commands, then drives the hero
 * with keys, simulated touches or direct skill and damage calls. Each test checks positions,
 * health, AI and character states, or skill bookkeeping. Enemies and Drag serve several tests.
 * Drag advances the engine one step per touch phase, so positions read afterwards reflect whole
 * frames. Each test gets its own fresh launch from GameTest, so no enemy or skill state carries
 * over between tests.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The hero moves by keys, joystick and controller, attacks and uses skills;
/// enemies spawn, wake, chase, fight, summon and die, in teams.</summary>
public class CombatTests : PlayerTest
{
    /// <summary>
    /// Searches the scene again on every call, so an array taken earlier can still hold enemies
    /// that have since died.
    /// </summary>
    static Character[] Enemies()
    {
        return Object.FindObjectsOfType<Character>().Where(c => c.TeamId == GameplayManager.EnemyTeamName && !c.Dead).ToArray();
    }

    /// <summary>
    /// Slides one touch from start to end over 22 engine steps: Began, twenty evenly spaced Moved
    /// positions, then Ended. At i = 10 the finger is halfway, at (100, 150) in the movement test.
    /// The touch is written at index 0, so Input.Touches must be empty before the call.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        Input.Touches.Add(new Touch { fingerId = 1, position = from, phase = TouchPhase.Began });
        Engine.Step();
        for (int i = 1; i <= 20; i++)
        {
            Input.Touches[0] = new Touch { fingerId = 1, position = Vector2.Lerp(from, to, i / 20f), phase = TouchPhase.Moved };
            Engine.Step();
        }
        Input.Touches[0] = new Touch { fingerId = 1, position = to, phase = TouchPhase.Ended };
        Engine.Step();
    }

    /// <summary>Unlocks and selects one of the Seer's skills on hero select, then starts the first mission with it in slot 1.</summary>
    void StartSeerMissionWithSkill(string skillName)
    {
        Boot();
        Play(ToHeroSelect);
        // Level and selection are set on the Seer's definition before SeerButton is clicked, so
        // the hero made for the mission has the skill in its SkillMap. skillName must be a key of
        // SkillDefinitions.
        UpgradeableDefinition skill = CharacterManager.GetCharacterDefinition(CharacterManager.Characters.Seer).SkillDefinitions[skillName];
        skill.Level = 1;
        skill.IsSelected = true;
        Play("click SeerButton", "wait 2");
        Play(AcceptPastDialogueAndBrief);
        // okayButton closes the how-to-play screen where AcceptPastDialogueAndBrief stops.
        Play("click okayButton");
    }

    [Fact]
    public void KeysJoystickAndControllerEachMoveTheHero()
    {
        Character hero = StartSeerMission();
        Play("hold W 0.3");
        float afterKeys = hero.transform.position.z;
        Assert.True(afterKeys > 1f);
        Drag(new Vector2(100f, 100f), new Vector2(100f, 200f));
        float afterJoystick = hero.transform.position.z;
        Assert.True(afterJoystick > afterKeys + 0.5f);
        // A new touch held still does not carry on the last drag's direction.
        Input.Touches.Add(new Touch { fingerId = 2, position = new Vector2(100f, 100f), phase = TouchPhase.Began });
        Engine.Step();
        Input.Touches[0] = new Touch { fingerId = 2, position = new Vector2(100f, 100f), phase = TouchPhase.Stationary };
        Engine.RunFor(0.3f);
        // The touch list is cleared so that the arrow-key step that follows runs with no finger
        // down.
        Input.Touches.Clear();
        // Precision 1 compares both values rounded to one decimal place, so only drift that
        // changes that digit fails.
        Assert.Equal(afterJoystick, hero.transform.position.z, 1);
        Play("hold UpArrow 0.3");
        Assert.True(hero.transform.position.z > afterJoystick + 0.5f);
        NoErrors();
    }

    [Fact]
    public void EnemiesWakeChaseAndHitTheHeroWhoKillsThemWithItsBasicAttack()
    {
        Character hero = StartSeerMission();
        Assert.Empty(Enemies());
        // No enemies exist at the start. Walking forward for 0.8 seconds brings exactly one imp
        // and one scythe into the scene.
        Play("hold W 0.8");
        Character[] enemies = Enemies();
        // OrderBy sorts by enum value, so the expected array must list the classes in the enum's
        // order.
        Assert.Equal(new[] { CharacterManager.Characters.ZombiImp, CharacterManager.Characters.ZombiScythe }, enemies.Select(e => e.CharacterClass).OrderBy(c => c));
        float health = hero.Health;
        Engine.RunFor(2f);
        Assert.All(enemies, e => Assert.True(e.IsAwake));
        Assert.True(hero.Health < health);
        Assert.Contains(enemies, e => e.AiController.State is AiStates.MeleeFightState);
        // The ranged minion keeps its distance and shoots.
        Character scythe = enemies.Single(e => e.CharacterClass == CharacterManager.Characters.ZombiScythe);
        Assert.False(scythe.SkillMap["RangedAttack"].IsAvailable);
        Assert.True(Vector3.Distance(scythe.transform.position, hero.transform.position) > 2f);

        float enemyHealth = enemies.Sum(e => e.Health);
        Play("hold Space 0.4");
        Assert.True(enemies.Sum(e => e.Health) < enemyHealth);
        // With the imp gone, the scythe's shots alone hurt the hero.
        foreach (Character imp in Enemies().Where(e => e != scythe)) Kill(imp);
        health = hero.Health;
        Engine.RunFor(6f);
        Assert.True(hero.Health < health);
        // At most ten attack bursts of 0.4 seconds each, stopping as soon as no enemy is alive, so
        // the test ends even if the hero never connects.
        for (int i = 0; i < 10 && Enemies().Any(); i++) Play("hold Space 0.4");
        Assert.Empty(Enemies());
        Assert.Equal(ObjectiveResult.Complete, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);
        NoErrors();
    }

    [Fact]
    public void ASelectedSkillFiresAndEachAttackEndsItsHandlerOnce()
    {
        StartSeerMissionWithSkill("EnergyOrb");
        // After walking into the spawn, a short A press turns the hero left, toward the scythe the
        // orb must hit.
        Play("hold W 0.8", "hold A 0.1");
        Character hero = GameplayManager.Instance.PlayerCharacter;
        Skill skill = hero.SkillMap["EnergyOrb"];
        Character scythe = Enemies().Single(e => e.CharacterClass == CharacterManager.Characters.ZombiScythe);
        Play("key Alpha1");
        Assert.IsType<CharacterStates.SkillState>(hero.State);
        Assert.False(skill.IsAvailable);
        Assert.NotEmpty(Object.FindObjectsOfType<ProjectileSkillEffect>());
        Engine.RunFor(2f);
        // The orb's hit on the scythe, to its left, kills it.
        Assert.True(scythe.Dead);
        Assert.IsType<CharacterStates.MovementState>(hero.State);
        // The spent projectile waits in its pool, under the pool's own object.
        Assert.NotEmpty(ProjectileSkillEffectPool.Instance.GetComponentsInChildren<ProjectileSkillEffect>(true));
        Play("hold Space 0.4", "hold Space 0.4", "hold Space 0.4");
        // A field-like event's backing field is null once every handler has been removed. Null
        // here therefore means each skill or basic attack that subscribed also unsubscribed.
        FieldInfo handlers = typeof(Skill).GetField("SkillAttackEndedEvent", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Null(handlers.GetValue(skill));
        Assert.Null(handlers.GetValue(hero.SkillMap["SeerBasicAttack"]));
        NoErrors();
    }

    [Fact]
    public void AVortexOpensAheadOfTheHeroWhicheverWayItFaces()
    {
        StartSeerMissionWithSkill("ChaosVortex");
        Play("hold D 0.3", "key Alpha1");
        Transform hero = GameplayManager.Instance.PlayerCharacter.transform;
        // The D key turns the hero to face +x before the vortex fires.
        Assert.True(hero.forward.x > 0.9f);
        Vector3 offset = Object.FindObjectsOfType<VortexSkillEffect>().Single().transform.position - hero.position;
        // For unit vectors, a dot product above 0.9 keeps the vortex within about 26 degrees of
        // the hero's facing.
        Assert.True(Vector3.Dot(offset.normalized, hero.forward) > 0.9f);
        NoErrors();
    }

    [Fact]
    public void AnEnemysStatsFollowItsOwnRequirements()
    {
        StartSeerMission();
        // Requirement 2 of the data: attack 2, defense 2, health 2, critical chance 1.
        MissionTracker.Instance.SelectedMission = MissionTracker.Instance.GetMissionByIndex("CircusHotSpot02", 0);
        Assert.Equal(2, MissionTracker.Instance.SelectedMission.StatRequirements.Health);
        Character enemy = Character.SpawnCharacter(CharacterManager.Characters.SandSkeleton, new Vector3(0f, 0f, 20f), Quaternion.identity, true);
        CharacterDefinition definition = enemy.CharacterDefinition;
        Assert.Equal(definition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Health, 2), enemy.MaxHealth);
        Assert.Equal(definition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Attack, 2), enemy.Attack);
        Assert.Equal(definition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Defense, 2), enemy.Defense);
    }

    [Fact]
    public void ABossSummonsMinionsOfItsOwnTeamUpToItsCap()
    {
        StartSeerMission();
        Character boss = Character.SpawnCharacter(CharacterManager.Characters.Zombi, new Vector3(0f, 0f, 20f), Quaternion.identity, true, true);
        Assert.Equal(GameplayManager.EnemyTeamName, boss.TeamId);
        boss.ActivateSkill("SummonImps");
        Engine.RunFor(0.5f);
        Skill summon = boss.SkillMap["SummonImps"];
        Assert.Equal(2, summon.SummonedMinions.Count);
        Assert.All(summon.SummonedMinions, m => Assert.True(m.IsSummoned && m.TeamId == GameplayManager.EnemyTeamName));
        // No engine step runs between the hit and the check, so the dead minion must leave the
        // list during ApplyDamage itself.
        summon.SummonedMinions[0].ApplyDamage(new AttackProperties(10000f));
        Assert.Single(summon.SummonedMinions);
        NoErrors();
    }

    [Fact]
    public void TheTwinsFollowTheirRootInFormation()
    {
        Boot();
        Play(ToHeroSelect);
        Play("click TheTwinsButton", "wait 2");
        Play(AcceptPastDialogueAndBrief);
        Play("click okayButton");
        Character root = GameplayManager.Instance.PlayerCharacter;
        Assert.Equal(CharacterManager.Characters.TheTwins, root.CharacterClass);
        // The waits before and after walking give the twins time to settle around their root.
        Play("wait 1", "hold W 0.5", "wait 1");
        Assert.True(root.transform.position.z > 1f);
        TwinCharacter[] twins = Object.FindObjectsOfType<TwinCharacter>();
        Assert.Equal(2, twins.Length);
        Assert.All(twins, twin => Assert.True(Vector3.Distance(twin.transform.position, root.transform.position) < 3f));
        // A melee minion closes in on the twins and fights.
        Play("wait 1");
        Assert.Contains(Enemies(), e => e.AiController.State is AiStates.MeleeFightState);
        NoErrors();
    }
}
