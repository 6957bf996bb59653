// The prefabs the game loads by path, built in code: characters, pickups, effects and the mission
// reader setup, with the game's components and their fields set as the prefab files would hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host;

/// <summary>
/// Each prefab is created through Engine.NewPrefab at the path the game loads, and then its
/// components and fields are set up.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// These effect paths are built along with the paths named in the skill definitions.
    /// </summary>
    static readonly string[] Placeholders =
    {
        "Particles/DizzyStars", "Particles/CollectionFX", "Particles/Sand_Pillars_Dust_Burst", "Particles/RescueFX",
        "Particles/AggroRadius",
    };

    public static void RegisterAll()
    {
        // The layer collision rules are set before any prefab is built.
        SetUpLayers();
        foreach (CharacterManager.Characters c in Enum.GetValues(typeof(CharacterManager.Characters)))
        {
            string path = CharacterManager.GetCharacterPrefabString(c);
            // Characters whose prefab path is null or empty get no prefab.
            if (!string.IsNullOrEmpty(path)) Character(path, c);
        }
        // Distinct builds a path named both here and in the skills, or several times, only once;
        // each effect gets a particle system and a line renderer.
        foreach (string path in Placeholders.Concat(SkillPrefabs(MiniJSON.jsonDecode(Resources.Load<TextAsset>("SkillDefinitions").text))).Distinct())
        {
            GameObject effect = Engine.NewPrefab(path);
            effect.AddComponent<ParticleSystem>();
            effect.AddComponent<LineRenderer>();
        }

        // The menus' 3D model of each hero.
        foreach (CharacterManager.Characters hero in Scenes.Heroes)
        {
            // Menu models live under "Menu/" plus the character's prefab path.
            MenuCharacter model = Engine.NewPrefab("Menu/" + CharacterManager.GetCharacterPrefabString(hero)).AddComponent<MenuCharacter>();
            Set(model, "m_character", hero);
            // With no scene passed, Placeholder never reuses a shared scene object and makes blank
            // placeholders instead.
            Fill(model, null);
        }

        Engine.NewPrefab("_Exploder").AddComponent<Exploder.ExploderObject>();
        Engine.NewPrefab("UI/FloatingRescuePointer").AddComponent<NGUIWorldSpaceObject>();
        MissionReaderSetup setup = Engine.NewPrefab("MissionReaderSetup").AddComponent<MissionReaderSetup>();
        Set(setup, "m_statRequirementDefinitions", Resources.Load<TextAsset>("StatRequirements"));
        // The setup object is given no location config files.
        Set(setup, "m_locationObjectiveConfigFiles", new TextAsset[0]);

        GameObject rescue = Engine.NewPrefab("CivilianRescueTrigger");
        rescue.AddComponent<SphereCollider>().isTrigger = true;
        rescue.AddComponent<CivilianRescueTrigger>();

        Pickup<HealthOrb>("Collectibles/HealthOrb");
        Pickup<ExperienceOrb>("Collectibles/ExperienceOrb").ExperienceGained = 25;
        Pickup<Gem>("Collectibles/Gem");
        // A shield pickup's rigidbody has gravity switched off, so it does not fall.
        Pickup<CollectibleShield>("Collectibles/ShieldCollectable").GetComponent<Rigidbody>().useGravity = false;
    }

    /// <summary>Every "prefab" named in the skill definitions.</summary>
    static IEnumerable<string> SkillPrefabs(object node)
    {
        // The walk is depth-first over MiniJSON's Hashtable and ArrayList nodes; {"A": {"prefab":
        // "X"}} yields "X". Every value is still recursed into, including the path strings
        // themselves, which yield nothing.
        if (node is Hashtable table)
        {
            foreach (DictionaryEntry entry in table)
            {
                if ((string)entry.Key == "prefab" && entry.Value is string path) yield return path;
                foreach (string inner in SkillPrefabs(entry.Value)) yield return inner;
            }
        }
        else if (node is ArrayList list) foreach (object item in list) foreach (string inner in SkillPrefabs(item)) yield return inner;
    }

    /// <summary>The project's layers and collision matrix: weapons touch only the other side.</summary>
    static void SetUpLayers()
    {
        // NameToLayer returns -1 for a layer name that the project does not define.
        int hero = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");
        int playerWeapon = LayerMask.NameToLayer("PlayerWeapon"), enemyWeapon = LayerMask.NameToLayer("EnemyWeapon");
        // After these five pairs, a player weapon still collides with the enemy layer, and an
        // enemy weapon with the player layer.
        Physics.IgnoreLayerCollision(playerWeapon, hero);
        Physics.IgnoreLayerCollision(enemyWeapon, enemy);
        Physics.IgnoreLayerCollision(playerWeapon, enemyWeapon);
        Physics.IgnoreLayerCollision(playerWeapon, playerWeapon);
        Physics.IgnoreLayerCollision(enemyWeapon, enemyWeapon);
    }

    public static GameObject Character(string path, CharacterManager.Characters c)
    {
        GameObject go = Engine.NewPrefab(path);
        CharacterManager.CharacterType type = CharacterManager.GetCharacterType(c);
        bool hero = type == CharacterManager.CharacterType.Hero;
        // Only heroes are tagged Player, but civilians share the Player layer with them, and
        // everything else goes on Enemy.
        go.tag = hero ? "Player" : "Untagged";
        go.layer = LayerMask.NameToLayer(hero || type == CharacterManager.CharacterType.Civilian ? "Player" : "Enemy");
        CharacterController controller = go.AddComponent<CharacterController>();
        controller.center = new Vector3(0f, 1f, 0f);
        go.AddComponent<Animator>();
        Character character = go.AddComponent<Character>();
        Set(character, "m_characterClass", c);
        Set(character, "m_deaths", new List<Character.Death>());
        Set(character, "m_hologramDeaths", new List<Character.Death>());
        // An empty Mesh child carries the single skinned renderer listed as the one to modify.
        GameObject mesh = new GameObject("Mesh");
        mesh.transform.SetParent(go.transform, false);
        Set(character, "m_meshRenderersToModify", new[] { mesh.AddComponent<SkinnedMeshRenderer>() });
        // Every non-hero gets an AI controller, and so does the StanLeeGuest hero.
        if (!hero || c == CharacterManager.Characters.StanLeeGuest)
        {
            AiController ai = go.AddComponent<AiController>();
            // Ranged is decided only by the enum name containing Caster, Scythe or Mage.
            bool ranged = c.ToString().Contains("Caster") || c.ToString().Contains("Scythe") || c.ToString().Contains("Mage");
            // Checks run in order: civilian gives Coward, villain gives SkillUser, ranged gives
            // Ranged, otherwise Melee; a villain whose name contains Mage is a SkillUser, yet it
            // still gets the ranged distance of 3.
            Set(ai, "m_fightingStyle", type == CharacterManager.CharacterType.Civilian ? AiController.FightingStyle.Coward : CharacterManager.IsVillain(c) ? AiController.FightingStyle.SkillUser : ranged ? AiController.FightingStyle.Ranged : AiController.FightingStyle.Melee);
            Set(ai, "m_maxDesiredDistanceToEnemy", ranged ? 3f : 1.5f);
            Set(ai, "m_aiSkillUsages", SkillUsages(c, ranged));
            Set(ai, "m_attackPatterns", new AttackPattern[0]);
            Set(ai, "m_pathFollowBehavior", new PathFollowBehavior());
        }
        if (c == CharacterManager.Characters.TheTwins) Twins(go, character);
        return go;
    }

    /// <summary>A villain fights with all its skills: its attack up close, anything else from afar. A ranged
    /// minion uses its skills other than the melee attack, from afar.</summary>
    static AiSkillUsage[] SkillUsages(CharacterManager.Characters c, bool ranged)
    {
        // SkillDefinitions is parsed again for every character, and the skills table is looked up
        // by the enum name.
        Hashtable skills = (Hashtable)((Hashtable)MiniJSON.jsonDecode(Resources.Load<TextAsset>("SkillDefinitions").text))[c.ToString()];
        // The || binds after the &&, so both melee non-villains and characters with no skills
        // entry get an empty array.
        if (!CharacterManager.IsVillain(c) && !ranged || skills == null) return new AiSkillUsage[0];
        // BasicAttack is dropped whenever ranged is true, for villains as well. Keys are sorted by
        // name, so the order does not depend on the hashtable's order.
        return skills.Keys.Cast<string>().Where(k => !ranged || k != "BasicAttack").OrderBy(k => k).Select(skill =>
        {
            AiSkillUsage usage = new AiSkillUsage { SkillID = skill };
            // BasicAttack reaches 3 and every other skill 20, each with a chance of 1.
            Set(usage, "m_maxRange", skill == "BasicAttack" ? 3f : 20f);
            Set(usage, "m_chance", 1f);
            return usage;
        }).ToArray();
    }

    /// <summary>The twins: a root character that takes the input, and the two twins kept beside it.</summary>
    static void Twins(GameObject root, Character character)
    {
        TwinsManager manager = root.AddComponent<TwinsManager>();
        List<TwinCharacter> twins = new List<TwinCharacter>();
        foreach (string name in new[] { "TwinMale", "TwinFemale" })
        {
            GameObject slot = new GameObject(name + "Slot");
            slot.transform.SetParent(root.transform, false);
            // The first slot is placed at x = -0.75, while twins is still empty, and the second at
            // 0.75.
            slot.transform.localPosition = new Vector3(twins.Count == 0 ? -0.75f : 0.75f, 0f, 0f);
            GameObject twin = new GameObject(name);
            twin.transform.SetParent(slot.transform, false);
            // Each twin shares the root's layer and points back to the root character.
            twin.layer = root.layer;
            twin.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
            twin.AddComponent<Animator>();
            TwinCharacter twinCharacter = twin.AddComponent<TwinCharacter>();
            Set(twinCharacter, "m_rootCharacter", character);
            twins.Add(twinCharacter);
        }
        Set(manager, "m_rootCharacter", character);
        Set(manager, "m_twins", twins.ToArray());
    }

    /// <summary>A pickup lands on the floor with a small solid collider and is picked up through a wider trigger.</summary>
    static T Pickup<T>(string path) where T : Component
    {
        GameObject go = Engine.NewPrefab(path);
        // A solid sphere of radius 0.2 rests on the floor, and a trigger of radius 0.75 is the
        // reach for pickup.
        go.AddComponent<SphereCollider>().radius = 0.2f;
        SphereCollider reach = go.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 0.75f;
        // The rigidbody keeps its default gravity, so pickups fall, unless a caller turns gravity
        // off.
        go.AddComponent<Rigidbody>();
        // The component is returned so that callers can adjust the pickup further.
        return go.AddComponent<T>();
    }
}
