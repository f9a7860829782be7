// Stand-in for the Unity engine: UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        #region Members

        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        // Prefab assets (Resources.RegisterPrefab) live outside the scenes and get no life-cycle calls.
        [NonSerialized] internal bool m_IsAsset;
        // Scene of a root object; children belong to their root's scene.
        [NonSerialized] internal SceneData m_Scene;
        [NonSerialized] private string m_Name;
        [NonSerialized] private string m_Tag = "Untagged";
        [NonSerialized] private int m_Layer;

        #endregion

        #region Constructors

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, false, components)
        {
        }

        internal GameObject(string name, bool asset, params Type[] components)
        {
            m_Name = name;
            m_IsAsset = asset;
            Type transformType = typeof(Transform);
            foreach (Type type in components)
            {
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    transformType = type;
                }
            }
            m_Transform = (Transform)Component.Create(transformType, this);
            m_Components.Add(m_Transform);
            if (!asset)
            {
                m_Scene = SceneManager.TargetScene;
                EngineLoop.RegisterGameObject(this);
            }
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        #endregion

        #region Properties

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag, unlike Unity, which throws a UnityException for a
            // tag not defined in the project.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored, unlike Unity, which rejects a layer outside 0 to 31 with an
            // error.
            set { m_Layer = value; }
        }

        public Scene scene { get { return new Scene(RootScene); } }

        internal SceneData RootScene { get { return m_Transform.root.m_GameObject.m_Scene; } }

        internal override string GetObjectName() { return m_Name; }
        internal override void SetObjectName(string value) { m_Name = value; }

        #endregion

        #region Public Methods

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive)
            {
                EngineLoop.OnHierarchyActiveChanged(this, nowActive);
            }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// No DisallowMultipleComponent check is made here, so a second instance of such a type is
        /// added, unlike Unity, which refuses it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogWarning("Adding a Transform is not allowed.");
                return null;
            }
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is read, so a second or third
                // required type is not added, unlike Unity, which adds every type the attribute
                // names.
                Type required = ((RequireComponent)attribute).m_Type0;
                if (required != null && GetComponent(required) == null && !typeof(Transform).IsAssignableFrom(required) && !required.IsAbstract)
                {
                    AddComponent(required);
                }
            }
            Component component = Component.Create(componentType, this);
            m_Components.Add(component);
            EngineLoop.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (component.IsLiveObject && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in m_Components)
            {
                if (component.IsLiveObject && component.GetType().Name == type)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component component in m_Components)
            {
                if (component.IsLiveObject && component is T match)
                {
                    results.Add(match);
                }
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (component.IsLiveObject && type.IsInstanceOfType(component))
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                Component found = go.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                foreach (Component component in go.m_Components)
                {
                    if (component.IsLiveObject && component is T match)
                    {
                        results.Add(match);
                    }
                }
            }
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            foreach (GameObject go in SelfAndDescendants(includeInactive))
            {
                result.AddRange(go.GetComponents(type));
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                Component found = t.m_GameObject.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Active objects only; a path "a/b" is looked up from a root object.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 1; i >= 0; i--)
                {
                    if (t == null || t.m_GameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                    t = t.m_Parent;
                }
                if (match && (!rooted || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        #endregion

        #region Internal Methods

        // Depth first, self first; inactive branches skipped unless asked for.
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.IsLiveObject || (!includeInactive && !t.m_GameObject.m_ActiveSelf))
                {
                    continue;
                }
                yield return t.m_GameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_Children[i]);
                }
            }
        }

        #endregion
    }
}
