// Stand-in for part of the Unity engine: AudioClip and AudioSource, state only (nothing is
// heard). A source's time runs in real time, scaled by its pitch, until its clip ends.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        // Seconds; settable so that the host can give a clip its length.
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private float m_Pitch = 1f;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_Mute;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        // False while paused.
        public bool isPlaying { get { return m_Playing; } }

        // Seconds played into the clip.
        public float time { get { return m_Time; } }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // Silences without stopping: isPlaying and time go on.
        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        // Restarts from the beginning, or resumes where Pause left off. A disabled source or one
        // on an inactive object does not play. A source with no clip plays (silently) until Stop.
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            if (!m_Paused)
                m_Time = 0f;
            m_Paused = false;
            m_Playing = true;
        }

        public void Pause()
        {
            if (!m_Playing)
                return;
            m_Playing = false;
            m_Paused = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        // Called by the frame loop with the unscaled frame length.
        internal static void FrameStep(float deltaTime)
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.m_Playing)
                    source.Advance(deltaTime);
            }
        }

        private void Advance(float deltaTime)
        {
            if ((object)m_Clip == null)
                return;
            float length = m_Clip.length;
            m_Time += deltaTime * Math.Max(0f, m_Pitch);
            if (m_Time < length)
                return;
            if (m_Loop && length > 0f)
            {
                m_Time %= length;
            }
            else
            {
                m_Playing = false;
                m_Time = 0f;
            }
        }
    }
}
