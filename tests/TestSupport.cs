using System;
using System.Collections.Generic;
using System.Linq;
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

    // Passes the grown-ups' gate by tapping, in order, the buttons that show the digits it shows.
    protected static void PassGate()
    {
        UISprite[] sprites = UnityEngine.Object.FindObjectOfType<NumLockView>().GetComponentsInChildren<UISprite>();
        foreach (UISprite shown in sprites.Where(s => s.name.StartsWith("Shown")))
        {
            TapView(sprites.First(s => s.GetComponent<BoxCollider>() != null && s.spriteName == shown.spriteName).gameObject);
        }
    }

    protected static Vector3 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }
}
