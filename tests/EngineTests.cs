/*
 * Checks the engine on its own: a DelayedDestroy object outlives 0.9 seconds but not 1.1, and a
 * level load drops plain scene objects while keeping DontDestroyOnLoad ones.
 */
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void DelayedDestroyGoesAfterItsDurationAndKeptObjectsSurviveALoad()
    {
        GameObject kept = new GameObject("LoadManager");
        kept.AddComponent<DontDestroyOnLoad>();
        GameObject timed = new GameObject("Timed");
        timed.AddComponent<DelayedDestroy>();

        Engine.RunFor(0.9f);
        // UnityEngine.Object converts to false once destroyed.
        Assert.True(timed);
        Engine.RunFor(0.2f);
        Assert.False(timed);

        GameObject dropped = new GameObject("SceneObject");
        Application.LoadLevel("Next");
        Engine.Step();
        Assert.False(dropped);
        Assert.True(kept);
        Assert.Equal("Next", Application.loadedLevelName);
    }
}
