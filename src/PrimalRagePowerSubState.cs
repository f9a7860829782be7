/*
 * Runs a pooled special effect for 2 seconds. The special is fetched from SpecialPoolController
 * and started at the character's special power anchor on OnBegin. A pause-aware timer callback
 * stops it and marks the state done. An OnEnd that arrives while the power is still playing only
 * finishes it early; later OnEnd calls run the base end and stop the sound and the special.
 */
using UnityEngine;
using DG.Tweening;

public class PrimalRagePowerSubState : UsingSpecialPowerSubState
{
    private PrimalRageSpecial m_PrimalRageSpecial;
    /// <summary>
    /// Created with a duration of 0; ActivatePower starts it with 2 s.
    /// </summary>
    private Timer m_PowerTimer = new Timer(0f);

    protected bool m_IsPlaying;

    protected override void Start()
    {
        base.Start();

        if (SpecialPoolController.IsInstanceNull == false)
        {
            m_PrimalRageSpecial = (PrimalRageSpecial)SpecialPoolController.Instance
                .GetSpecialForCharacter(GameEnums.eCharacters.OPTIMUS_PRIME);
        }

        m_PowerTimer.IsHandlingPauseManager = true;
    }

    public override void OnBegin()
    {
        base.OnBegin();

        ActivatePower();
    }

    public override void UpdateState()
    {
        base.UpdateState();
        m_PowerTimer.Update();
    }

    public override void OnEnd()
    {
        if(m_IsPlaying)
        {
            //If still playing, trigger finish action and wait for special to finish it's course
            m_PowerTimer.Stop();
            // The early end runs the normal finish without base.OnEnd, so m_IsPlaying becomes
            // false and a later OnEnd takes the else branch.
            OnPowerTimerDone();
        }
        else
        {
            base.OnEnd();

            AudioManager.Instance.StopSFX(m_StartAudioClip);

            m_PowerTimer.Stop();
            // Removing a handler that is no longer attached leaves a C# delegate unchanged, so
            // repeating the unsubscribe here has no effect.
            m_PowerTimer.m_OnDone -= OnPowerTimerDone;

            m_PrimalRageSpecial.StopSpecial();
        }
    }

    protected void ActivatePower()
    {
        m_IsPlaying = true;

        // Fetches the special again if Start could not, because the pool did not exist yet.
        if (m_PrimalRageSpecial == null && SpecialPoolController.IsInstanceNull == false)
        {
            m_PrimalRageSpecial = (PrimalRageSpecial)SpecialPoolController.Instance
                .GetSpecialForCharacter(GameEnums.eCharacters.OPTIMUS_PRIME);
        }

        m_PrimalRageSpecial.StartSpecial(Character.CharacterAnchors.SpecialPowerAnchor);

        // Subscribed with += on each activation and removed in OnPowerTimerDone once the timer
        // fires.
        m_PowerTimer.m_OnDone += OnPowerTimerDone;
        m_PowerTimer.Start(2f);
    }
    
    private void OnPowerTimerDone()
    {
        m_IsPlaying = false;
        m_PowerTimer.m_OnDone -= OnPowerTimerDone;

        m_PrimalRageSpecial.StopSpecial();
        m_IsDone = true;
    }
}
