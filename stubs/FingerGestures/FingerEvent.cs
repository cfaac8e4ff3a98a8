// Stand-in for FingerGestures' finger event data (FingerEvent and the down, up and hover events).
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position;
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerHoverEvent : FingerEvent
{
    public FingerHoverPhase Phase;
}
