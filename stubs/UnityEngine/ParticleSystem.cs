// Stand-in for Unity's ParticleSystem (engine stand-in, no particles drawn: records emission, start values and play state;
// plays on awake, as Unity's does by default; particles fly straight and report collisions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Emitted particles fly straight along the transform's forward axis at the constant start
    /// speed, with no gravity, no shape spread and no drawing, unlike Unity's default cone; start
    /// color and start rotation are only stored and never reach a particle.
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        MinMaxCurve m_Rate = 10f;
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_StartSpeed = 5f;
        MinMaxCurve m_StartLifetime = 5f;
        float m_StartRotation;
        float m_Due;
        bool m_Collides, m_SendCollisionMessages;
        [NonSerialized] List<Live> m_Live = new List<Live>();

        class Live
        {
            public Vector3 position, velocity;
            public float death;
        }

        [field: NonSerialized] public bool isPlaying { get; private set; } = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public Color startColor
        {
            get { return m_StartColor.color; }
            set { m_StartColor = value; }
        }

        public float emissionRate
        {
            get { return m_Rate.constant; }
            set { m_Rate = value; }
        }

        public float startRotation
        {
            get { return m_StartRotation; }
            set { m_StartRotation = value; }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                m_Live.Add(new Live { position = transform.position, velocity = transform.forward * m_StartSpeed.constant, death = Time.time + m_StartLifetime.constant });
        }

        public CollisionModule collision
        {
            get { return new CollisionModule(this); }
        }

        // A particle reaching a non-trigger collider stops and OnParticleCollision goes to both objects.
        internal static void InternalUpdate(float dt)
        {
            foreach (ParticleSystem ps in Physics.Live<ParticleSystem>())
            {
                if (!ps.isPlaying)
                    continue;
                // Only the constant of the rate is used, and fractions carry over, so 10 per
                // second at 0.25 s steps emits 2, 3, 2, 3.
                ps.m_Due += ps.m_Rate.constant * dt;
                ps.Emit((int)ps.m_Due);
                ps.m_Due -= (int)ps.m_Due;
                ps.m_Live.RemoveAll(p => p.death <= Time.time);
                foreach (Live p in ps.m_Live.ToArray())
                {
                    p.position += p.velocity * dt;
                    // A hit counts only when the particle's point lies inside a non-trigger
                    // collider's axis-aligned box.
                    Collider hit = ps.m_Collides && ps.m_SendCollisionMessages ? Array.Find(Physics.OverlapSphere(p.position, 0f), c => !c.isTrigger) : null;
                    if (hit == null)
                        continue;
                    // The colliding particle is removed here; in Unity, with default collision
                    // settings, it bounces and lives on.
                    ps.m_Live.Remove(p);
                    ps.gameObject.SendMessage("OnParticleCollision", hit.gameObject, SendMessageOptions.DontRequireReceiver);
                    hit.gameObject.SendMessage("OnParticleCollision", ps.gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { color = color };
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_Rate; }
                set { m_System.m_Rate = value; }
            }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem m_System;

            internal CollisionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_Collides; }
                set { m_System.m_Collides = value; }
            }

            public bool sendCollisionMessages
            {
                get { return m_System.m_SendCollisionMessages; }
                set { m_System.m_SendCollisionMessages = value; }
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_System.m_StartSpeed; }
                set { m_System.m_StartSpeed = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_System.m_StartLifetime; }
                set { m_System.m_StartLifetime = value; }
            }
        }
    }
}
