// Stand-in for the Unity engine: UnityEngine.Component and UnityEngine.Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        #region Members

        [NonSerialized] internal GameObject m_GameObject;
        // Life-cycle bookkeeping of the frame loop.
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnableCalled;
        [NonSerialized] internal LifeCycle m_LifeCycle;

        #endregion

        #region Properties

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            // Sets the tag on the owning game object, which in this stub stores any string. Unity
            // instead throws a UnityException when the tag is not defined in the project.
            set { m_GameObject.tag = value; }
        }

        internal override string GetObjectName() { return m_GameObject != null ? m_GameObject.name : ""; }

        internal override void SetObjectName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
        }

        // Transforms and non-behaviour components are always on.
        internal virtual bool IsEnabledForLifeCycle { get { return true; } }

        #endregion

        #region Public Methods

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { m_GameObject.GetComponentsInChildren(results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }

        #endregion

        #region Internal Methods

        // The engine creates components itself; field initialisers and constructors run as usual.
        internal static Component Create(Type type, GameObject owner)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = owner;
            return component;
        }

        #endregion
    }

    public class Behaviour : Component
    {
        #region Members

        [SerializeField] private bool m_Enabled = true;

        #endregion

        #region Properties

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.OnBehaviourEnabledChanged(this);
            }
        }

        internal override bool IsEnabledForLifeCycle { get { return m_Enabled; } }

        #endregion
    }
}
