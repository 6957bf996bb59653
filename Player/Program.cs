// The start: a short console program that does the engine's part. It builds the boot scene,
// drives frames with the stand-in's loop and reads typed commands on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Help = "commands: click <object>, type <text>, key <KeyCode>, hold <KeyCode> <seconds>, wait <seconds>, tap, state, quit";

    public static void Main()
    {
        Start();
        Console.WriteLine(Describe());
        Console.WriteLine(Help);
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
            Console.WriteLine(Describe());
        }
    }

    static CodeServer s_codeServer;

    /// <summary>Registers scenes and prefabs, loads the boot scene and runs until the UI's first panel shows.</summary>
    public static void Start()
    {
        // The code server stand-in, started once; UNITY_WWW_HOSTS, where set, points elsewhere.
        if (s_codeServer == null && Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS") == null)
        {
            s_codeServer = CodeServer.FromFile(System.IO.Path.Combine(AppContext.BaseDirectory, "codes.txt"));
            Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "www.codes.example=" + s_codeServer.Address);
        }
        Scenes.RegisterAll();
        Scenes.Boot();
        for (int i = 0; i < 600 && !Booted(); i++) Engine.Step();
    }

    static bool Booted()
    {
        GameObject boot = GameObject.Find("Boot");
        return PanelManager.Instance != null && boot == null && TransitionPanel.Instance.State == TransitionPanel.TransitionState.None;
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click": Click(string.Join(" ", words.Skip(1))); Engine.RunFor(0.5f); break;
            case "type": foreach (char c in string.Join(" ", words.Skip(1))) { Input.Type(c.ToString()); Engine.Step(); } break;
            case "key": Hold(Key(words[1]), Engine.FrameTime); break;
            case "hold": Hold(Key(words[1]), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "wait": Engine.RunFor(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Hold(KeyCode.Mouse0, Engine.FrameTime); break;
            case "state": break;
            default: Console.WriteLine(Help); break;
        }
    }

    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    static void Hold(KeyCode key, float seconds)
    {
        Input.Press(key);
        Engine.RunFor(seconds);
        Input.Release(key);
        Engine.Step();
    }

    /// <summary>Clicks the active object of that name, a button where there is one, as NGUI delivers a
    /// click; "name#n" picks the n-th of several in screen order. With no such object, the
    /// immediate-mode GUI button of that text.</summary>
    public static void Click(string name)
    {
        int hash = name.LastIndexOf('#'), index;
        if (hash < 1 || !int.TryParse(name.Substring(hash + 1), out index)) index = 1;
        else name = name.Substring(0, hash);
        GameObject target = UnityEngine.Object.FindObjectsOfType<UIButton>().Select(b => b.gameObject).Where(g => g.name == name).Skip(index - 1).FirstOrDefault()
            ?? UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).Skip(index - 1).FirstOrDefault();
        if (target == null) GUI.Click(name);
        else UICamera.Notify(target, "OnClick", null);
    }

    /// <summary>The active panels, the texts of the active labels, the immediate-mode buttons drawn last
    /// frame and the 3D hero preview.</summary>
    public static string Describe()
    {
        IEnumerable<string> panels = PanelManager.Instance == null ? new string[0]
            : PanelManager.Instance.m_managedPanels.Where(p => p != null && p.activeInHierarchy).Select(p => p.name);
        IEnumerable<string> labels = UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).Select(l => l.name + "=" + l.text);
        // The 3D hero preview: the models in view of a menu camera that draws into the menus' texture.
        Camera preview = UnityEngine.Object.FindObjectsOfType<MenuCharacterUi>().Select(u => u.GetComponent<Camera>()).FirstOrDefault(c => c.targetTexture != null);
        IEnumerable<string> models = preview == null ? new string[0] : preview.GetComponentsInChildren<MenuCharacter>().Select(m => m.name);
        return "[panels] " + string.Join(", ", panels) + "\n[labels] " + string.Join(" | ", labels)
            + (GUI.Drawn.Length > 0 ? "\n[gui] " + string.Join(" | ", GUI.Drawn) : "")
            + (models.Any() ? "\n[3d] " + string.Join(", ", models) : "");
    }
}
