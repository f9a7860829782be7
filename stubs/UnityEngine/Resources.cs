// Stand-in for the Unity engine: UnityEngine.Resources and TextAsset (stand-in-only Register/RegisterPrefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                // Drop a UTF-8 byte order mark, as the engine does.
                string value = Encoding.UTF8.GetString(m_Bytes);
                return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        #region Members

        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        #endregion

        #region Public Methods (stand-in only)

        // Registers any asset (audio clip, material, scriptable object ...) under a Resources path.
        public static void Register(string path, Object asset) { s_Assets[Normalize(path)] = asset; }

        // Registers a prefab: the tree leaves the scene, gets no life-cycle calls and is cloned by Instantiate.
        public static void RegisterPrefab(string path, GameObject root)
        {
            EngineLoop.MakeAsset(root);
            root.m_ActiveSelf = true;
            s_Assets[Normalize(path)] = root;
        }

        #endregion

        #region Public Methods

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (s_Assets.TryGetValue(Normalize(path), out asset) && asset)
            {
                return Match(asset, systemTypeInstance);
            }
            // Only text assets fall back to disk here, read from a Resources folder beside the
            // program under a fixed list of extensions; Unity finds assets of any type in the
            // project's Resources folders.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is done at once in this stub; Unity unloads unreferenced assets
            // over later frames.
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        #endregion

        #region Internal Methods

        internal static void ResetState() { s_Assets.Clear(); }

        #endregion

        #region Private Methods

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        private static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        // A prefab loaded as a component type gives that component of its root.
        private static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string basePath = Path.Combine(Root, Normalize(path));
            foreach (string extension in s_TextExtensions)
            {
                string file = basePath + extension;
                if (File.Exists(file))
                {
                    return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                }
            }
            return null;
        }

        #endregion
    }
}
