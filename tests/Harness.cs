using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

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

    static void ResetStatics()
    {
        foreach (Type t in typeof(GameState).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
        }
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (File.Exists(SaveFile)) File.Delete(SaveFile);
    }
}
