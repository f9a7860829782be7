// Stand-in for the Unity engine: UnityEngine.AudioClip (a length in samples at a frequency; no sound data).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        #region Members

        [SerializeField]
        private int m_Samples;

        [SerializeField]
        private int m_Frequency = 44100;

        #endregion

        #region Properties

        /// <summary>Seconds: samples over frequency.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples { get { return m_Samples; } }

        public int frequency { get { return m_Frequency; } }

        #endregion

        #region Public Methods

        /// <summary>A clip of lengthSamples silent samples (what a placeholder for a missing sound asset uses).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }

        #endregion
    }
}
