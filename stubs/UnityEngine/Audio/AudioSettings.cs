// Stand-in for the Unity engine: UnityEngine.AudioSettings. The audio clock runs
// with the engine loop's unscaled frame time, as the audio hardware runs in real time.
namespace UnityEngine
{
    public static class AudioSettings
    {
        /// <summary>Seconds of the audio clock.</summary>
        public static double dspTime
        {
            get { return Time.unscaledTime; }
        }

        public static int outputSampleRate
        {
            get { return 48000; }
        }
    }
}
