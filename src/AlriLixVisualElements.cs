/*
 * Fades one AlriLix in and out by stepping its Alpha each frame, and switches the child Renderer
 * on to show and off once hidden. Show and Hide each take an instant path or a timed one; the
 * timed paths run TransitionIn or TransitionOut as coroutines. Show first stops any fade-out still
 * held in m_TransitionOut, so that coroutine cannot switch the renderer off after a new show.
 */
using System;
using System.Collections;
using UnityEngine;

public class AlriLixVisualElements : BaseDisasterVisualElement
{
    [SerializeField]
    protected AlriLix m_AlriLix;
    
    private Renderer m_Renderer;
    /// <summary>
    /// Held so a later Show can stop an unfinished fade-out; it is set back to null once stopped.
    /// </summary>
    private Coroutine m_TransitionOut;


    #region Monobehaviors
    protected void Awake()
    {
        // Looks for a child AlriLix only when none was assigned in the inspector.
        if(m_AlriLix == null)
        {
            m_AlriLix = GetComponentInChildren<AlriLix>();
        }

        m_Renderer = GetComponentInChildren<Renderer>();
    }
    #endregion


    #region Show/Hiding sequences
    public override void Show(bool showImmediate = false, float duration = 1.0f, Action OnShown = null)
    {
        if(m_TransitionOut != null)
        {
            StopCoroutine(m_TransitionOut);
            m_TransitionOut = null;
        }

        // Enabled before the null check, so the renderer is on even when the AlriLix is missing
        // and the method returns early.
        m_Renderer.enabled = true;
        base.Show(showImmediate, duration, OnShown);

        if(m_AlriLix == null)
        {
            Debug.LogError(name);
            return;
        }

        if(showImmediate)
        {
            m_AlriLix.Alpha = 1.0f;
            return;
        }

        StartCoroutine(TransitionIn(duration, OnShown));
    }

    public override void Hide(bool hideImmediate = false, float duration = 1.0f, Action OnHidden = null)
    {
        base.Hide(hideImmediate, duration, OnHidden);

        if (m_AlriLix == null)
        {
            Debug.LogError(name);
            return;
        }

        if (hideImmediate)
        {
            m_AlriLix.Alpha = 0.0f;
            m_Renderer.enabled = false;

            return;
        }

        m_TransitionOut = StartCoroutine(TransitionOut(duration, OnHidden));
    }

    protected override IEnumerator TransitionIn(float duration = 1.0f, Action OnTransitionFinished = null)
    {
        base.TransitionIn(duration, OnTransitionFinished);

        if(m_AlriLix == null)
        {
            Debug.LogError(name);
            yield break;
        }

        m_AlriLix.Alpha = 0.0f;
        float timeLeft = duration;

        // Transition the AlriLix alpha to visible over the duration
        while(timeLeft > 0)
        {
            // Each frame adds deltaTime/duration; with duration 2 and a 0.02 s frame that is 0.01,
            // so about 100 frames reach full alpha.
            m_AlriLix.Alpha += (1.0f / duration) * Time.deltaTime;
            timeLeft -= Time.deltaTime;

            yield return null;
        }

        // The summed steps can overshoot or fall short, so alpha is pinned to 1 here; a duration
        // of 0 or less skips the loop and lands here at once.
        m_AlriLix.Alpha = 1.0f;

        if(OnTransitionFinished != null)
        {
            OnTransitionFinished();
        }
    }

    protected override IEnumerator TransitionOut(float duration = 1.0f, Action OnTransitionFinished = null)
    {
        base.TransitionOut(duration, OnTransitionFinished);

        if (m_AlriLix == null)
        {
            Debug.LogError(name);
            yield break;
        }

        m_AlriLix.Alpha = 1.0f;
        float timeLeft = duration;

        // Transition the AlriLix alpha to invisible over the duration
        while (timeLeft > 0)
        {
            m_AlriLix.Alpha -= (1.0f / duration) * Time.deltaTime;
            timeLeft -= Time.deltaTime;

            yield return null;
        }

        m_AlriLix.Alpha = 0.0f;
        // The renderer goes off only after the fade completes, which is why Show stops this
        // coroutine first.
        m_Renderer.enabled = false;

        if (OnTransitionFinished != null)
        {
            OnTransitionFinished();
        }
    }

    #endregion
}
