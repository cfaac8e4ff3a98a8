// Stand-in for Liquid Physics 2D's LPParticle (physics engine: plain stand-in; LifeTime is the particle's age in seconds).
using UnityEngine;

public class LPParticle
{
    public Vector3 Position;
    public Vector3 Velocity;
    public float LifeTime;
}
