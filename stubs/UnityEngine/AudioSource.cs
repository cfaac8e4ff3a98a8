// Stand-in for Unity's AudioSource (engine stand-in, no sound: play state and timing from Time.time).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Start;
        [NonSerialized] float m_OneShotEnd = float.MinValue;

        static float Duration(AudioClip c, float pitch)
        {
            return Mathf.Abs(pitch) < 1e-6f ? float.MaxValue : c.length / Mathf.Abs(pitch);
        }

        public bool isPlaying
        {
            get
            {
                // Timing follows the scaled Time.time, so changing Time.timeScale stretches or
                // freezes it. Unity plays audio on its own clock, whatever the timeScale.
                if (Time.time < m_OneShotEnd)
                    return true;
                if (!m_Playing || clip == null)
                    return false;
                return loop || Time.time < m_Start + Duration(clip, pitch);
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = clip != null;
            m_Start = Time.time + delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
                return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + Duration(clip, pitch));
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.MinValue;
        }
    }
}
