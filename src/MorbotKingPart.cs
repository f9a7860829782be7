using System;
using System.Collections;
using UnityEngine;
using CoroutineUtils;

/// <summary>
/// A part of the Morbot King (body, arm, cannon): placed on its puppet anchor, it plays the King's
/// actions until it is destroyed.
/// </summary>
public class MorbotKingPart : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected string m_AnchorID = string.Empty;
    [SerializeField]
    protected Vector3 m_AnchorOffset = Vector3.zero;
    [SerializeField]
    protected AnimationDataController m_Animator = null;

    protected MorbotKing m_MorbotKing;
    protected MorbotKingAction m_CurrentAction;
    protected IEnumerator m_ActionRoutine;
    protected bool m_IsDestroyed;
    #endregion

    #region Properties
    public string AnchorID { get { return m_AnchorID; } }
    public Vector3 AnchorOffset { get { return m_AnchorOffset; } }
    public MorbotKing MorbotKing { get { return m_MorbotKing; } }
    public bool IsDestroyed { get { return m_IsDestroyed; } }
    #endregion

    #region Unity Life Cycle
    protected void OnDestroy()
    {
        CancelAction();
    }
    #endregion

    #region Public Methods
    public void InitializePart(MorbotKing morbotKing)
    {
        m_MorbotKing = morbotKing;
        m_IsDestroyed = false;
        m_CurrentAction = null;
    }

    /// <summary>
    /// Plays the action at the given speed; onActionDone is called when the action's time is up.
    /// A destroyed part plays nothing.
    /// </summary>
    public void ActivatePart(MorbotKingAction action, Action onActionDone, float speed)
    {
        if (m_IsDestroyed || action == null)
        {
            return;
        }

        CancelAction();
        m_CurrentAction = action;
        if (speed <= 0f)
        {
            speed = 1f;
        }

        if (m_Animator != null && m_Animator.Animator != null && m_Animator.gameObject.activeInHierarchy)
        {
            m_Animator.PlayAnimation(new AnimationDataController.PlayerAnimationData(action.AnimationName, action.Loop, false, speed), null, true);
        }

        if (onActionDone != null)
        {
            m_ActionRoutine = CoroutineRunner.DelayedInvokation(() =>
            {
                m_ActionRoutine = null;
                onActionDone();
            }, action.Duration / speed);
        }
    }

    public bool IsPartPlayingAction(MorbotKingAction.eMorbotKingAction actionType)
    {
        return !m_IsDestroyed && m_CurrentAction != null && m_CurrentAction.ActionType == actionType;
    }

    public void StopPart()
    {
        CancelAction();
        m_CurrentAction = null;
        if (m_Animator != null && m_Animator.Animator != null)
        {
            m_Animator.StopAnimation();
        }
    }

    /// <summary>
    /// The part falls off: it stops and takes no more actions.
    /// </summary>
    public void DestroyPart()
    {
        StopPart();
        m_IsDestroyed = true;
    }
    #endregion

    #region Private Methods
    private void CancelAction()
    {
        if (m_ActionRoutine != null)
        {
            CoroutineRunner.CancelInvocation(m_ActionRoutine);
            m_ActionRoutine = null;
        }
    }
    #endregion
}
