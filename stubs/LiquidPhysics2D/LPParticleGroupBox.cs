// Stand-in for Liquid Physics 2D's LPParticleGroupBox (physics engine: plain stand-in; the velocity given to spawned particles).
using UnityEngine;

public class LPParticleGroupBox : MonoBehaviour
{
    public Vector2 LinearVelocity;
}
