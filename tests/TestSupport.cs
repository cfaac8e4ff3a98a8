using System;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset engine and records the scenes loaded and the sounds started.
public abstract class GameTest : IDisposable
{
    protected readonly List<string> scenes = new List<string>();
    protected readonly List<string> sounds = new List<string>();

    protected GameTest()
    {
        Host.Reset();
        Store.paid = false;
        FirebaseAnalytics.LoggedEvents.Clear();
        MgrAudio.onPlay = name => sounds.Add(name);
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
    }

    public void Dispose()
    {
        Store.paid = false;
        MgrAudio.onPlay = null;
        Assert.Empty(Host.Exceptions);
    }

    protected static void Tap(float x, float y)
    {
        Host.Press(x, y);
        Host.Step();
        Host.Release();
        Host.Step();
    }

    protected static Vector3 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }
}
