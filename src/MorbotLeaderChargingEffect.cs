using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Glow gathering on the leader's gun before a shot; it follows the anchor it charges on, and the
/// shot leaves from where it is.
/// </summary>
public class MorbotLeaderChargingEffect : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<ParticleSystem> m_Particles = new List<ParticleSystem>();

    protected Transform m_Anchor;
    protected bool m_IsActivated;
    protected Tweener m_ScaleTween;
    #endregion

    #region Properties
    public bool IsActivated { get { return m_IsActivated; } }
    public Vector3 ProjectileLaunchPosition { get { return transform.position; } }
    #endregion

    #region Unity Life Cycle
    protected void LateUpdate()
    {
        if (m_IsActivated && m_Anchor != null)
        {
            transform.position = m_Anchor.position;
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The glow grows over the duration; 0 shows it at full size at once.
    /// </summary>
    public void Charge(Transform anchor, float duration)
    {
        m_Anchor = anchor;
        m_IsActivated = true;
        if (anchor != null)
        {
            transform.position = anchor.position;
        }

        gameObject.SetActive(true);
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Play(true);
        }

        if (m_ScaleTween != null)
        {
            m_ScaleTween.Kill();
        }
        if (duration > 0f)
        {
            transform.localScale = Vector3.zero;
            m_ScaleTween = transform.DOScale(Vector3.one, duration).OnKill(() => { m_ScaleTween = null; });
        }
        else
        {
            transform.ResetLocalScale();
        }
    }

    public void StopCharge()
    {
        m_IsActivated = false;
        m_Anchor = null;

        if (m_ScaleTween != null)
        {
            m_ScaleTween.Kill();
        }
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Stop(true);
        }
    }
    #endregion
}
