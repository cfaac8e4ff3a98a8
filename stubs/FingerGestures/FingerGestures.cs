// Stand-in for FingerGestures' FingerGestures manager: one finger read from the mouse, detectors and recognizers driven each frame.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public class Finger
    {
        public bool IsDown { get; internal set; }
        public Vector2 Position { get; internal set; }
        internal bool WasDown;
        internal Vector2 StartPosition;
        internal float StartTime;
    }

    static FingerGestures instance;
    static Finger finger = new Finger();
    static readonly List<Finger> touches = new List<Finger>();
    static readonly List<FGComponent> components = new List<FGComponent>();

    public static List<Finger> Touches
    {
        get { Init(); return touches; }
    }

    public static Finger GetFinger(int index)
    {
        Init();
        // Only index 0 has a finger in this stub; FingerGestures keeps a Finger for each finger
        // index it supports.
        return index == 0 ? finger : null;
    }

    internal static void Register(FGComponent c)
    {
        Init();
        if (!components.Contains(c))
            components.Add(c);
    }

    internal static void Unregister(FGComponent c)
    {
        components.Remove(c);
    }

    static void Init()
    {
        if (instance)
            return;
        GameObject go = new GameObject("FingerGestures");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<FingerGestures>();
    }

    void Update()
    {
        finger.WasDown = finger.IsDown;
        finger.IsDown = Input.GetMouseButton(0) || Input.GetMouseButtonDown(0);
        finger.Position = Input.mousePosition;
        if (finger.IsDown && !finger.WasDown)
        {
            finger.StartPosition = finger.Position;
            finger.StartTime = Time.time;
        }
        touches.Clear();
        if (finger.IsDown)
            touches.Add(finger);
        foreach (FGComponent c in components.ToArray())
        {
            if (c && c.isActiveAndEnabled)
                c.Process(finger);
        }
    }

    void OnDestroy()
    {
        if (instance != this)
            return;
        instance = null;
        finger = new Finger();
        touches.Clear();
        components.Clear();
    }
}
