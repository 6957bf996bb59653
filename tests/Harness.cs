using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh launch for each test: the engine stand-in emptied, the game's static state back to its
/// initial values and an empty save file of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFile = Path.Combine(Path.GetTempPath(), "hc-tests", Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(0);
        ResetStatics();
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", SaveFile);
        PlayerPrefs.Reload();
    }

    /// <summary>Starts the game again on the same save, as a second launch does.</summary>
    protected void Relaunch()
    {
        Engine.Reset();
        ResetStatics();
        PlayerPrefs.Reload();
    }

    /// <summary>The game's static fields as they stood before any game code ran.</summary>
    static readonly List<KeyValuePair<FieldInfo, object>> s_initialStatics = typeof(GameState).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))))
        .ToList();

    static void ResetStatics()
    {
        foreach (var initial in s_initialStatics) initial.Key.SetValue(null, Copy(initial.Value));
    }

    /// <summary>A fresh collection with the same items, so that no test sees another's additions.</summary>
    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is IDictionary dictionary)
        {
            IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
            foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = entry.Value;
            return copy;
        }
        if (value is IList list)
        {
            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(item);
            return copy;
        }
        return value;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (File.Exists(SaveFile)) File.Delete(SaveFile);
    }
}

/// <summary>A game started as Player starts it, driven by Player's commands.</summary>
public abstract class PlayerTest : GameTest
{
    /// <summary>From the attract reel past the logo parade to the initial hero select.</summary>
    protected static readonly string[] ToHeroSelect = { "tap", "wait 1", "tap", "wait 1", "tap", "wait 2" };

    /// <summary>Accepts the mission in view and goes past its two-line start dialogue and its brief, to the first mission's how-to-play.</summary>
    protected static readonly string[] AcceptPastDialogueAndBrief = { "click acceptButton", "wait 5", "click nextButton", "click nextButton", "wait 1", "click okButton", "wait 1" };

    /// <summary>Picks the Seer, confirms the first story mission and plays it until the objective is complete.</summary>
    protected static readonly string[] SeerFirstMission =
    {
        "click SeerButton", "wait 2", "click acceptButton", "wait 5", "click nextButton", "click nextButton", "wait 1",
        "click okButton", "wait 1", "click okayButton", "hold W 0.8",
        "hold Space 0.4", "hold Space 0.4", "hold Space 0.4", "hold Space 0.4", "hold Space 0.4", "hold Space 0.4", "wait 4",
    };

    protected void Boot() { Program.Start(); }

    /// <summary>An inactive object at a point with the given components, for the test to set up and activate.</summary>
    protected static GameObject Place(string name, Vector3 at, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = at;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>Boots as the Seer and starts a mission from the debug launcher (options, restore purchases),
    /// as the given hero, past its brief.</summary>
    protected Objective Launch(string hotspotDotMission, string heroToggle = null)
    {
        BootAsSeer();
        return LaunchFromMap(hotspotDotMission, heroToggle);
    }

    /// <summary>From the map, plays the Seer's final story mission from the debug launcher and goes from
    /// the campaign-complete hero select back to the hub.</summary>
    protected void CompleteTheCampaign()
    {
        LaunchFromMap("SwampLandsStanGuest01.SLG_ClearTheArea");
        Play("hold W 0.8");
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4", "click nextButton", "click skillNextButton", "wait 2", "click backButton");
    }

    protected Objective LaunchFromMap(string hotspotDotMission, string heroToggle = null)
    {
        Play("click settingsButton", "click restorePurchasesButton");
        if (heroToggle != null) Play("click " + heroToggle);
        Play("click " + hotspotDotMission, "wait 3", "click okButton", "wait 1");
        if (Shown("HowToPlayPanel")) Play("click okayButton");
        return MissionManager.Instance.Mission.PrimaryObjective;
    }

    /// <summary>Fires a skill of the hero and defeats the minions in turn until the mission's objective is done.</summary>
    protected static void UseSkillUntilDone(string skill)
    {
        Objective objective = MissionManager.Instance.Mission.PrimaryObjective;
        Engine.RunFor(3f);
        for (int i = 0; i < 20 && objective.ObjectiveResult == ObjectiveResult.Incomplete; i++)
        {
            GameplayManager.Instance.PlayerCharacter.ActivateSkill(skill);
            Engine.RunFor(4.1f);
            foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
            Engine.RunFor(2.5f);
        }
    }

    protected static Character Kill(Character character)
    {
        character.ApplyDamage(new AttackProperties(character.MaxHealth * 3f + 100f));
        Engine.RunFor(2f);
        return character;
    }

    protected static Character[] Living(CharacterManager.CharacterType type)
    {
        return Object.FindObjectsOfType<Character>().Where(c => CharacterManager.GetCharacterType(c.CharacterClass) == type && !c.Dead).ToArray();
    }

    /// <summary>Boots as the Seer and starts the first mission, past its dialogue, brief and how-to-play.</summary>
    protected Character StartSeerMission()
    {
        BootAsSeer();
        Play(AcceptPastDialogueAndBrief);
        Play("click okayButton");
        return GameplayManager.Instance.PlayerCharacter;
    }

    protected static void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

    protected void Play(params string[] commands) { foreach (string command in commands) Program.Run(command); }

    protected static GameObject Panel(string name) { return PanelManager.Instance.GetPanel(name); }

    /// <summary>Clicks an object as NGUI delivers a click, then lets half a second pass.</summary>
    protected static void Click(Component target)
    {
        UICamera.Notify(target.gameObject, "OnClick", null);
        Engine.RunFor(0.5f);
    }

    /// <summary>Opens a panel as the game's own code does with PanelManager.</summary>
    protected static void Switch(string from, string to)
    {
        PanelManager.Instance.SwitchPanel(from, to);
        Engine.RunFor(0.5f);
    }

    /// <summary>Boots and picks the Seer on the initial hero select, which opens the mission map.</summary>
    protected void BootAsSeer()
    {
        Boot();
        Play(ToHeroSelect);
        Play("click SeerButton", "wait 2");
    }

    protected static bool Shown(string name) { return Panel(name).activeInHierarchy; }

    protected static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    /// <summary>Walks the hero to a point with the W, A, S and D keys.</summary>
    protected static void Walk(Character hero, Vector3 to)
    {
        for (int i = 0; i < 300; i++)
        {
            Vector3 d = to - hero.transform.position;
            if (new Vector2(d.x, d.z).magnitude < 0.4f) break;
            Hold(KeyCode.D, d.x > 0.2f); Hold(KeyCode.A, d.x < -0.2f);
            Hold(KeyCode.W, d.z > 0.2f); Hold(KeyCode.S, d.z < -0.2f);
            Engine.Step();
        }
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }) Input.Release(key);
        Engine.RunFor(0.2f);
    }

    static void Hold(KeyCode key, bool held) { if (held) Input.Press(key); else Input.Release(key); }
}
