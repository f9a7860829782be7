// Stand-in for the Unity engine: UnityEngine.Time (advanced by EngineLoop.Frame).
namespace UnityEngine
{
    public static class Time
    {
        #region Members

        private static float s_TimeScale = 1f;

        #endregion

        #region Properties

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        #endregion

        #region Internal Methods

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            // No cap is applied here, while Unity never lets deltaTime exceed
            // Time.maximumDeltaTime, so one long frame gives a larger step in this stub.
            deltaTime = unscaled * s_TimeScale;
            time += deltaTime;
        }

        internal static void ResetState()
        {
            s_TimeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }

        #endregion
    }
}
