// Stand-in for Liquid Physics 2D's LPManager (physics engine: plain stand-in; a small particle world moved by Physics2D.gravity, no particle collisions).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LPManager : MonoBehaviour
{
    internal const float ParticleRadius = 0.15f;
    const float MaxParticleAge = 4f;
    internal readonly List<LPParticle> particles = new List<LPParticle>();

    public IntPtr GetPtr()
    {
        // The handle is built from the instance ID in this stub, not a pointer to a native world
        // as in Liquid Physics 2D.
        return new IntPtr(GetInstanceID());
    }

    internal void AddParticle(Vector3 position, Vector2 velocity)
    {
        particles.Add(new LPParticle { Position = new Vector3(position.x, position.y, 0), Velocity = velocity });
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        Vector3 g = Physics2D.gravity;
        for (int i = particles.Count - 1; i >= 0; i--)
        {
            LPParticle p = particles[i];
            p.LifeTime += dt;
            if (p.LifeTime > MaxParticleAge)
            {
                particles.RemoveAt(i);
                continue;
            }
            p.Velocity += g * dt;
            p.Position += p.Velocity * dt;
        }
    }

    void Update()
    {
        foreach (LPDrawParticleSystem drawer in FindObjectsOfType<LPDrawParticleSystem>())
            drawer.UpdateParticles(particles);
    }

    void OnDestroy()
    {
        LPAPIRaycast.ReleaseBuffer();
    }
}
