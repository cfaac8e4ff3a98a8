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

    // Taps a button of a view that has a camera of its own (the gate, the prompt, the dialog).
    protected static void TapView(GameObject button)
    {
        Vector3 s = button.GetComponentInParent<Camera>().WorldToScreenPoint(button.transform.position);
        Tap(s.x, s.y);
    }

    // Passes the grown-ups' gate by tapping the digits it shows, in order.
    protected static void PassGate()
    {
        NumLockView gate = UnityEngine.Object.FindObjectOfType<NumLockView>();
        foreach (UISprite shown in gate.GetComponentsInChildren<UISprite>())
        {
            TapView(gate._Digits[int.Parse(shown.spriteName)]);
        }
    }

    protected static Vector3 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }
}
