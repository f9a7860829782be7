/*
 * Grows a dash hitbox from the anchor. StartSpecial puts this object and an expand target at the
 * anchor, sets the collider width to zero and tweens the target to the end anchor's local
 * position. Each tween update sets the collider width from the target's distance. Completion or
 * StopSpecial disables the collider and resets its width to zero.
 */
using UnityEngine;
using DG.Tweening;

public class QuickShadowDashSpecial : BaseSpecial
{
    [SerializeField]
    protected BoxCollider2D             m_Collider = null;
    [SerializeField]
    protected Transform                 m_EndAnchor = null;
    [SerializeField]
    protected Transform                 m_ColliderExpandTarget = null;

    [SerializeField]
    protected float                     m_SpecialMovementDuration = 0.75f;
    [SerializeField]
    protected Ease                      m_SpecialEase = Ease.InBack;

    /// <summary>
    /// Kept so that StopSpecial and OnDestroy can kill a tween that is still running.
    /// </summary>
    protected Tweener                   m_Tween;

    protected virtual void OnDestroy()
    {
        if (m_Tween != null)
        {
            m_Tween.Kill();
        }
    }

    protected virtual void Awake()
    {
        m_Collider.enabled = false;
    }

    public override void StartSpecial(Transform anchor = null)
    {
        base.StartSpecial(anchor);

        transform.position = m_Anchor.position;
        m_ColliderExpandTarget.position = m_Anchor.position;

        m_Collider.enabled = true;
        m_Collider.size = new Vector2(0, m_Collider.size.y);
        m_Tween = m_ColliderExpandTarget.DOLocalMove(m_EndAnchor.localPosition, m_SpecialMovementDuration).SetEase(m_SpecialEase)
                          .OnComplete(OnSpecialDone).OnUpdate(OnSpecialUpdate);
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        if (m_Tween != null)
        {
            m_Tween.Kill();
        }

        m_Collider.enabled = false;
        m_Collider.size = new Vector2(0, m_Collider.size.y);
    }

    protected virtual void OnSpecialUpdate()
    {
        // Width is twice the anchor-to-target distance: a target 60 units away gives a width of
        // 120. Height stays as it was.
        m_Collider.size = new Vector2(Vector2.Distance(m_Anchor.position, m_ColliderExpandTarget.position) * 2.0f, m_Collider.size.y);
    }

    protected virtual void OnSpecialDone()
    {
        m_Collider.enabled = false;
        m_Collider.size = new Vector2(0, m_Collider.size.y);
    }
}
