/*
 * Shows a charge effect only while the power runs. The effect's animator object is hidden at
 * Awake. OnBegin activates it, plays the named animation and starts every listed particle system.
 * OnEnd stops the effect and the particle systems and hides the object again.
 */
using UnityEngine;
using DG.Tweening;
using TelraTia.LandanoAnimations;

public class ChargePowerSubState : UsingSpecialPowerSubState
{
    [SerializeField]
    private string m_FXAnimationName = "start";

    [SerializeField]
    private LandanoAnimator m_ChargeFX;

    [SerializeField]
    private ParticleSystem[] m_ParticleSystem;

    protected override void Awake()
    {
        base.Awake();
        // Hidden at startup so the effect is not visible until OnBegin turns it on.
        m_ChargeFX.gameObject.SetActive(false);
    }

    public override void OnBegin()
    {
        base.OnBegin();
        m_ChargeFX.gameObject.SetActive(true);
        m_ChargeFX.Play(m_FXAnimationName, null);

        m_ParticleSystem.ForEach(PS => { PS.Play(); });
    }

    public override void OnEnd()
    {
        base.OnEnd();
        m_ChargeFX.Stop();
        m_ChargeFX.gameObject.SetActive(false);

        m_ParticleSystem.ForEach(PS => { PS.Stop(); });
    }

    
}
