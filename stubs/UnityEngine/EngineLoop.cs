// Stand-in for the Unity engine: the frame loop the engine owns (stand-in-only API: Frame, Run, Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        #region Members

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        // Each wait remembers the phase it was set in, so it resumes in a later phase only.
        private static long s_Tick;
        // While a clone or a scene is being put together no life-cycle call runs; they follow at the end.
        private static int s_Deferring;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
        }

        #endregion

        #region Public Methods (stand-in only)

        // Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, 2D triggers, LateUpdate, end of frame, destroy.
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            SceneManager.ProcessPending();

            CallStarts();
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is, whereas Unity
            // runs it zero or more times per frame, once for each fixed step the elapsed time
            // holds.
            ForEachLive(c => c.m_LifeCycle.HasFixedUpdate, c => c.m_LifeCycle.FixedUpdate());
            CallStarts();
            ForEachLive(c => c.m_LifeCycle.HasUpdate, c => c.m_LifeCycle.Update());
            RunInvokes();
            ResumeCoroutines(IsDueAfterUpdate);
            // 2D physics and its trigger callbacks run here after Update, Invoke and the
            // coroutines, whereas Unity, with default settings, runs them in the fixed step right
            // after FixedUpdate and before Update.
            Physics2D.Simulate();
            ForEachLive(c => c.m_LifeCycle.HasLateUpdate, c => c.m_LifeCycle.LateUpdate());
            ResumeCoroutines(co => co.m_Wait is WaitForEndOfFrame);
            // Pending destroys are carried out here after WaitForEndOfFrame coroutines have
            // resumed. Unity carries out delayed destruction after the Update loop and before
            // rendering, so in Unity it happens before those coroutines resume.
            ProcessDestroys();
        }

        public static void Run(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame(deltaTime);
            }
        }

        // Destroys every object and clears the stand-in's registrations and state, for tests.
        public static void Reset()
        {
            // OnDestroy may create objects again: a few rounds, then whatever is left is simply gone.
            for (int round = 0; round < 3 && s_GameObjects.Count > 0; round++)
            {
                foreach (GameObject go in s_GameObjects.ToArray())
                {
                    if (go.IsLiveObject && go.m_Transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in s_GameObjects)
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_Deferring = 0;
            Physics2D.ResetState();
            Resources.ResetState();
            SceneManager.ResetState();
            Input.ResetState();
            Time.ResetState();
            PlayerPrefs.ResetState();
            Application.ResetState();
            SystemInfo.ResetState();
            Random.InitState(0);
        }

        #endregion

        #region Internal Methods

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.IsLiveObject && !go.m_IsAsset)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (Component component in s_Components.ToArray())
            {
                if (component.IsLiveObject && !component.m_GameObject.m_IsAsset)
                {
                    yield return component;
                }
            }
        }

        internal static void RegisterGameObject(GameObject go) { s_GameObjects.Add(go); }

        // Prefab assets leave the scene: no life cycle, not found by Find.
        internal static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(true))
            {
                go.m_IsAsset = true;
                s_GameObjects.Remove(go);
                foreach (Component component in go.m_Components)
                {
                    s_Components.Remove(component);
                }
            }
        }

        internal static void OnComponentAdded(Component component)
        {
            GameObject go = component.m_GameObject;
            if (go.m_IsAsset)
            {
                return;
            }
            s_Components.Add(component);
            if (go.activeInHierarchy && s_Deferring == 0)
            {
                Activate(component);
            }
        }

        // Awake once, then OnEnable if enabled: on creation under an active object or on activation.
        internal static void Activate(Component component)
        {
            LifeCycle life = LifeCycle.Of(component);
            if (!component.m_Awoken)
            {
                component.m_Awoken = true;
                life.Awake();
            }
            if (component.IsLiveObject && component.IsEnabledForLifeCycle && !component.m_EnableCalled && component.m_GameObject.activeInHierarchy)
            {
                component.m_EnableCalled = true;
                life.OnEnable();
            }
        }

        internal static void Deactivate(Component component)
        {
            if (component.m_EnableCalled)
            {
                component.m_EnableCalled = false;
                LifeCycle.Of(component).OnDisable();
            }
        }

        internal static void BeginDeferring() { s_Deferring++; }

        // Awake and OnEnable of everything built meanwhile, in creation order, as after the engine loads.
        internal static void EndDeferring()
        {
            if (--s_Deferring > 0)
            {
                return;
            }
            foreach (Component component in s_Components.ToArray())
            {
                if (component.IsLiveObject && component.m_GameObject.activeInHierarchy && !component.m_GameObject.m_IsAsset)
                {
                    Activate(component);
                }
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject root, bool active)
        {
            if (root.m_IsAsset || (active && s_Deferring > 0))
            {
                return;
            }
            foreach (GameObject go in SubtreeFollowingActive(root))
            {
                if (active)
                {
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        if (component.IsLiveObject && go.activeInHierarchy)
                        {
                            Activate(component);
                        }
                    }
                }
                else
                {
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        if (component.IsLiveObject)
                        {
                            Deactivate(component);
                            if (component is MonoBehaviour behaviour)
                            {
                                StopCoroutines(behaviour, co => true);
                            }
                        }
                    }
                }
            }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour behaviour)
        {
            if (behaviour.m_GameObject.m_IsAsset || !behaviour.m_GameObject.activeInHierarchy || s_Deferring > 0)
            {
                return;
            }
            if (behaviour.enabled)
            {
                Activate(behaviour);
            }
            else
            {
                Deactivate(behaviour);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component component)
            {
                if (component is Transform transform)
                {
                    DestroyGameObject(transform.m_GameObject);
                    return;
                }
                DestroyComponent(component);
                component.m_GameObject.m_Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine) { Finish(coroutine); }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Owner == (object)owner && !coroutine.m_Done && match(coroutine))
                {
                    Finish(coroutine);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, MethodName = methodName, Time = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner) { s_Invokes.RemoveAll(e => e.Owner == (object)owner); }

        #endregion

        #region Private Methods

        private static IEnumerable<GameObject> SubtreeFollowingActive(GameObject root)
        {
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.IsLiveObject || (t != root.m_Transform && !t.m_GameObject.m_ActiveSelf))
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

        private static bool IsRunnable(Component component)
        {
            return component.IsLiveObject && !component.m_GameObject.m_IsAsset && component.IsEnabledForLifeCycle && component.m_GameObject.activeInHierarchy;
        }

        private static void CallStarts()
        {
            foreach (Component component in s_Components.ToArray())
            {
                if (!component.m_Started && component.m_Awoken && component.m_EnableCalled && IsRunnable(component))
                {
                    component.m_Started = true;
                    LifeCycle.Of(component).Start();
                }
            }
        }

        private static void ForEachLive(Predicate<Component> has, Action<Component> call)
        {
            foreach (Component component in s_Components.ToArray())
            {
                if (component.m_Started && IsRunnable(component) && has(component))
                {
                    call(component);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(entry) || entry.Time > Time.time)
                {
                    continue;
                }
                s_Invokes.Remove(entry);
                if (!entry.Owner.IsLiveObject)
                {
                    continue;
                }
                MethodInfo method = LifeCycle.FindMethod(entry.Owner.GetType(), entry.MethodName, 0);
                if (method == null)
                {
                    Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.", entry.Owner.GetType().Name, entry.MethodName));
                    continue;
                }
                LifeCycle.InvokeLogged(method, entry.Owner, null);
            }
        }

        private static bool IsDueAfterUpdate(Coroutine co)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame || wait is Coroutine)
            {
                return false;
            }
            if (co.m_WaitFrame >= Time.frameCount)
            {
                return false;
            }
            if (wait is WaitForSeconds seconds)
            {
                return Time.time >= co.m_WaitStart + seconds.m_Seconds;
            }
            if (wait is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return true;
        }

        private static void ResumeCoroutines(Predicate<Coroutine> due)
        {
            long phase = ++s_Tick;
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_WaitTick >= phase)
                {
                    continue;
                }
                if (!coroutine.m_Owner.IsLiveObject)
                {
                    Finish(coroutine);
                    continue;
                }
                if (due(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        // Runs a coroutine to its next yield; nested routines run at once, as in the engine.
        private static void Step(Coroutine coroutine)
        {
            coroutine.m_Wait = null;
            while (!coroutine.m_Done)
            {
                if (coroutine.m_Stack.Count == 0)
                {
                    Finish(coroutine);
                    return;
                }
                IEnumerator top = coroutine.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, coroutine.m_Owner);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.m_Stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    other.m_Waiters.Add(coroutine);
                }
                coroutine.m_Wait = current;
                coroutine.m_WaitFrame = Time.frameCount;
                coroutine.m_WaitStart = Time.time;
                coroutine.m_WaitTick = s_Tick;
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            if (coroutine.m_Done)
            {
                return;
            }
            coroutine.m_Done = true;
            coroutine.m_Stack.Clear();
            s_Coroutines.Remove(coroutine);
            foreach (Coroutine waiter in coroutine.m_Waiters.ToArray())
            {
                if (!waiter.m_Done && waiter.m_Wait == coroutine && waiter.m_Owner.IsLiveObject)
                {
                    Step(waiter);
                }
            }
            coroutine.m_Waiters.Clear();
        }

        private static void ProcessDestroys()
        {
            if (s_PendingDestroys.Count == 0)
            {
                return;
            }
            List<KeyValuePair<Object, float>> due = s_PendingDestroys.FindAll(p => p.Value <= Time.time);
            s_PendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> pending in due)
            {
                DestroyNow(pending.Key);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            bool live = !go.m_IsAsset;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyGameObject(child.m_GameObject);
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                if (!(component is Transform))
                {
                    DestroyComponent(component);
                }
            }
            Transform transform = go.m_Transform;
            if (transform.m_Parent != null)
            {
                transform.m_Parent.m_Children.Remove(transform);
                transform.m_Parent = null;
            }
            transform.m_Destroyed = true;
            go.m_Destroyed = true;
            if (live)
            {
                s_GameObjects.Remove(go);
                s_Components.Remove(transform);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.m_Destroyed)
            {
                return;
            }
            if (!component.m_GameObject.m_IsAsset)
            {
                Deactivate(component);
                if (component.m_Awoken)
                {
                    LifeCycle.Of(component).OnDestroy();
                }
            }
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour, co => true);
                CancelInvokes(behaviour);
            }
            component.m_Destroyed = true;
            s_Components.Remove(component);
        }

        #endregion
    }
}
