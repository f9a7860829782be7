/*
 * Animates the Morbot King as an idle and taunt loop and ends it with an explosion. The intro
 * plays idle and arms m_WaitTimer for a random 1.5 to 3.5 seconds. When the timer fires, a left or
 * right taunt plays with its sound, and the taunt's completion callback returns to idle, which
 * arms the timer again. The loop runs until the outro or DeactivateAssets clears the timer's
 * callback and stops it. The outro shakes the king for 3 seconds with explosion sound and
 * particles before reporting completion.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MorbotKingVisualElement : AnimatedVisualElements
{
    public override GameEnums.eGameType GameType { get { return GameEnums.eGameType.MORBOT_KING; } }

    [Header("Animation Parameters")]
    [SerializeField]
    private AnimationDataController m_MorbotKingAnimator;
    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_IdleAnimation;
    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_TauntLeftAnimation;
    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_TauntRightAnimation;

    [SerializeField]
    [Header("Effects")]
    private List<ParticleSystem> m_ExplosionParticles = new List<ParticleSystem>();

    private Timer m_WaitTimer = new Timer();


    #region Initialization
    protected override void Awake()
    {
        // Configured here, before any Start call can arm the timer.
        m_WaitTimer.IsHandlingPauseManager = true;
        base.Awake();
    }

    private void Update()
    {
        // The wait timer is ticked only here, so taunts are scheduled only while this component
        // updates.
        m_WaitTimer.Update();
    }
    #endregion


    #region Destruction
    private void OnDestroy()
    {
        if (m_ExplosionParticles != null)
        {
            m_ExplosionParticles.Clear();
            m_ExplosionParticles = null;
        }

        m_MorbotKingAnimator = null;
        m_IdleAnimation = null;
        m_TauntLeftAnimation = null;
        m_TauntRightAnimation = null;
    }
    #endregion


    #region Intro/Outro
    public override void ActivateAssets()
    {
        m_MorbotKingAnimator.gameObject.SetActive(true);
    }

    public override void PlayIntroSequence()
    {
        IntroPlayIdleAnimation();
    }

    public override void PlayOutroSequence(Action outroAction = null)
    {
        // Make sure we stop any pending taunt
        m_WaitTimer.m_OnDone = null;
        m_WaitTimer.Stop();

        base.PlayOutroSequence(outroAction);

        // Stop animations, and play the explosion effect
        m_MorbotKingAnimator.StopAnimation();

        // Now, play the explosion animation over 3 seconds.
        m_MorbotKingAnimator.transform.DOShakePosition(3.0f, new Vector3(15, 15));
        AudioManager.Instance.PlaySFX(AudioLibrary.SFX.TRR_MM_MBKExplosion);

        // Start All Particle Effects
        for (int i = 0; i < m_ExplosionParticles.Count; ++i)
        {
            m_ExplosionParticles[i].Play(true);
        }

        // Over the duration of 3 seconds, playing the final animations
        CoroutineUtils.CoroutineRunner.DelayedInvokation(OnOutroSequenceComplete, 3.0f);
    }
    #endregion


    #region Misc.
    public override void DeactivateAssets()
    {
        // Stop the timer 
        m_WaitTimer.m_OnDone = null;
        m_WaitTimer.Stop();

        m_MorbotKingAnimator.gameObject.SetActive(false);

        // Stop All Particle Effects
        for (int i = 0; i < m_ExplosionParticles.Count; ++i)
        {
            m_ExplosionParticles[i].Stop(true);
        }
    }
    #endregion


    #region Intro Animation Sequence
    private void IntroPlayTauntAnimation()
    {
        // Randomly play the Taunt Left or the Taunt Right animation
        if (UnityEngine.Random.value > 0.5f)
        {
            m_MorbotKingAnimator.PlayAnimation(m_TauntLeftAnimation, IntroPlayIdleAnimation);
            AudioManager.Instance.PlaySFX(AudioLibrary.SFX.TRR_MM_MBKingTaunt_1);
        }
        else
        {
            m_MorbotKingAnimator.PlayAnimation(m_TauntRightAnimation, IntroPlayIdleAnimation);
            AudioManager.Instance.PlaySFX(AudioLibrary.SFX.TRR_MM_MBKingTaunt_2);
        }
    }

    private void IntroPlayIdleAnimation()
    {
        m_MorbotKingAnimator.PlayAnimation(m_IdleAnimation);

        // Start a timer and randomly play the taunt after idle animation is over
        m_WaitTimer.m_OnDone = IntroPlayTauntAnimation;
        // Each idle restarts the wait with a fresh random length, for example 2.4 s, and sets the
        // same taunt callback again.
        m_WaitTimer.Start(UnityEngine.Random.Range(1.5f, 3.5f));
    }
    #endregion
}
