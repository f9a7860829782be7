/*
 * Runs a timed dig. OnBegin records the character's position and starts a 0.5 s offset timer and a
 * 2 s duration timer, both advanced from UpdateState. When the offset timer fires, the character
 * goes underground: its colliders are turned off and looping particles and sound play. DigOut runs
 * when the duration timer ends or, while underground, on an action press or lane change. It
 * restores the colliders, moves the character to the offset point, plays the end animation and
 * tweens the character back to where it dug in. The state is marked done when that end animation
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DiggingPowerSubState : UsingSpecialPowerSubState
{
    private const float DIG_VFX_OFFSET_DURATION = 0.5f;
    /// <summary>
    /// Added to the dig-in position to get the point where the character resurfaces; digging in at
    /// x = 100 puts it back up at x = 450.
    /// </summary>
    protected readonly Vector3 DIG_OUT_OFFSET = new Vector3(350, 0, 0);

    [SerializeField]
    protected List<ParticleSystem> m_DigLoops = new List<ParticleSystem>();
    [SerializeField]
    protected List<ParticleSystem> m_DigOut = new List<ParticleSystem>();

    protected Vector3 m_DigInPosition;
    protected Vector3 m_DigOutPosition;

    private bool m_IsInit;
    private bool m_IsSpecialDone;
    /// <summary>
    /// Set true only when the offset timer fires, so it decides whether a cancel can dig out.
    /// </summary>
    private bool m_IsUnderground;

    protected Timer m_PowerDurationTimer = new Timer(2f);
    protected Timer m_DigVFXOffsetTimer = new Timer(DIG_VFX_OFFSET_DURATION);


    public override void OnBegin()
    {
        base.OnBegin();

        // Callbacks and pause handling are wired once, and the same timers are reused on every
        // later activation.
        if (!m_IsInit)
        {
            m_DigVFXOffsetTimer.m_OnDone = PlayDigInVFX;
            m_PowerDurationTimer.m_OnDone = OnPowerUpDurationTimerEnded;

            m_DigVFXOffsetTimer.IsHandlingPauseManager = true;
            m_PowerDurationTimer.IsHandlingPauseManager = true;

            m_IsInit = true;
        }
        
        DigIn();

        m_IsSpecialDone = false;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        m_PowerDurationTimer.Update();
        m_DigVFXOffsetTimer.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();

        // Stopping both timers keeps a pending dig-in or dig-out callback from firing after the
        // state has ended.
        m_PowerDurationTimer.Stop();
        m_DigVFXOffsetTimer.Stop();
    }

    public override void OnActionPress()
    {
        CancelDigDSequence();
    }

    public override void OnChangeLane()
    {
        CancelDigDSequence();
    }

    protected override void PlayMiddleAnimation()
    {
    }

    protected void OnPowerUpDurationTimerEnded()
    {
        DigOut();
    }

    protected void CancelDigDSequence()
    {
        // Before the offset timer fires, the character is still above ground, so early presses and
        // lane changes do nothing and the 2 s timer keeps running.
        if (m_IsUnderground)
        {
            // Stopping the duration timer keeps it from calling DigOut a second time.
            m_PowerDurationTimer.Stop();

            DigOut();
        }
    }

    protected void DigIn()
    {
        // If the character is already underground, the position and timers are left as they are,
        // but the start sound still plays.
        if (!m_IsUnderground)
        {
            m_DigInPosition = Character.transform.position;
            m_DigOutPosition = m_DigInPosition + DIG_OUT_OFFSET;

            m_PowerDurationTimer.Start(2f);
            m_DigVFXOffsetTimer.Start(DIG_VFX_OFFSET_DURATION);
        }
        
        StartSFX(m_StartAudioClip);
    }

    protected void DigOut()
    {
        // Turns back on the colliders that PlayDigInVFX turned off.
        Character.CharacterState.EnableColliders(true);
        m_IsUnderground = false;

        // The character jumps to the offset point, then the iTween move below carries it back to
        // the dig-in position over 1 second.
        Character.transform.position = m_DigOutPosition;
        Character.AnimationController.PlayAnimation(m_EndAnimation, OnDigOutAnimationDone, true);

        StartSFX(m_EndAudioClip);
        StopSFXLoop();

        for (int i = 0; i < m_DigLoops.Count; i++)
        {
            m_DigLoops[i].Stop();
        }

        for (int i = 0; i < m_DigOut.Count; i++)
        {
            m_DigOut[i].Play();
        }
        
        Hashtable jumpParam = new Hashtable();
        jumpParam.Add("position", m_DigInPosition);
        jumpParam.Add("time", 1f);

        iTween.MoveTo(Character.gameObject, jumpParam);
    }

    protected void PlayDigInVFX()
    {
        m_IsUnderground = true;
        Character.CharacterState.EnableColliders(false);

        for (int i = 0; i < m_DigLoops.Count; i++)
        {
            m_DigLoops[i].Play();
        }
        
        StartSFX(m_LoopAudioClip, true);
    }

    protected void OnDigOutAnimationDone()
    {
        // The state is done when the end animation finishes, not when the dig-out begins.
        m_IsDone = true;

        if (m_IsSpecialDone)
        {
            OnSpecialDone();
        }
    }
}
