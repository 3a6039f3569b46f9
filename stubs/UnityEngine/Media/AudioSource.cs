// Stand-in for UnityEngine's AudioSource: no sound is made. It keeps the settings and the playback
// position on the audio clock (AudioSettings.dspTime, which runs with the unscaled game clock like real
// audio): isPlaying is true from Play until Stop or, for a clip that does not loop, until the clip's
// length (at the current pitch) has passed; one-shots count too.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private enum State { Stopped, Playing, Paused }

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;

        [NonSerialized] private State m_State;
        [NonSerialized] private double m_StartClock;   // audio clock time at which the position was m_StartPos
        [NonSerialized] private float m_StartPos;
        [NonSerialized] private float m_PausedPos;
        [NonSerialized] private double m_OneShotEnd;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                if (m_State == State.Playing && m_StartClock < Now)
                {
                    m_StartPos = Position();
                    m_StartClock = Now;
                }
                m_Pitch = value;
            }
        }

        public bool isPlaying { get { return ClipPlaying() || Now < m_OneShotEnd; } }

        public float time
        {
            get
            {
                if (m_Clip == null)
                    return 0f;
                if (m_State == State.Paused)
                    return m_PausedPos;
                if (m_State == State.Stopped)
                    return m_StartPos;
                float pos = Position();
                if (m_Loop)
                    return m_Clip.length > 0f ? pos % m_Clip.length : 0f;
                return pos < m_Clip.length ? pos : 0f;
            }
            set
            {
                float pos = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f;
                if (m_State == State.Paused)
                    m_PausedPos = pos;
                else
                {
                    m_StartPos = pos;
                    if (m_State == State.Playing && m_StartClock < Now)
                        m_StartClock = Now;
                }
            }
        }

        public void Play() { StartAt(Now); }

        public void PlayDelayed(float delay) { StartAt(Now + Mathf.Max(0f, delay)); }

        public void PlayScheduled(double time) { StartAt(time > Now ? time : Now); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
                return;
            double end = m_Pitch == 0f ? double.MaxValue : Now + clip.length / Mathf.Abs(m_Pitch);
            if (end > m_OneShotEnd)
                m_OneShotEnd = end;
        }

        public void Stop()
        {
            m_State = State.Stopped;
            m_StartPos = 0f;
            m_OneShotEnd = 0;
        }

        public void Pause()
        {
            if (m_State != State.Playing)
                return;
            m_PausedPos = time;
            m_State = State.Paused;
        }

        public void UnPause()
        {
            if (m_State != State.Paused)
                return;
            m_State = State.Playing;
            m_StartPos = m_PausedPos;
            m_StartClock = Now;
        }

        private static double Now { get { return AudioSettings.dspTime; } }

        private void StartAt(double clock)
        {
            // A disabled source does not play (Unity warns and ignores the call).
            if (!isActiveAndEnabled)
                return;
            m_StartPos = m_State == State.Stopped ? m_StartPos : 0f;
            m_StartClock = clock;
            m_State = State.Playing;
        }

        // Untrimmed position while playing: seconds of clip played since the start (0 before a delayed start).
        private float Position()
        {
            double elapsed = Now - m_StartClock;
            if (elapsed < 0)
                elapsed = 0;
            return m_StartPos + (float)(elapsed * Mathf.Abs(m_Pitch));
        }

        private bool ClipPlaying()
        {
            if (m_State != State.Playing || m_Clip == null)
                return false;
            if (m_Loop || m_Pitch == 0f)
                return true;
            return Position() < m_Clip.length;
        }
    }
}
