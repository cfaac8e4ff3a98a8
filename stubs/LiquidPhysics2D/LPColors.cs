// Stand-in for Liquid Physics 2D's LPColors (physics engine: plain stand-in; gizmo colours).
using UnityEngine;

public static class LPColors
{
    public static readonly Color Raycast = Color.red;
}
