// Stand-in for the Unity engine: Application, Screen, SystemInfo and the platform enums (an Android phone).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Application
    {
        #region Members

        private static string s_PersistentDataPath;

        #endregion

        #region Properties

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        // Settable for tests, as the device's language would be.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get { return "com.game.runner"; } }
        public static string productName { get { return "Game"; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        // The last url handed to the system browser (nothing opens).
        public static string LastOpenedUrl { get; private set; }
        public static bool HasQuit { get; private set; }

        #endregion

        #region Public Methods

        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            HasQuit = true;
            Debug.Log("Application.Quit");
        }

        #endregion

        #region Internal Methods

        internal static void ResetState()
        {
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            LastOpenedUrl = null;
            HasQuit = false;
        }

        #endregion
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; set; } = 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            width = 1920;
            height = 1080;
            dpi = 320f;
            orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public static class SystemInfo
    {
        // Settable for tests: the device's memory in megabytes.
        public static int systemMemorySize { get; set; } = 2048;
        public static int graphicsMemorySize { get; set; } = 512;
        public static string deviceModel { get; set; } = "Android Phone";
        public static string deviceName { get; set; } = "Android";
        public static string deviceUniqueIdentifier { get; set; } = "00000000-0000-0000-0000-000000000000";
        public static string operatingSystem { get; set; } = "Android OS";
        public static int processorCount { get; set; } = 4;

        internal static void ResetState()
        {
            systemMemorySize = 2048;
            graphicsMemorySize = 512;
            Graphics.activeTier = Rendering.GraphicsTier.Tier3;
        }
    }
}
