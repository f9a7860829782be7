/*
 * Drives the QuickShadow dash power. On begin it starts the pooled dash special at the character's
 * special-power anchor and arms two delay timers. One plays the begin particles and hides the
 * bot's shadow 0.1 s in; the other plays the end particles and shows the shadow again 1.5 s in.
 * UpdateState advances both timers. OnEnd stops them, forces the shadow visible and stops the
 * special, so the shadow comes back even when the state ends before the 1.5 s timer fires.
 */
using UnityEngine;

public class QuickShadowDashSubState : UsingSpecialPowerSubState
{
    /// <summary>
    /// Pooled dash special, fetched in Start and fetched again in ActivatePower if it was still
    /// null then.
    /// </summary>
    protected QuickShadowDashSpecial m_Special;

    [SerializeField]
    protected ParticleSystem m_OnBeginParticleSystem;

    [SerializeField]
    protected ParticleSystem m_OnEndParticleSystem;

    protected const float BEGIN_PARTICLE_DELAY = 0.1f;

    protected const float END_PARTICLE_DELAY = 1.5f;

    protected Timer m_BeginParticlesDelayTimer = new Timer(0);

    protected Timer m_EndParticlesDelayTimer = new Timer(0);

    #region MonoBehaviour
    protected override void Start()
    {
        base.Start();

        if (!SpecialPoolController.IsInstanceNull)
        {
            m_Special = (QuickShadowDashSpecial)SpecialPoolController.Instance.GetSpecialForCharacter(GameEnums.eCharacters.QUICKSHADOW);
        }
    }
    #endregion

    #region UsingSpecialSubState
    public override void OnBegin()
    {
        base.OnBegin();
        // The callbacks are assigned before either timer is started, so each Start runs with its
        // handler already in place.
        m_BeginParticlesDelayTimer.m_OnDone = PlayBeginParticles;
        m_EndParticlesDelayTimer.m_OnDone = PlayEndParticles;

        m_BeginParticlesDelayTimer.Start(BEGIN_PARTICLE_DELAY);
        m_EndParticlesDelayTimer.Start(END_PARTICLE_DELAY);
        ActivatePower();
    }

    public override void UpdateState()
    {
        base.UpdateState();
        m_BeginParticlesDelayTimer.Update();
        m_EndParticlesDelayTimer.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();

        m_BeginParticlesDelayTimer.Stop();
        m_EndParticlesDelayTimer.Stop();
        Character.BotShadowController.Show();
        m_Special.StopSpecial();
    }
    #endregion

    #region UsingSpecialSubState
    protected void ActivatePower()
    {
        if (m_Special == null && !SpecialPoolController.IsInstanceNull)
        {
            m_Special = (QuickShadowDashSpecial)SpecialPoolController.Instance.GetSpecialForCharacter(GameEnums.eCharacters.QUICKSHADOW);
        }

        m_Special.StartSpecial(Character.CharacterAnchors.SpecialPowerAnchor);
    }

    protected void PlayBeginParticles()
    {
        m_OnBeginParticleSystem.Play();
        Character.BotShadowController.Hide();
    }

    protected void PlayEndParticles()
    {
        m_OnEndParticleSystem.Play();
        Character.BotShadowController.Show();
    }
    #endregion
}
