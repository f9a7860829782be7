// Stand-in for the Unity engine: UnityEngine.PlayerPrefs (in memory; stand-in-only UseFile keeps them in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        #region Members

        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        private static string s_File;

        #endregion

        #region Public Methods (stand-in only)

        // Loads the values kept in the file and writes them back on Save, as the device does.
        public static void UseFile(string path)
        {
            s_File = path;
            s_Values.Clear();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(parts[1]);
                string value = Uri.UnescapeDataString(parts[2]);
                switch (parts[0])
                {
                    case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: s_Values[key] = value; break;
                }
            }
        }

        #endregion

        #region Public Methods

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        /// <summary>
        /// Without UseFile this writes nothing, so values live only in memory for the life of the
        /// process. The engine keeps them on disk and also writes them on quit without a call to
        /// Save.
        /// </summary>
        public static void Save()
        {
            if (s_File == null)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(s_File));
            Directory.CreateDirectory(directory);
            File.WriteAllText(s_File, text.ToString());
        }

        #endregion

        #region Internal Methods

        internal static void ResetState()
        {
            s_Values.Clear();
            s_File = null;
        }

        #endregion
    }
}
