using CoroutineUtils;
using UnityEngine;
using System.Collections;

/// <summary>
/// This class is controlling the castle's dark teleportation portals that
/// the endless character uses to take access to different lanes
/// </summary>
public class InGamePortal : MonoBehaviour
{
    private const string ANIM_TRIGGER_START = "start";
    private const string ANIM_TRIGGER_CYCLE = "Cycle";
    private const string ANIM_TRIGGER_END = "end";
	
    [SerializeField] private AnimationDataController m_PortalBottom;
    [SerializeField] private AnimationDataController m_PortalTop;
    [SerializeField] private BezierPath m_Path;
    
    private bool m_IsBottomOpened;
    private bool m_IsTopOpened;
    private bool m_IsBottomClosed;
    private bool m_IsTopClosed;
    private System.Action m_OnOpenComplete;
    private System.Action m_OnCloseComplete;
    private IEnumerator m_BottomInvokation;

    private IEnumerator m_TopInvokation;

    #region Accessors

    /// <summary>
    /// Accessing the portal's path
    /// </summary>
    public BezierPath Path
    {
        get { return m_Path; }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
    }

    private void OnDestroy()
    {
        CleanUpInvokations();
    }
    #endregion
	
    #region Public

    /// <summary>
    /// Opens the portal with an upper and lower parts. Both parts are stuck together
    /// and must be opened to the same time for the portal animation to feel coherent
    /// </summary>
    public void Open(bool isExiting = true, System.Action onOpenComplete = null)
    {
        if (isExiting)
        {
            // Flips the portal on x; the flip is not undone here, so each exiting open mirrors it
            // again.
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }

        m_OnOpenComplete = onOpenComplete;

        AnimationDataController.PlayerAnimationData animData = new AnimationDataController.PlayerAnimationData();
        animData.m_AnimationName = ANIM_TRIGGER_START;
        animData.m_Loop = false;
        animData.m_Queued = false;

        m_PortalBottom.PlayAnimation(animData, null, true);
        m_PortalTop.PlayAnimation(animData, null, true);

        AudioManager.Instance.PlaySFX("TRR_IG_PortalOpen", false, 0f, 1f);

        CleanUpInvokations();
        // Both halves switch to the looping cycle after 0.13 s; any delayed call from an earlier
        // open or close is cancelled first.
        m_BottomInvokation = CoroutineRunner.DelayedInvokation(OnBottomStartAnimComplete, 0.13f);
        m_TopInvokation = CoroutineRunner.DelayedInvokation(OnTopStartAnimComplete, 0.13f);
    }

    /// <summary>
    /// Closes the portal after a certain delay, starting closing animation for both the upper and
    /// the lower part of the portal
    /// </summary>
    /// <param name="closeDelay">The time for which the portal needs to stay opened</param>
    public void Close(float closeDelay, System.Action onCloseComplete = null)
    {
        m_OnCloseComplete = onCloseComplete;
        // Each call starts its own coroutine and replaces the callback, so overlapping closes call
        // only the last callback, once per completed pair.
        StartCoroutine(DelayedPortalClose(closeDelay));
    }
    #endregion

    #region Private

    /// <summary>
    /// Custom close that begins the closing animation for both the upper and lower part
    /// of the portal
    /// </summary>
    private IEnumerator DelayedPortalClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        AnimationDataController.PlayerAnimationData endAnim = new AnimationDataController.PlayerAnimationData();
        endAnim.m_AnimationName = ANIM_TRIGGER_END;
        endAnim.m_Loop = false;
        endAnim.m_Queued = false;
        m_PortalBottom.PlayAnimation(endAnim, null, true);
        m_PortalTop.PlayAnimation(endAnim, null, true);

        CleanUpInvokations();
        // The close callback runs 0.16 s after the end animation starts, once both halves report.
        m_BottomInvokation = CoroutineRunner.DelayedInvokation(OnBottomEndAnimComplete, 0.16f);
        m_TopInvokation = CoroutineRunner.DelayedInvokation(OnTopEndAnimComplete, 0.16f);
    }

    private void OnBottomStartAnimComplete()
    {
        CleanUpBottomInvokation();
        AnimationDataController.PlayerAnimationData animData = new AnimationDataController.PlayerAnimationData();
        animData.m_AnimationName = ANIM_TRIGGER_CYCLE;
        animData.m_Loop = true;
        animData.m_Queued = false;
        m_PortalBottom.PlayAnimation(animData, null, true);
        m_IsBottomOpened = true;
        CheckIfOpenComplete();
    }

    private void OnTopStartAnimComplete()
    {
        CleanUpTopInvokation();
        AnimationDataController.PlayerAnimationData animData = new AnimationDataController.PlayerAnimationData();
        animData.m_AnimationName = ANIM_TRIGGER_CYCLE;
        animData.m_Loop = true;
        animData.m_Queued = false;
        m_PortalTop.PlayAnimation(animData, null, true);
        m_IsTopOpened = true;
        CheckIfOpenComplete();
    }

    private void CheckIfOpenComplete()
    {
        if (m_IsBottomOpened && m_IsTopOpened)
        {
            // Flags are reset before invoking so the next open needs both halves again.
            m_IsBottomOpened = m_IsTopOpened = false;
            m_OnOpenComplete.SafeInvoke();
        }
    }

    private void OnBottomEndAnimComplete()
    {
        CleanUpBottomInvokation();
        m_IsBottomClosed = true;
        CheckIfCloseComplete();
    }

    private void OnTopEndAnimComplete()
    {
        CleanUpTopInvokation();
        m_IsTopClosed = true;
        CheckIfCloseComplete();
    }

    private void CheckIfCloseComplete()
    {
        if (m_IsBottomClosed && m_IsTopClosed)
        {
            m_IsBottomClosed = m_IsTopClosed = false;
            m_OnCloseComplete.SafeInvoke();
        }
    }

    private void CleanUpInvokations()
    {
        CleanUpBottomInvokation();
        CleanUpTopInvokation();
    }

    private void CleanUpBottomInvokation()
    {
        if (m_BottomInvokation != null)
        {
            CoroutineRunner.CancelInvocation(m_BottomInvokation);
            m_BottomInvokation = null;
        }
    }

    private void CleanUpTopInvokation()
    {
        if (m_TopInvokation != null)
        {
            CoroutineRunner.CancelInvocation(m_TopInvokation);
            m_TopInvokation = null;
        }
    }
    #endregion
}
