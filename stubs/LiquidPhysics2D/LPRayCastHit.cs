// Stand-in for Liquid Physics 2D's raycast hit and hit type (physics engine: plain stand-in).
using UnityEngine;

public enum LPRayCastHitType
{
    LPFixture,
    LPParticle
}

public struct LPRayCastHit
{
    public LPRayCastHitType WhatDidIHit;
    public int ParentIndex;
    public int Index;
    public Vector3 Position;
    public Vector3 Normal;
    public float Fraction;
}
