using UnityEngine;
using TelraTia.BudgeAnimations;

/// <summary>
/// Spinning blades: shows the blade animation and plays every listed particle system for the length
/// of the power, while the tornado they raise runs down the lane.
/// </summary>
public class WhirlwindPowerSubState : UsingSpecialPowerSubState
{
    [SerializeField]
    private BudgeAnimator m_BladeFX;

    [SerializeField]
    private ParticleSystem[] m_ParticleSystem;

    private BladeTornadoSpecial m_Tornado;

    #region State Implementation
    public override void OnBegin()
    {
        base.OnBegin();

        m_BladeFX.gameObject.SetActive(true);
        m_BladeFX.Play("start");

        // A null element in the array throws here.
        m_ParticleSystem.ForEach(PS => PS.Play());

        // The spinning blades send the tornado from the pool down the bot's lane.
        m_Tornado = (BladeTornadoSpecial)SpecialPoolController.Instance.GetSpecialForCharacter(GameEnums.eCharacters.BLADES);
        m_Tornado.SetCurrentLane(GamePlayContext.Instance.CurrentLane.LaneType);
        m_Tornado.ActivateCollider();
        m_Tornado.StartSpecial(Character.CharacterAnchors.SpecialPowerAnchor);
    }

    public override void OnEnd()
    {
        base.OnEnd();

        m_BladeFX.Stop();
        m_BladeFX.gameObject.SetActive(false);

        m_ParticleSystem.ForEach(PS => PS.Stop());

        m_Tornado.StopSpecial();
    }
    #endregion
}
