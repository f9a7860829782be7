/*
 * Plays a named state on the first Animator found on this object or its children, looked up once
 * and kept, and, when a callback is given, runs it after waiting the length of the controller's
 * clip with that name. Play calls Stop first, so a pending callback from an earlier Play is
 * cancelled and never runs.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TelraTia.LandanoAnimations
{
    /// <summary>
    /// Plays an effect's animation state by name on the Animator of its object; onDone runs when
    /// the clip of that name has played once.
    /// </summary>
    public class LandanoAnimator : MonoBehaviour
    {
        #region Members

        protected Animator m_Animator;
        protected Coroutine m_DoneCoroutine;

        #endregion

        #region Public Methods

        public void Play(string animationName, Action onDone)
        {
            Stop();
            if (m_Animator == null)
            {
                m_Animator = GetComponentInChildren<Animator>();
            }
            m_Animator.Play(animationName);
            if (onDone != null)
            {
                m_DoneCoroutine = StartCoroutine(InvokeAfterClip(animationName, onDone));
            }
        }

        public void Stop()
        {
            if (m_DoneCoroutine != null)
            {
                StopCoroutine(m_DoneCoroutine);
                m_DoneCoroutine = null;
            }
            if (m_Animator != null)
            {
                m_Animator.StopPlayback();
            }
        }

        #endregion

        #region Protected Methods

        protected IEnumerator InvokeAfterClip(string animationName, Action onDone)
        {
            float length = 0f;
            // With no clip of that name the wait stays 0; with several, the last one's length is
            // used.
            foreach (AnimationClip clip in m_Animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name == animationName)
                {
                    length = clip.length;
                }
            }
            yield return new WaitForSeconds(length);
            // Cleared before onDone, so a Play made from the callback keeps its own new coroutine.
            m_DoneCoroutine = null;
            onDone();
        }

        #endregion
    }
}
