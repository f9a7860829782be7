using System.Collections;
using UnityEngine;

namespace TelraTia.Extensions
{
    /// <summary>
    /// A coroutine that can be stopped from outside through the handle its start returns.
    /// </summary>
    public class StoppableCoroutine : IEnumerator
    {
        #region Members

        private readonly IEnumerator m_Routine;
        private bool m_IsStopped;

        #endregion

        #region Constructors

        public StoppableCoroutine(IEnumerator routine)
        {
            m_Routine = routine;
        }

        #endregion

        #region Properties

        public object Current
        {
            get { return m_Routine.Current; }
        }

        #endregion

        #region Public Methods

        public void Stop()
        {
            m_IsStopped = true;
        }

        public bool MoveNext()
        {
            return !m_IsStopped && m_Routine.MoveNext();
        }

        public void Reset()
        {
            m_Routine.Reset();
        }

        #endregion
    }

    public static class StoppableCoroutineExtensions
    {
        /// <summary>
        /// Wraps the routine so it can be stopped; with start false the caller starts it later.
        /// </summary>
        public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour owner, IEnumerator routine, bool start)
        {
            StoppableCoroutine coroutine = new StoppableCoroutine(routine);
            if (start)
            {
                owner.StartCoroutine(coroutine);
            }
            return coroutine;
        }
    }
}
