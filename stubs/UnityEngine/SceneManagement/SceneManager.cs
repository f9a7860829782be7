// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are built by registered builders, stand-in-only RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        private static int s_NextHandle;

        public SceneData(string name)
        {
            Name = name;
            Handle = ++s_NextHandle;
        }

        public string Name { get; }
        public int Handle { get; }
        public bool IsLoaded { get; set; }
    }

    public struct Scene
    {
        private readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name { get { return m_Data != null ? m_Data.Name : null; } }
        public bool isLoaded { get { return m_Data != null && m_Data.IsLoaded; } }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.transform.parent == null && go.m_Scene == m_Data)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        internal SceneData Data { get { return m_Data; } }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Data == rhs.m_Data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Data != rhs.m_Data; }
        public override bool Equals(object other) { return other is Scene s && s.m_Data == m_Data; }
        public override int GetHashCode() { return m_Data != null ? m_Data.Handle : 0; }
    }

    public static class SceneManager
    {
        #region Members

        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<string> s_BuildOrder = new List<string>();
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static readonly List<PendingOperation> s_Pending = new List<PendingOperation>();
        private static SceneData s_Active;
        private static SceneData s_Building;
        private static SceneData s_DontDestroyOnLoad;

        private sealed class PendingOperation
        {
            public string Name;
            public LoadSceneMode Mode;
            public bool Unload;
            public AsyncOperation Operation;
        }

        #endregion

        static SceneManager()
        {
            ResetState();
        }

        #region Properties

        // New objects go to the scene being built, else to the active scene.
        internal static SceneData TargetScene { get { return s_Building ?? s_Active; } }
        internal static SceneData DontDestroyOnLoadScene
        {
            get
            {
                if (s_DontDestroyOnLoad == null)
                {
                    s_DontDestroyOnLoad = new SceneData("DontDestroyOnLoad") { IsLoaded = true };
                }
                return s_DontDestroyOnLoad;
            }
        }

        #endregion

        #region Public Methods (stand-in only)

        // What the engine would load for a scene name: the builder creates the scene's root objects.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_Builders.ContainsKey(name))
            {
                s_BuildOrder.Add(name);
            }
            s_Builders[name] = build;
        }

        #endregion

        #region Public Methods

        public static Scene GetSceneByName(string name) { return new Scene(FindLoaded(name)); }

        // The engine loads on the next frame.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, false); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode, false); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(NameOf(sceneBuildIndex), mode, false); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Queue(sceneName, LoadSceneMode.Additive, true); }

        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Queue(scene.name, LoadSceneMode.Additive, true); }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Build indices here follow the order of the first RegisterScene call for each name, not
        /// Unity's build settings.
        /// </summary>
        internal static int BuildIndexOf(string name) { return name == null ? -1 : s_BuildOrder.IndexOf(name); }

        internal static void ResetState()
        {
            s_Builders.Clear();
            s_BuildOrder.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Building = null;
            s_DontDestroyOnLoad = null;
            // The scene the player starts in.
            s_Active = new SceneData("Main") { IsLoaded = true };
            s_Loaded.Add(s_Active);
        }

        /// <summary>
        /// Every load and unload queued since the last call runs here, in the order it was queued,
        /// and each one's AsyncOperation completes right after it; Unity spreads async loads over
        /// several frames and can hold activation back.
        /// </summary>
        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0)
            {
                return;
            }
            PendingOperation[] pending = s_Pending.ToArray();
            foreach (PendingOperation operation in pending)
            {
                s_Pending.Remove(operation);
                if (operation.Unload)
                {
                    Unload(operation.Name);
                }
                else
                {
                    Load(operation.Name, operation.Mode);
                }
                operation.Operation.Complete();
            }
        }

        #endregion

        #region Private Methods

        private static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < s_BuildOrder.Count ? s_BuildOrder[buildIndex] : null; }

        private static AsyncOperation Queue(string name, LoadSceneMode mode, bool unload)
        {
            if (name == null || (!unload && !s_Builders.ContainsKey(name)))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.", name));
                return null;
            }
            if (unload && FindLoaded(name) == null)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            s_Pending.Add(new PendingOperation { Name = name, Mode = mode, Unload = unload, Operation = operation });
            return operation;
        }

        private static SceneData FindLoaded(string name)
        {
            foreach (SceneData scene in s_Loaded)
            {
                if (scene.Name == name)
                {
                    return scene;
                }
            }
            return null;
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            SceneData scene = new SceneData(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray())
                {
                    DestroyScene(old);
                }
            }
            s_Loaded.Add(scene);
            SceneData previousBuilding = s_Building;
            s_Building = scene;
            EngineLoop.BeginDeferring();
            try
            {
                // Unity reads the scene from its file; here the registered builder runs, and an
                // exception it throws is logged, after which the scene still counts as loaded.
                s_Builders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = previousBuilding;
                EngineLoop.EndDeferring();
            }
            scene.IsLoaded = true;
            if (mode == LoadSceneMode.Single)
            {
                s_Active = scene;
            }
        }

        private static void Unload(string name)
        {
            SceneData scene = FindLoaded(name);
            if (scene == null)
            {
                return;
            }
            DestroyScene(scene);
            if (s_Active == scene)
            {
                // Unity refuses to unload the last loaded scene; this stub allows it and makes a
                // new, empty "Main" scene active, which is not added to the loaded list.
                s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : new SceneData("Main") { IsLoaded = true };
            }
        }

        private static void DestroyScene(SceneData scene)
        {
            foreach (GameObject root in new Scene(scene).GetRootGameObjects())
            {
                EngineLoop.DestroyNow(root);
            }
            scene.IsLoaded = false;
            s_Loaded.Remove(scene);
        }

        #endregion
    }
}
