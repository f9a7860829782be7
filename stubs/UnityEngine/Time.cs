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
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedTime { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        private static float s_LevelLoadTime;

        #endregion

        #region Internal Methods

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            deltaTime = unscaled * s_TimeScale;
            time += deltaTime;
        }

        internal static void OnLevelLoaded() { s_LevelLoadTime = time; }

        internal static void ResetState()
        {
            s_TimeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            s_LevelLoadTime = 0f;
        }

        #endregion
    }
}
