using UnityEngine;
using TelraTia.BudgeAnimations;

/// <summary>
/// Spinning blades: shows the blade animation and plays every listed particle system for the length
/// of the power.
/// </summary>
public class WhirlwindPowerSubState : UsingSpecialPowerSubState
{
    [SerializeField]
    private BudgeAnimator m_BladeFX;

    [SerializeField]
    private ParticleSystem[] m_ParticleSystem;

    #region State Implementation
    public override void OnBegin()
    {
        base.OnBegin();

        m_BladeFX.gameObject.SetActive(true);
        m_BladeFX.Play("start");

        // A null element in the array throws here.
        m_ParticleSystem.ForEach(PS => PS.Play());
    }

    public override void OnEnd()
    {
        base.OnEnd();

        m_BladeFX.Stop();
        m_BladeFX.gameObject.SetActive(false);

        m_ParticleSystem.ForEach(PS => PS.Stop());
    }
    #endregion
}
