// Stand-in for FingerGestures' gesture data (Gesture, TapGesture, DragGesture).
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public Vector2 Position;
    public GameObject Selection;
    public ScreenRaycastData Raycast;
    public List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase;
}
