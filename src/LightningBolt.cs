/*
 * Shows a lightning bolt and drives its impact animations: Init hides the object, and Play plays
 * the strike sound, activates the object, raises m_OnImpact and starts the impact animation on
 * every listed controller. Each finished animation hides the object again and raises
 * m_OnImpactDone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public Action<LightningBolt> m_OnImpact = null;
    public Action<LightningBolt> m_OnImpactDone = null;

    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_ImpactAnimation = null;

    [SerializeField]
    protected List<AnimationDataController> m_Animations = new List<AnimationDataController>();

    #region MonoBehaviour
    /// <summary>
    /// Drops all subscribers so that no listener stays referenced by a destroyed bolt.
    /// </summary>
    void OnDestroy()
    {
        m_OnImpact = null;
        m_OnImpactDone = null;
    }

    #endregion

    #region Public Methods

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        AudioManager.Instance.PlaySFX("TRR_SWT_Lightning");
        gameObject.SetActive(true);
        // m_OnImpact is raised before any animation starts, so listeners react at the moment of
        // the strike rather than at its end.
        m_OnImpact.SafeInvoke(this);

        for (int index = 0; index < m_Animations.Count; index++)
        {
            // Each animation calls OnImpactDone when it completes, so m_OnImpactDone fires once per
            // animation in the list.
            m_Animations[index].PlayAnimation(m_ImpactAnimation, OnImpactDone, true);
        }
    }

    public void OnImpact()
    {
        m_OnImpactDone.SafeInvoke(this);
    }

    #endregion

    #region Protected Methods

    protected void OnImpactDone()
    {
        gameObject.SetActive(false);
        m_OnImpactDone.SafeInvoke(this);
    }



    #endregion
}
