// Stand-in for the Unity engine: finds and calls the life-cycle methods of scripts by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifeCycle
    {
        #region Members

        private const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, MethodSet> s_Methods = new Dictionary<Type, MethodSet>();

        private readonly Component m_Target;
        private readonly MethodSet m_Set;
        private Action m_Update;
        private Action m_LateUpdate;
        private Action m_FixedUpdate;

        #endregion

        /// <summary>
        /// Only these eleven messages are looked up and sent here; Unity also sends many others,
        /// such as the collision and mouse messages, which scripts never receive in this stub.
        /// </summary>
        private sealed class MethodSet
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo FixedUpdate;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
            public MethodInfo OnTriggerEnter2D;
            public MethodInfo OnTriggerStay2D;
            public MethodInfo OnTriggerExit2D;
        }

        #region Constructors

        private LifeCycle(Component target)
        {
            m_Target = target;
            m_Set = GetSet(target.GetType());
        }

        #endregion

        #region Properties

        public bool HasUpdate { get { return m_Set.Update != null; } }
        public bool HasLateUpdate { get { return m_Set.LateUpdate != null; } }
        public bool HasFixedUpdate { get { return m_Set.FixedUpdate != null; } }
        public bool HasTriggers { get { return m_Set.OnTriggerEnter2D != null || m_Set.OnTriggerStay2D != null || m_Set.OnTriggerExit2D != null; } }

        #endregion

        #region Public Methods

        public static LifeCycle Of(Component component)
        {
            if (component.m_LifeCycle == null)
            {
                component.m_LifeCycle = new LifeCycle(component);
            }
            return component.m_LifeCycle;
        }

        public void Awake() { Call(m_Set.Awake, null); }
        public void OnEnable() { Call(m_Set.OnEnable, null); }
        public void OnDisable() { Call(m_Set.OnDisable, null); }
        public void OnDestroy() { Call(m_Set.OnDestroy, null); }

        // Start may be a coroutine.
        public void Start()
        {
            if (m_Set.Start == null)
            {
                return;
            }
            object result = Call(m_Set.Start, null);
            if (result is IEnumerator routine && m_Target is MonoBehaviour behaviour && behaviour.IsLiveObject)
            {
                behaviour.StartCoroutine(routine);
            }
        }

        public void Update() { Run(ref m_Update, m_Set.Update); }
        public void LateUpdate() { Run(ref m_LateUpdate, m_Set.LateUpdate); }
        public void FixedUpdate() { Run(ref m_FixedUpdate, m_Set.FixedUpdate); }

        public void OnTriggerEnter2D(Collider2D other) { Call(m_Set.OnTriggerEnter2D, new object[] { other }); }
        public void OnTriggerStay2D(Collider2D other) { Call(m_Set.OnTriggerStay2D, new object[] { other }); }
        public void OnTriggerExit2D(Collider2D other) { Call(m_Set.OnTriggerExit2D, new object[] { other }); }

        // A method of the type or its bases, private ones included; the most derived wins.
        public static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(k_Flags))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        public static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Calls a method by name on any object (scriptable objects), logging what it throws.
        public static void CallByName(object target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name, 0);
            if (method != null)
            {
                InvokeLogged(method, target, null);
            }
        }

        // What a script throws is logged and the frame goes on, as in the engine.
        public static object InvokeLogged(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
                return null;
            }
        }

        public static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                List<Type> types = new List<Type>();
                foreach (Type type in e.Types)
                {
                    if (type != null)
                    {
                        types.Add(type);
                    }
                }
                return types;
            }
        }

        #endregion

        #region Private Methods

        private static MethodSet GetSet(Type type)
        {
            MethodSet set;
            if (!s_Methods.TryGetValue(type, out set))
            {
                set = new MethodSet
                {
                    Awake = FindMethod(type, "Awake", 0),
                    OnEnable = FindMethod(type, "OnEnable", 0),
                    Start = FindMethod(type, "Start", 0),
                    Update = FindMethod(type, "Update", 0),
                    LateUpdate = FindMethod(type, "LateUpdate", 0),
                    FixedUpdate = FindMethod(type, "FixedUpdate", 0),
                    OnDisable = FindMethod(type, "OnDisable", 0),
                    OnDestroy = FindMethod(type, "OnDestroy", 0),
                    OnTriggerEnter2D = FindMethod(type, "OnTriggerEnter2D", 1),
                    OnTriggerStay2D = FindMethod(type, "OnTriggerStay2D", 1),
                    OnTriggerExit2D = FindMethod(type, "OnTriggerExit2D", 1),
                };
                s_Methods[type] = set;
            }
            return set;
        }

        private void Run(ref Action cached, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            if (cached == null)
            {
                if (method.ReturnType != typeof(void))
                {
                    Call(method, null);
                    return;
                }
                cached = (Action)method.CreateDelegate(typeof(Action), m_Target);
            }
            try
            {
                cached();
            }
            catch (Exception e)
            {
                Debug.LogException(e, m_Target);
            }
        }

        private object Call(MethodInfo method, object[] args) { return method == null ? null : InvokeLogged(method, m_Target, args); }

        #endregion
    }
}
