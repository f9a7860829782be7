// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (coroutines and Invoke run on the EngineLoop frames).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        #region Public Methods

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = LifeCycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
                return null;
            }
            IEnumerator routine = (IEnumerator)LifeCycle.Invoke(method, this, value == null ? null : new[] { value });
            return StartCoroutineInternal(routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                EngineLoop.StopCoroutine(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, co => co.m_Routine == routine); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, co => co.m_MethodName == methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, co => true); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }

        #endregion

        #region Private Methods

        private Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (!m_GameObject.activeInHierarchy || m_GameObject.m_IsAsset)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        #endregion
    }
}
