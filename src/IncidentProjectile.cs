using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shot of a leader attack: flies from the launch point to the target hint, then reports its
/// arrival.
/// </summary>
public class IncidentProjectile : MonoBehaviour
{
    #region Members
    public Action m_OnMovementDoneDelegate;

    protected Tweener m_MoveTween;
    #endregion

    #region Public Methods
    public virtual void MoveTo(Vector3 startPosition, Transform target, float duration)
    {
        if (m_MoveTween != null)
        {
            m_MoveTween.Kill();
        }

        transform.position = startPosition;
        m_MoveTween = transform.DOMove(target.position, duration).SetEase(Ease.Linear).OnComplete(OnMovementDone);
    }
    #endregion

    #region Protected Methods
    protected virtual void OnMovementDone()
    {
        m_MoveTween = null;
        m_OnMovementDoneDelegate.SafeInvoke();
    }
    #endregion
}
