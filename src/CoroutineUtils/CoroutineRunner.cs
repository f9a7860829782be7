using System.Collections;
using UnityEngine;

namespace CoroutineUtils
{
    /// <summary>
    /// Calls a function after a delay from code that has no MonoBehaviour of its own; a hidden
    /// component that lives across scenes runs the waits. The returned routine cancels the call.
    /// </summary>
    public static class CoroutineRunner
    {
        public delegate void DelayedFunction();

        #region Members

        private static RunnerBehaviour s_Runner;

        #endregion

        #region Public Methods

        public static IEnumerator DelayedInvokation(DelayedFunction function, float delay)
        {
            DelayedInvocation invocation = new DelayedInvocation(function, delay);
            GetRunner().StartCoroutine(invocation);
            return invocation;
        }

        public static void CancelInvocation(IEnumerator invocation)
        {
            DelayedInvocation delayed = invocation as DelayedInvocation;
            if (delayed != null)
            {
                delayed.Cancel();
            }
        }

        #endregion

        #region Private Methods

        private static RunnerBehaviour GetRunner()
        {
            if (s_Runner == null)
            {
                GameObject runnerObject = new GameObject("CoroutineRunner");
                Object.DontDestroyOnLoad(runnerObject);
                s_Runner = runnerObject.AddComponent<RunnerBehaviour>();
            }
            return s_Runner;
        }

        #endregion

        #region Nested Types

        private class RunnerBehaviour : MonoBehaviour
        {
        }

        /// <summary>
        /// Waits the delay, then calls the function unless cancelled meanwhile.
        /// </summary>
        private class DelayedInvocation : IEnumerator
        {
            private readonly DelayedFunction m_Function;
            private readonly float m_Delay;
            private bool m_IsWaiting;
            private bool m_IsCancelled;
            private object m_Current;

            public DelayedInvocation(DelayedFunction function, float delay)
            {
                m_Function = function;
                m_Delay = delay;
            }

            public object Current
            {
                get { return m_Current; }
            }

            public void Cancel()
            {
                m_IsCancelled = true;
            }

            public bool MoveNext()
            {
                if (m_IsCancelled)
                {
                    return false;
                }

                if (!m_IsWaiting)
                {
                    m_IsWaiting = true;
                    m_Current = new WaitForSeconds(m_Delay);
                    return true;
                }

                m_Current = null;
                if (m_Function != null)
                {
                    m_Function();
                }
                return false;
            }

            public void Reset()
            {
            }
        }

        #endregion
    }
}
