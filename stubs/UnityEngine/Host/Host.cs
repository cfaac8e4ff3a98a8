// The host driver of the engine stand-in (not a Unity API): resets the engine, runs frames in Unity's order, feeds input.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitCalled;

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 10 && GameObject.all.Count > 0; pass++)
                foreach (GameObject go in GameObject.all.ToArray())
                    if (go.transform.parent == null || go.transform.parent.gameObject.destroyed) Object.DestroyImmediate(go);
            GameObject.all.Clear();
            Object.ClearPending();
            Coroutine.Clear();
            MonoBehaviour.ClearInvokes();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            SceneManager.Reset();
            OpenedUrls.Clear();
            Exceptions.Clear();
            QuitCalled = false;
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            float frameTime = Time.time;
            RunStarts();
            while (Time.fixedTime < frameTime)
            {
                Time.inFixedStep = true;
                Each("FixedUpdate");
                Physics.InternalStep(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Wait.Fixed);
                Time.inFixedStep = false;
                Time.fixedTime += Time.fixedDeltaTime;
            }
            Input.BeginFrame();
            RunStarts();
            Each("Update");
            Coroutine.Resume(Coroutine.Wait.Frame);
            MonoBehaviour.RunInvokes();
            ParticleSystem.InternalUpdate(Time.deltaTime);
            Each("LateUpdate");
            Renderer.InternalUpdateVisibility();
            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            Object.RunPendingDestroys(false);
            SceneManager.RunPendingLoads();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 0.001f);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Press(float x, float y) { Input.FeedPress(x, y); }

        public static void Move(float x, float y) { Input.FeedMove(x, y); }

        public static void Release() { Input.FeedRelease(); }

        public static void Key(KeyCode key, bool down) { Input.FeedKey(key, down); }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.CallLifecycle("Start");
                }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) mb.CallLifecycle(method);
        }
    }
}
