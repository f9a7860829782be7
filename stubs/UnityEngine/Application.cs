// Stand-in for the Unity engine: Application, Screen, SystemInfo and SystemLanguage (a player on an Android phone).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        French = 14
    }

    public static class Application
    {
        #region Properties

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        // Settable for tests, as the device's language would be.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        #endregion

        #region Internal Methods

        internal static void ResetState()
        {
            systemLanguage = SystemLanguage.English;
        }

        #endregion
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class SystemInfo
    {
        // Settable for tests: the device's memory in megabytes.
        public static int systemMemorySize { get; set; } = 2048;

        internal static void ResetState()
        {
            systemMemorySize = 2048;
            Graphics.activeTier = Rendering.GraphicsTier.Tier3;
        }
    }
}
