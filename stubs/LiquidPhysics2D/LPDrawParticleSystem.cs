// Stand-in for Liquid Physics 2D's LPDrawParticleSystem (physics engine: plain stand-in; LPManager feeds it the particles every frame).
using System.Collections.Generic;
using UnityEngine;

public abstract class LPDrawParticleSystem : MonoBehaviour
{
    protected Particle[] particles = new Particle[0];

    public abstract void UpdateParticles(List<LPParticle> partdata);
}
