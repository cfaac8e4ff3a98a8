// Stand-in for Unity's ParticleSystem (engine stand-in, no particles drawn: records emission, start values and play state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        MinMaxCurve m_Rate = 10f;
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_StartSpeed = 5f;
        MinMaxCurve m_StartLifetime = 5f;
        float m_StartRotation;
        [NonSerialized] List<float> m_Deaths = new List<float>();

        [field: NonSerialized] public bool isPlaying { get; private set; }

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

        public int particleCount
        {
            get
            {
                m_Deaths.RemoveAll(t => t <= Time.time);
                return m_Deaths.Count;
            }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                m_Deaths.Add(Time.time + m_StartLifetime.constant);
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

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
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
