/*
 * Drives the machine's look through named animations on an AnimationDataController. Initialize
 * stops the destroyed particles and retracts the machine; ActivateMachine chains the deploy
 * animation into a looping idle; SetToDestroyedState plays the destroyed animation and starts the
 * particles. The Type setter is what tints the orb, and every animation goes through Play, which
 * falls back to calling the completion at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The disaster machine the leader guards: retracted, activated (deployed), destroyed. A decoy
/// glows red, the real one white.
/// </summary>
public class DisasterMachineController : MonoBehaviour
{
    #region Enums
    public enum DisasterMachineType
    {
        REAL,
        DECOY
    }
    #endregion

    #region Members
    protected const string RETRACT_IDLE_ANIMATION = "RetractIdle";
    protected const string ACTIVATE_ANIMATION = "Activate";
    protected const string ACTIVE_IDLE_ANIMATION = "ActiveIdle";
    protected const string DESTROYED_ANIMATION = "Destroyed";

    [SerializeField]
    protected AnimationDataController m_AnimationController = null;
    [SerializeField]
    protected Renderer m_LightOrb = null;
    [SerializeField]
    protected List<ParticleSystem> m_DestroyedParticles = new List<ParticleSystem>();

    /// <summary>
    /// Only the Type setter tints the orb, so this default leaves the orb's colour untouched until
    /// Type is assigned.
    /// </summary>
    protected DisasterMachineType m_Type = DisasterMachineType.DECOY;
    #endregion

    #region Properties
    public DisasterMachineType Type
    {
        get { return m_Type; }
        set
        {
            m_Type = value;
            if (m_LightOrb != null)
            {
                // Reading Renderer.material gives this renderer its own material copy, so the tint
                // does not spread to other objects sharing the material.
                m_LightOrb.material.color = (m_Type == DisasterMachineType.REAL) ? Color.white : Color.red;
            }
        }
    }

    #endregion

    #region Public Methods
    public void Initialize()
    {
        for (int i = 0; i < m_DestroyedParticles.Count; i++)
        {
            // Particles left running from an earlier destruction would otherwise still show once
            // the machine is retracted again.
            m_DestroyedParticles[i].Stop(true);
        }
        SetToRetractIdle();
    }

    /// <summary>
    /// Deploys the machine, then keeps it running.
    /// </summary>
    public void ActivateMachine()
    {
        // Deploy is played without looping so that it completes, and only its completion starts
        // the looping idle.
        Play(ACTIVATE_ANIMATION, false, () => { Play(ACTIVE_IDLE_ANIMATION, true, null); });
    }

    public void ActivateMachineImmediately()
    {
        Play(ACTIVE_IDLE_ANIMATION, true, null);
    }

    public void SetToRetractIdle()
    {
        Play(RETRACT_IDLE_ANIMATION, true, null);
    }

    public void SetToDestroyedState()
    {
        Play(DESTROYED_ANIMATION, false, null);
        for (int i = 0; i < m_DestroyedParticles.Count; i++)
        {
            m_DestroyedParticles[i].Play(true);
        }
    }
    #endregion

    #region Protected Methods
    protected void Play(string animationName, bool loop, System.Action onDone)
    {
        if (m_AnimationController != null && m_AnimationController.Animator != null)
        {
            m_AnimationController.PlayAnimation(new AnimationDataController.PlayerAnimationData(animationName, loop), onDone, true);
        }
        else
        {
            // With no controller or animator, the callback runs at once, so ActivateMachine still
            // reaches its idle step.
            onDone.SafeInvoke();
        }
    }
    #endregion
}
