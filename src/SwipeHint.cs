/*
 * Shows a repeating swipe hint. Play scales the hint in, plays its animation and starts a timer
 * set to that animation's length. Each time the timer ends, the animation replays until the repeat
 * count is reached, and then the hint scales out and hides. Initialize must run first, since it
 * builds the animation data and the timer.
 */
using UnityEngine;
using DG.Tweening;

public class SwipeHint : MonoBehaviour
{
    [SerializeField] protected AnimationDataController m_Animator;
    [SerializeField] protected string m_AnimationName;
    [SerializeField] protected int m_RepeatCount;

    protected AnimationDataController.PlayerAnimationData m_Animation;
    protected Timer m_HintDuration;
    protected int m_CurrentCount;
    protected bool m_IsPlaying;
    protected Tweener m_Tweener;

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
    }

    #region MonoBehaviour

    protected void Update()
    {
        if (m_HintDuration != null)
        {
            m_HintDuration.Update();
        }
    }

    #endregion

    #region Public

    public void Initialize()
    {
        m_Animator.gameObject.transform.localScale = Vector3.zero;
        m_Animator.gameObject.SetActive(false);

        // The timer length comes from this animation, so each timer cycle matches one play.
        m_Animation = new AnimationDataController.PlayerAnimationData(m_AnimationName, false, false, 1f, 0f);
        float duration = m_Animator.GetAnimationLength(m_Animation);
        m_HintDuration = new Timer(duration);
        m_HintDuration.m_OnDone = OnTimerEnded;
    }

    public void Play()
    {
        m_IsPlaying = true;
        m_CurrentCount = 0;

        AnimateHint(true);
        m_Animator.PlayAnimation(m_Animation, null, true);
        m_HintDuration.Start();
    }

    public void Stop()
    {
        if (m_IsPlaying)
        {
            AnimateHint(false);
            m_HintDuration.Stop();
        }
    }

    #endregion

    #region Protected

    protected void OnTimerEnded()
    {
        // With m_RepeatCount 2 the animation plays three times in all: once from Play, then at
        // counts 1 and 2, before the hint scales out.
        if (m_CurrentCount >= m_RepeatCount)
        {
            AnimateHint(false);
        }
        else
        {
            m_CurrentCount++;

            m_Animator.PlayAnimation(m_Animation, null, true);
            m_HintDuration.Start();
        }
    }

    protected void AnimateHint(bool isShown)
    {
        Vector3 scale = (isShown) ? new Vector3(0.75f, .75f, 0.75f) : Vector3.zero;
        if (!m_Animator.gameObject.activeSelf && isShown)
        {
            m_Animator.gameObject.SetActive(true);
        }

        if (m_Tweener != null)
        {
            // Killing without completing skips the old tween's callbacks. Only a hide tween that
            // actually finishes calls OnHintCompleted.
            m_Tweener.Kill(false);
        }

        m_Tweener = m_Animator.transform.DOScale(scale, 0.05f).SetEase(Ease.Linear);
        if (!isShown)
        {
            m_Tweener.OnComplete(OnHintCompleted);
        }
    }

    protected virtual void OnHintCompleted()
    {
        // IsPlaying stays true through the 0.05 s scale-out and turns false only here.
        m_IsPlaying = false;
        m_Animator.gameObject.SetActive(false);
    }

    #endregion
}
