using System.Collections;
using TelraTia.Extensions;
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
            StoppableCoroutine invocation = new StoppableCoroutine(DelayedCall(function, delay));
            GetRunner().StartCoroutine(invocation);
            return invocation;
        }

        public static void CancelInvocation(IEnumerator invocation)
        {
            StoppableCoroutine delayed = invocation as StoppableCoroutine;
            if (delayed != null)
            {
                delayed.Stop();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Waits the delay, then calls the function; a stopped invocation never gets here. A call on
        /// a component destroyed meanwhile (its scene gone) is dropped, as its own coroutines would be.
        /// </summary>
        private static IEnumerator DelayedCall(DelayedFunction function, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (function != null && !(function.Target is Object && (Object)function.Target == null))
            {
                function();
            }
        }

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

        #endregion
    }
}
