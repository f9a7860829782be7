using UnityEngine;

/// <summary>
/// Loading screen that covers with a show animation, loops m_LoopingAnimation while covered and
/// uncovers with a hide animation. Each animation lasts m_AnimationDuration on m_AnimationTimer;
/// subclasses drive their own animators by overriding PlayAnimation and OnAnimationTimerDone.
/// </summary>
public class AnimatedLoadingScreen : LoadingScreen
{
    #region Members

    protected const string SHOW_ANIMATION_NAME = "Show";
    protected const string HIDE_ANIMATION_NAME = "Hide";

    [SerializeField]
    protected float m_AnimationDuration = 0.5f;

    protected Timer m_AnimationTimer;
    protected string m_CurrentAnimation;
    protected string m_LoopingAnimation;

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        m_AnimationTimer = new Timer(m_AnimationDuration);
        m_AnimationTimer.m_OnDone = new Timer.OnDone(OnAnimationTimerDone);
    }

    protected virtual void Update()
    {
        m_AnimationTimer.Update();
    }

    #endregion

    #region Protected Methods

    protected override void OnShowSequenceStarted()
    {
        PlayAnimation(SHOW_ANIMATION_NAME);
    }

    protected override void OnShown()
    {
        // Keeps cycling while the next view loads behind the screen.
        if (!string.IsNullOrEmpty(m_LoopingAnimation))
        {
            PlayAnimation(m_LoopingAnimation);
        }
        base.OnShown();
    }

    protected override void StartHideSequence()
    {
        m_LoopingAnimation = null;
        base.StartHideSequence();
    }

    protected override void OnHidingSequenceStarted()
    {
        PlayAnimation(HIDE_ANIMATION_NAME);
    }

    protected override void OnHidden()
    {
        m_AnimationTimer.Stop();
        base.OnHidden();
    }

    protected virtual void PlayAnimation(string animationName)
    {
        m_CurrentAnimation = animationName;
        m_AnimationTimer.Start(m_AnimationDuration);
    }

    protected virtual void OnAnimationTimerDone()
    {
        if (m_CurrentAnimation == SHOW_ANIMATION_NAME)
        {
            OnShown();
        }
        else if (m_CurrentAnimation == HIDE_ANIMATION_NAME)
        {
            OnHidden();
        }
        else if (m_CurrentAnimation == m_LoopingAnimation)
        {
            OnCycle();
        }
    }

    /// <summary>
    /// One cycle of the looping animation ended: play it again.
    /// </summary>
    protected virtual void OnCycle()
    {
        PlayAnimation(m_LoopingAnimation);
    }

    #endregion
}
