using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays the engine's part for the game's first scenes, as Unity would, and prints
// each scene load and each sound until the title scene has loaded.
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        bool titleLoaded = false;
        MgrAudio.onPlay = name => Console.WriteLine("{0,6:0.00}s sound {1}", Time.time, name);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("{0,6:0.00}s scene {1} loaded", Time.time, scene.name);
            if (scene.name == "logo")
            {
                new GameObject("StartMovie").AddComponent<StartMovieController>();
            }
            titleLoaded = scene.name == "title";
        };

        GameObject splash = new GameObject("SplashScreen");
        GameObject calsafen = new GameObject("Calsafen");
        calsafen.transform.SetParent(splash.transform);
        splash.AddComponent<SplashScreen>()._Calsafen = calsafen;

        while (!titleLoaded && Time.time < 30f)
        {
            Host.Step();
        }
    }
}
