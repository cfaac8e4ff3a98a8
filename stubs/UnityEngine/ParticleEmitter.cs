// Stand-in for Unity's legacy ParticleEmitter (engine stand-in, nothing drawn: keeps the particle list).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Particles here never move or lose energy, unlike Unity's legacy emitter, which ages them.
    /// </summary>
    public class ParticleEmitter : Component
    {
        [NonSerialized] Particle[] m_Particles = new Particle[0];

        public int particleCount
        {
            get { return m_Particles.Length; }
        }

        public Particle[] particles
        {
            get { return (Particle[])m_Particles.Clone(); }
            set { m_Particles = System.Array.FindAll(value, p => p.energy > 0f); }
        }

        public void Emit(int count)
        {
            Particle[] p = new Particle[m_Particles.Length + Mathf.Max(0, count)];
            m_Particles.CopyTo(p, 0);
            for (int i = m_Particles.Length; i < p.Length; i++)
                p[i] = new Particle { position = transform.position, color = Color.white, energy = 1f };
            m_Particles = p;
        }
    }
}
