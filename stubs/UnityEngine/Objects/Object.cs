// Stand-in for the Unity engine: UnityEngine.Object (base of every engine object).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        #region Members

        private static int s_NextInstanceId;

        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] private int m_InstanceId;
        [NonSerialized] private string m_Name = "";

        #endregion

        #region Properties

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetObjectName() { return m_Name; }
        internal virtual void SetObjectName(string value) { m_Name = value; }

        // Destroyed objects compare equal to null, as in the engine.
        internal bool IsLiveObject { get { return !m_Destroyed; } }

        #endregion

        #region Public Methods

        public int GetInstanceID()
        {
            if (m_InstanceId == 0)
            {
                m_InstanceId = ++s_NextInstanceId;
            }
            return m_InstanceId;
        }

        public override int GetHashCode() { return GetInstanceID(); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, other as Object);
        }

        public override string ToString() { return string.Format("{0} ({1})", name, GetType().FullName); }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        public static Object Instantiate(Object original) { return ObjectCloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return ObjectCloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return ObjectCloner.Instantiate(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return ObjectCloner.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        // The engine destroys at the end of the current frame (or after t seconds).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, unlike Unity, which refuses to destroy
        /// an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component component)
            {
                go = component.gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object found in FindAll(type))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in FindAll(typeof(T)))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(FindAll(type)).ToArray(); }

        #endregion

        #region Private Methods

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null) || lhs.m_Destroyed;
            bool rhsNull = ReferenceEquals(rhs, null) || rhs.m_Destroyed;
            if (lhsNull || rhsNull)
            {
                if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                {
                    return lhsNull && rhsNull;
                }
                return ReferenceEquals(lhs, rhs);
            }
            return ReferenceEquals(lhs, rhs);
        }

        // Active objects of scenes only, as the engine's FindObjectsOfType.
        private static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                // When type is GameObject or one of its bases, such as Object, only the game
                // object is yielded and its components are skipped. In Unity,
                // FindObjectsOfType(typeof(Object)) also returns components.
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    yield return go;
                    continue;
                }
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (component.IsLiveObject && type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }

        #endregion
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
