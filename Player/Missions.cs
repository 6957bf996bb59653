// The mission scenes, built in code from the location config files: a floor, the gameplay and
// mission managers, the camera, and for each mission of the scene its objective with the spawn
// points and objects that objective type works on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host;

/// <summary>
/// Missions are read from the location config files and grouped by scene in RegisterAll; each group
/// is built into a scene by Build, which adds one objective per mission through Objective.
/// </summary>
public static class Missions
{
    /// <summary>
    /// Holds three locations; the indexer lookups in HotspotsOf and Objective throw
    /// KeyNotFoundException for any Location without an entry here.
    /// </summary>
    static readonly Dictionary<Location, CharacterManager.Characters> LocationHeroes = new Dictionary<Location, CharacterManager.Characters>
    {
        { Location.RussianMuseum, CharacterManager.Characters.CaptainSteamhammer },
        { Location.SwampLands, CharacterManager.Characters.Seer },
        { Location.Circus, CharacterManager.Characters.TheTwins },
    };

    /// <summary>Hotspot tables of every location config file, in file order.</summary>
    static IEnumerable<Hashtable> Hotspots()
    {
        // Each Location name, in declaration order, is the file name of a config under
        // MissionReader.HotspotConfigPath, so every enum value needs a matching file.
        foreach (string location in Enum.GetNames(typeof(Location)))
        {
            // Nothing is cached: each enumeration of Hotspots, in HotspotsOf, RegisterAll and
            // every LocationOf call, loads and parses every file again.
            Hashtable config = (Hashtable)MiniJSON.jsonDecode(Resources.Load<TextAsset>(MissionReader.HotspotConfigPath + location).text);
            foreach (Hashtable hotspot in (ArrayList)config["hotspots"]) yield return hotspot;
        }
    }

    public static IEnumerable<string> HotspotsOf(CharacterManager.Characters hero)
    {
        // The hotspot's "location" string is parsed back to the enum and mapped to its hero; a
        // hotspot with location "SwampLands" is returned for the Seer.
        return Hotspots().Where(h => LocationHeroes[(Location)Enum.Parse(typeof(Location), (string)h["location"])] == hero).Select(h => (string)h["id"]);
    }

    public static void RegisterAll()
    {
        // Missions from all hotspots and locations are flattened and grouped by their "scene"
        // name, so missions that name the same scene are built into one scene.
        foreach (var scene in Hotspots().SelectMany(h => ((ArrayList)h["missions"]).Cast<Hashtable>()).GroupBy(m => (string)m["scene"]))
        {
            List<Hashtable> missions = scene.ToList();
            // Only the builder is registered here; each iteration's lambda captures its own scene
            // key and mission list.
            Engine.RegisterScene(scene.Key, () => Build(scene.Key, missions));
        }
    }

    static void Build(string sceneName, List<Hashtable> missions)
    {
        GameObject root = Node(sceneName, null);
        // The root is made inactive before anything is added, so no component's Awake or OnEnable
        // runs until every field below is set and Activate is called at the end.
        root.SetActive(false);
        // Created before the objectives, because several objective types receive this manager.
        GameplayManager gameplay = Node("GameplayManager", root.transform, typeof(GameplayManager)).GetComponent<GameplayManager>();
        Node("Floor", root.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        // The floor box is 1 thick and centred at -0.5, so its top face lies at y = 0, where spawn
        // points and placed objects stand.
        root.transform.Find("Floor").localPosition = new Vector3(0f, -0.5f, 0f);
        GameObject cameraObject = Node("Main Camera", root.transform, typeof(Camera), typeof(CharacterCamera), typeof(CameraRaycastCuller));
        // The MainCamera tag lets Camera.main find this camera.
        cameraObject.tag = "MainCamera";
        // The 45° pitch matches the offset of 10 up and 10 behind: the camera-to-target direction
        // (0, -10, 10) points 45° downward.
        cameraObject.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        cameraObject.GetComponent<CharacterCamera>().m_targetOffset = new Vector3(0f, 10f, -10f);
        // Set looks the field up by name and throws MissingFieldException if the manager has no
        // such field.
        Set(gameplay, "m_characterCamera", cameraObject.GetComponent<CharacterCamera>());
        Node("MissionManager", root.transform, typeof(MissionManager));
        // Each mission adds its own objective node under the root.
        foreach (Hashtable mission in missions) Objective(root.transform, gameplay, mission);
        // Only the one scene named by WorldObjectsScene gets the props and traps.
        if (sceneName == WorldObjectsScene) WorldObjects(root.transform);
        Node("AiSeparation", root.transform, typeof(AiSeparation));
        Activate(root);
    }

    static SpawnPoint Spawn(Transform parent, string name, Vector3 position, CharacterManager.CharacterType type, CharacterManager.Characters character = 0, int groupSize = 1)
    {
        // Only minion and villain spawn points get the 6 × 4 × 6 trigger box; hero and civilian
        // points have no collider.
        bool triggered = type == CharacterManager.CharacterType.Minion || type == CharacterManager.CharacterType.Villain;
        GameObject go = Node(name, parent, typeof(MeshRenderer));
        // This is a world position, so a spawn point's place does not depend on its parent's
        // position.
        go.transform.position = position;
        if (triggered)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6f, 4f, 6f);
        }
        go.AddComponent<SpawnPoint>();
        SpawnPoint point = go.GetComponent<SpawnPoint>();
        point.m_characterType = type;
        // Where no character is passed, this is the enum's zero value.
        point.m_character = character;
        point.m_groupSize = groupSize;
        // True only for hero spawn points.
        Set(point, "m_isPlayerControlled", type == CharacterManager.CharacterType.Hero);
        return point;
    }

    /// <summary>
    /// Builds a standing character on the Enemy layer with a box collider, used for props, traps
    /// and destruction targets.
    /// </summary>
    static Character Placed(Transform parent, string name, Vector3 position, CharacterManager.Characters c)
    {
        GameObject go = Node(name, parent, typeof(BoxCollider), typeof(Character));
        go.transform.position = position;
        go.layer = LayerMask.NameToLayer("Enemy");
        // As tall as a character, so attacks at a character's height reach it.
        go.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        // With the centre at y = 1 and a height of 2, the box spans y = 0 to 2, resting on the
        // floor's top face.
        go.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        Character character = go.GetComponent<Character>();
        Set(character, "m_characterClass", c);
        // These lists and the renderer array are set to empty values rather than left null.
        Set(character, "m_deaths", new List<Character.Death>());
        Set(character, "m_hologramDeaths", new List<Character.Death>());
        Set(character, "m_meshRenderersToModify", new SkinnedMeshRenderer[0]);
        return character;
    }

    /// <summary>The level with props and traps: Captain Steamhammer's first mission.</summary>
    public const string WorldObjectsScene = "RussianMuseumInterior_Russian_Area02";

    /// <summary>The props and traps beside the play area, apart so that no blast reaches another: on the
    /// left a crate that drops orbs and a gem, behind it an exploding barrel; further off on the right,
    /// out of the Seer's aim from the crate, a mine and a single-beam laser trap.</summary>
    static void WorldObjects(Transform root)
    {
        // The crate stands 4 units left of the origin.
        GameObject crate = Placed(root, "Crate", new Vector3(-4f, 0f, 0f), CharacterManager.Characters.GenericDestructible).gameObject;
        crate.AddComponent<Exploder.ExploderObject>();
        DestructibleObject destructible = crate.AddComponent<DestructibleObject>();
        Set(destructible, "m_experienceChance", 2f);
        Set(destructible, "m_gemChance", 2f);
        Set(destructible, "m_numHits", 1);

        // Six units behind the crate along z.
        Character barrel = Placed(root, "Barrel", new Vector3(-4f, 0f, -6f), CharacterManager.Characters.ExplodingDestructible);
        barrel.gameObject.AddComponent<MeshRenderer>();
        ExplodingBarrel exploding = barrel.gameObject.AddComponent<ExplodingBarrel>();
        // Names the skill the barrel uses when it goes off.
        exploding.skillToActivate = "Explode";
        exploding.SecondsToExplode = 3;
        // The steam object is a plain child of the barrel.
        exploding.SteamPrefab = Node("Steam", barrel.transform);

        // Fourteen units to the right of the crate.
        Character mine = Placed(root, "Mine", new Vector3(10f, 0f, 0f), CharacterManager.Characters.ProximityMine);
        // As a trigger, the mine's box reports entry without blocking movement.
        mine.GetComponent<BoxCollider>().isTrigger = true;
        mine.gameObject.AddComponent<ExplodingMine>();

        LaserTrap laser = Node("Laser", root, typeof(LaserTrap)).GetComponent<LaserTrap>();
        laser.transform.position = new Vector3(10f, 0f, -8f);
        // Placed sets a world position, so the beam sits exactly at the laser's origin, (10, 0,
        // -8).
        Placed(laser.transform, "Beam", laser.transform.position, CharacterManager.Characters.LaserTrap);
        laser.isSingleBeam = true;
        laser.CycleTime = 2f;
        laser.CycleStartOffset = 0.5f;
    }

    static void Objective(Transform root, GameplayManager gameplay, Hashtable mission)
    {
        string id = (string)mission["id"];
        // Enum.Parse throws ArgumentException for a type name that is not in ObjectiveType.
        ObjectiveType type = (ObjectiveType)Enum.Parse(typeof(ObjectiveType), (string)mission["objectivetype"]);
        // Apart from Protect, which uses Vip, the component class is looked up by the enum value's
        // name in Objective's assembly, so ClearTheArea adds the class named ClearTheArea.
        Type component = type == ObjectiveType.Protect ? typeof(Vip) : typeof(Objective).Assembly.GetType(type.ToString());
        GameObject go = Node("Objective_" + id, root, component);
        // The added component must derive from Objective for this to return it.
        Objective objective = go.GetComponent<Objective>();
        // The objective's ID asset is loaded from Resources/Objectives/<mission id>.
        objective.ID = (ObjectiveID)Resources.Load("Objectives/" + id);
        Transform t = go.transform;
        // Spawn positions are world positions and every objective node sits at the root's origin,
        // so the objectives of one scene share the same coordinates.
        Spawn(t, "HeroSpawn", Vector3.zero, CharacterManager.CharacterType.Hero);
        // Six units forward along +z from the hero spawn.
        Vector3 ahead = new Vector3(0f, 0f, 6f);
        switch (type)
        {
            case ObjectiveType.ClearTheArea:
                Set(objective, "m_gameplayManager", gameplay);
                // A single minion spawn point that spawns a group of 2.
                Spawn(t, "Minions", ahead, CharacterManager.CharacterType.Minion, 0, 2);
                break;
            case ObjectiveType.DefeatTheWaves:
            case ObjectiveType.ClearTheAreaWithSkill:
                // Two waves, Wave0 and Wave1, each with one minion spawn point at the same forward
                // spot.
                WaveDefinition[] waves = Enumerable.Range(0, 2).Select(i =>
                {
                    WaveDefinition wave = new WaveDefinition();
                    Set(wave, "m_spawnPointsThisWave", new[] { Spawn(t, "Wave" + i, ahead, CharacterManager.CharacterType.Minion, 0, 2) });
                    return wave;
                }).ToArray();
                Set(objective, "m_wavesToDefeat", waves);
                if (type == ObjectiveType.ClearTheAreaWithSkill)
                {
                    // The required skill comes from the mission's "skillrequirement" entry; two
                    // uses are needed.
                    Set(objective, "m_requiredSkillName", (string)mission["skillrequirement"]);
                    Set(objective, "m_numSkillUses", 2);
                }
                break;
            case ObjectiveType.DefeatTheBoss:
            case ObjectiveType.BossHealth:
                // The boss is the arch-villain of the hero of the mission's location, found
                // through LocationOf, which parses the config files again.
                CharacterManager.Characters boss = CharacterManager.GetArchVillainOfCharacter(LocationHeroes[(Location)Enum.Parse(typeof(Location), LocationOf(mission))]);
                // DefeatTheBoss receives the boss's class, while BossHealth receives the gameplay
                // manager instead.
                if (type == ObjectiveType.DefeatTheBoss) Set(objective, "m_bossCharacterClass", boss);
                else Set(objective, "m_gameplayManager", gameplay);
                Spawn(t, "Boss", ahead, CharacterManager.CharacterType.Villain, boss);
                break;
            case ObjectiveType.RescueCivilians:
                // Two civilians, one on each side of the hero, 4 units ahead.
                Spawn(t, "Civilian0", new Vector3(-4f, 0f, 4f), CharacterManager.CharacterType.Civilian, CharacterManager.Characters.MaleCivilian);
                Spawn(t, "Civilian1", new Vector3(4f, 0f, 4f), CharacterManager.CharacterType.Civilian, CharacterManager.Characters.FemaleCivilian);
                break;
            case ObjectiveType.RaceTheClock:
                GameObject goal = Node("Goal", t, typeof(BoxCollider));
                goal.GetComponent<BoxCollider>().isTrigger = true;
                // The goal trigger is 12 units ahead, and the checkpoint sits halfway, at 6.
                goal.transform.position = new Vector3(0f, 0f, 12f);
                GameObject checkpoint = Node("CheckPoint", t, typeof(BoxCollider), typeof(RaceTheClockCheckPoint));
                checkpoint.GetComponent<BoxCollider>().isTrigger = true;
                checkpoint.transform.position = new Vector3(0f, 0f, 6f);
                Set(objective, "m_gameplayManager", gameplay);
                Set(objective, "m_triggerToReach", goal);
                // Thirty is stored as the time limit.
                Set(objective, "m_timeLimit", 30f);
                break;
            case ObjectiveType.Collect:
                for (int i = 0; i < 2; i++)
                {
                    // Each collectible has a trigger sphere and a kinematic rigidbody, so it stays
                    // where it is placed.
                    GameObject item = Node("Collectible" + i, t, typeof(SphereCollider), typeof(Rigidbody), typeof(Gem));
                    item.GetComponent<SphereCollider>().isTrigger = true;
                    item.GetComponent<Rigidbody>().isKinematic = true;
                    item.GetComponent<Gem>().IsMissionCollectible = true;
                    // For i = 0 and 1 the x is 4i − 2, giving -2 and 2, half a unit up and 5
                    // ahead.
                    item.transform.position = new Vector3(4f * i - 2f, 0.5f, 5f);
                }
                break;
            case ObjectiveType.Destruction:
                Placed(t, "Target0", new Vector3(-2f, 0f, 5f), CharacterManager.Characters.PrimaryObjectiveDestructible);
                Placed(t, "Target1", new Vector3(2f, 0f, 5f), CharacterManager.Characters.PrimaryObjectiveDestructible);
                break;
            case ObjectiveType.Protect:
                // The VIP starts at (2, 0, 0), where its two-point path begins, and the path runs
                // 8 units forward to (2, 0, 8).
                SpawnPoint vip = Spawn(t, "Vip", new Vector3(2f, 0f, 0f), CharacterManager.CharacterType.Civilian, CharacterManager.Characters.MaleCivilian);
                PointPath path = Node("VipPath", t, typeof(PointPath)).GetComponent<PointPath>();
                path.PathPositions.AddRange(new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 8f) });
                Set(objective, "m_vipTargetSpawn", vip);
                Set(objective, "m_pointPath", path);
                Spawn(t, "Minions", ahead, CharacterManager.CharacterType.Minion, 0, 2);
                break;
        }
    }

    static string LocationOf(Hashtable mission)
    {
        string id = (string)mission["id"];
        // The mission's location is taken from the first hotspot, in file order, that lists its
        // id; First throws InvalidOperationException when none does.
        return Hotspots().First(h => ((ArrayList)h["missions"]).Cast<Hashtable>().Any(m => (string)m["id"] == id))["location"] as string;
    }
}
