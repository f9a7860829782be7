// Stand-in for the Unity engine: UnityEngine.AudioSource. It sounds nothing but keeps its settings and plays in
// time: a playing clip stops being played when its length has gone by on the audio clock (AudioSettings.dspTime),
// unless it loops; scheduled starts and ends follow the same clock.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        #region Members

        [SerializeField]
        private AudioClip m_Clip;

        [SerializeField]
        private float m_Volume = 1f;

        [SerializeField]
        private float m_Pitch = 1f;

        [SerializeField]
        private bool m_Loop;

        [SerializeField]
        private bool m_PlayOnAwake = true;

        // Playback on the audio clock: the clip position is (dspTime - start) * pitch while playing.
        [System.NonSerialized]
        private bool m_Playing;

        [System.NonSerialized]
        private bool m_Paused;

        [System.NonSerialized]
        private double m_Start;

        [System.NonSerialized]
        private double m_End = -1.0;

        [System.NonSerialized]
        private float m_PausedPosition;

        [System.NonSerialized]
        private double m_PausedAt;

        [System.NonSerialized]
        private float m_StoppedPosition;

        #endregion

        #region Properties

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

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        /// <summary>True from Play until the clip has played out (never for a looping clip) or Stop/Pause.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null)
                {
                    return false;
                }

                double now = AudioSettings.dspTime;
                if (m_End >= 0.0 && now >= m_End)
                {
                    return false;
                }

                return m_Loop || now < m_Start || Position(now) < m_Clip.length;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (m_Paused)
                {
                    return m_PausedPosition;
                }

                if (!isPlaying || m_Clip == null)
                {
                    return m_StoppedPosition;
                }

                float position = Position(AudioSettings.dspTime);
                return m_Loop && m_Clip.length > 0f ? position % m_Clip.length : position;
            }
            set
            {
                if (m_Paused)
                {
                    m_PausedPosition = value;
                }
                else if (m_Playing)
                {
                    m_Start = AudioSettings.dspTime - value / Speed();
                }
                else
                {
                    m_StoppedPosition = value;
                }
            }
        }

        #endregion

        #region Public Methods

        public void Play()
        {
            StartAt(AudioSettings.dspTime);
        }

        /// <summary>Starts the clip when the audio clock reaches time.</summary>
        public void PlayScheduled(double time)
        {
            StartAt(time);
        }

        public void SetScheduledEndTime(double time)
        {
            m_End = time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_End = -1.0;
            m_StoppedPosition = 0f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_PausedAt = AudioSettings.dspTime;
                m_PausedPosition = Position(m_PausedAt);
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                double now = AudioSettings.dspTime;
                m_Start = now - m_PausedPosition / Speed();
                // A scheduled end is a point of the playback, so it moves by the time spent paused.
                if (m_End >= 0.0)
                {
                    m_End += now - m_PausedAt;
                }
            }
        }

        #endregion

        #region Private Methods

        private void StartAt(double start)
        {
            m_Playing = true;
            m_Paused = false;
            m_End = -1.0;
            m_Start = start - m_StoppedPosition / Speed();
            m_StoppedPosition = 0f;
        }

        private float Speed()
        {
            return Mathf.Abs(m_Pitch) > 0.0001f ? Mathf.Abs(m_Pitch) : 0.0001f;
        }

        private float Position(double now)
        {
            return now <= m_Start ? 0f : (float)((now - m_Start) * Speed());
        }

        #endregion
    }
}
