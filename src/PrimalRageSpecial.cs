/*
 * Plays repeated waves of a "play" animation from a pool of animation controllers held at the
 * anchor plus an offset. StartSpecial plays one wave at once and starts a timer. Every
 * m_DelayBetweenWaves seconds, the timer picks a controller that is not playing, activates it and
 * plays it. Update ticks the timer and moves every active controller to the anchor each frame.
 * StopSpecial stops the timer, then stops, resets and deactivates all controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrimalRageSpecial : BaseSpecial
{
    private const string                PLAY_EFFECT_ANIMATION_NAME = "play";

    [SerializeField]
    private Vector3                     m_AnchorOffset = Vector3.zero;
    [SerializeField]
    private float                       m_AnimationSpeed = 1f;
    [SerializeField]
    private float                       m_DelayBetweenWaves = 0.25f;

    [SerializeField]
    private List<AnimationDataController> m_AnimationControllers = new List<AnimationDataController>();

    private Timer                       m_PlayAnimationTimer = new Timer(0f);
    /// <summary>
    /// Round-robin cursor into m_AnimationControllers; it keeps its value between starts.
    /// </summary>
    private int                         m_NextAnimationIndex = 0;

    private bool                        m_IsStarted = false;

    /// <summary>
    /// Pool objects stay inactive until PlayAnimation switches one on.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < m_AnimationControllers.Count; ++i)
        {
            m_AnimationControllers[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        m_PlayAnimationTimer.Update();

        if (m_IsStarted)
        {
            for (int i = 0; i < m_AnimationControllers.Count; ++i)
            {
                if (m_AnimationControllers[i].gameObject.activeSelf)
                {
                    m_AnimationControllers[i].transform.position = m_Anchor.transform.position;
                    m_AnimationControllers[i].transform.position += m_AnchorOffset;
                }
            }
        }
    }

    public override void StartSpecial(Transform anchor)
    {
        base.StartSpecial(anchor);

        m_Anchor = anchor;

        GetNextFreeAnimation();
        PlayAnimation();

        m_PlayAnimationTimer.IsHandlingPauseManager = true;
        m_PlayAnimationTimer.Start(m_DelayBetweenWaves);
        m_PlayAnimationTimer.m_OnDone += OnTimerDone;

        m_IsStarted = true;
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        for (int i = 0; i < m_AnimationControllers.Count; ++i)
        {
            m_AnimationControllers[i].StopAnimation();

            m_AnimationControllers[i].transform.Reset();

            m_AnimationControllers[i].gameObject.SetActive(false);
        }

        m_PlayAnimationTimer.Stop();
        m_PlayAnimationTimer.m_OnDone -= OnTimerDone;

        m_IsStarted = false;
    }

    private void GetNextFreeAnimation()
    {
        bool foundFreeAnimation = false;
        // Guard counter: if every controller is busy, the search gives up after 101 checks and
        // logs an error. The cursor stays on whichever controller it reached, and PlayAnimation
        // uses that one anyway.
        int placeholder = 0;
        while (!foundFreeAnimation)
        {
            // The search starts from the last used index: with four controllers and index 1 busy,
            // it checks 1, 2, 3, 0, 1 and so on.
            if (!m_AnimationControllers[m_NextAnimationIndex].Animator.IsPlaying())
            {
                foundFreeAnimation = true;
            }
            else
            {
                m_NextAnimationIndex++;

                if (m_NextAnimationIndex >= m_AnimationControllers.Count)
                    m_NextAnimationIndex = 0;
            }

            placeholder++;
            if (placeholder > 100)
            {
                Debug.LogError(name + " has stuck in a infinite loop!");
                break;
            }
        }
    }

    private void PlayAnimation()
    {
        m_AnimationControllers[m_NextAnimationIndex].gameObject.SetActive(true);

        // Every wave uses the same clip name and m_AnimationSpeed.
        AnimationDataController.PlayerAnimationData animationData = new AnimationDataController.PlayerAnimationData(PLAY_EFFECT_ANIMATION_NAME, false, false, m_AnimationSpeed, 0f);
        m_AnimationControllers[m_NextAnimationIndex].PlayAnimation(animationData, null, true);
    }

    private void OnTimerDone()
    {
        GetNextFreeAnimation();
        PlayAnimation();
        // Re-arming the timer here keeps waves coming until StopSpecial stops it.
        m_PlayAnimationTimer.Start(m_DelayBetweenWaves);
    }

}
