/*
 * Runs the raptor leap as a coroutine sequence. Charge plays the flying particles and the start,
 * transition and loop animations for 0.7 s. TriggerLanding then plays the transition-to-end
 * animation, shakes the camera and sweeps the landing special's collider from the start anchor
 * toward the end anchor for 0.5 s, before ending the special and the base state. m_IsPlaying
 * covers the whole sequence and m_IsCharging only the charge, and OnEnd reads them to choose
 * between cutting into the landing and tearing down at once.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using TelraTia.BudgeAnimations;

public class RaptorAttackSubState : UsingSpecialPowerSubState
{
    private const float ACCELERATION_DURATION = 0.25f;
    private const float DEACCELERATION_DURATION = 0.05f;
    private const float LANDING_TIME = 0.5f;

    #region Attributes
    [Header("Extra Animations")]

    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_TransitionToLoopAnimation;
    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_TransitionToEndAnimation;

    [Header("Stream")]
    [SerializeField]
    protected PrimalLeapLandingSpecial m_PrimalLeapLanding;

    [SerializeField]
    protected ParticleSystem m_FlyingParticleSystem;

    [Header("Stream Movement")]
    [SerializeField]
    protected Transform m_StartPointAnchor;
    [SerializeField]
    protected Transform m_EndPointAnchor;

    [Header("Screen Shake Parameters")]
    [SerializeField]
    private float m_ScreenShakeAmount = 14f;
    [SerializeField]
    private float m_ScreenShakeDuration = 0.25f;
    [SerializeField]
    private int m_ScreenShakeLoops = 1;

    protected bool m_IsInit = false;

    protected Coroutine m_TriggerLandingCoroutine;

    protected Coroutine m_ChargeCoroutine;

    protected bool m_IsPlaying;

    protected bool m_IsCharging;

    #endregion

    #region WaitIfPaused
    protected WaitIfPaused m_WaitIfPaused = new WaitIfPaused(true);
    #endregion

    #region Unity API
    protected override void Awake()
    {
        //Stop the flying FX in case the awake is called
        m_FlyingParticleSystem.Stop(true);
        base.Awake();
    }
    #endregion

    #region State API
    /// <summary>
    /// Ends the power before the base lane change runs, then flags the sub-state done.
    /// </summary>
    public override void OnChangeLane()
    {
        OnEnd();
        base.OnChangeLane();
        m_IsDone = true;
    }

    /// <summary>
    /// Charge is started before base.OnBegin, and a Unity coroutine runs up to its first yield at
    /// once, so m_IsPlaying and m_IsCharging are already true when the base begins.
    /// </summary>
    public override void OnBegin()
    {
        if (!m_IsInit)
        {
            Init();
        }

        m_ChargeCoroutine = StartCoroutine(Charge());
        base.OnBegin();
    }

    /// <summary>
    /// While the sequence plays, ForceStop turns an ongoing charge into an early landing and
    /// base.OnEnd waits for the end of TriggerLanding; if the landing is already running, nothing
    /// happens here and it finishes on its own. Otherwise every coroutine stops and the special and
    /// base state end at once.
    /// </summary>
    public override void OnEnd()
    {
        if (m_IsPlaying)
        {
            ForceStop();
        }
        else
        {
            StopAllCoroutines();
            OnSpecialEnded();
            base.OnEnd();
        }
    }

    /// <summary>
    /// Left empty, so finishing the end animation triggers nothing here; completion comes from
    /// m_IsDone set in TriggerLanding and in the end-animation callback.
    /// </summary>
    protected override void OnEndAnimationFinished()
    {
    }
    #endregion

    #region Utils
    /// <summary>
    /// Takes the pooled special registered for BUMBLEBEE, parents it under the character's
    /// special-power anchor and resets its transform; runs only on the first begin.
    /// </summary>
    protected void Init()
    {
        m_PrimalLeapLanding = SpecialPoolController.Instance.GetSpecialForCharacter(GameEnums.eCharacters.BUMBLEBEE) as PrimalLeapLandingSpecial;
        m_PrimalLeapLanding.transform.SetParent(Character.CharacterAnchors.SpecialPowerAnchor);
        m_PrimalLeapLanding.transform.Reset();

        m_IsInit = true;
    }

    protected void ForceStop()
    {
        if (m_IsCharging)//We stop the charge, but we play the Landing
        {
            if (m_ChargeCoroutine != null)
                StopCoroutine(m_ChargeCoroutine);
            m_FlyingParticleSystem.Stop(true);
            StartCoroutine(TriggerLanding());
        }
    }

    protected void OnSpecialEnded()
    {
        m_PrimalLeapLanding.StopSpecial();
        m_FlyingParticleSystem.Stop(true);
    }

    protected IEnumerator TriggerLanding()
    {
        // Cleared first so a later ForceStop cannot start a second landing.
        m_IsCharging = false;

        float timer = 0.0f;
        float duration = LANDING_TIME;
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        float ratio = 0.0f;
        Vector3 lookAtPoint = Vector3.zero;


        bool transitionAnimationFinished = false;
        // The collider sweep waits for this transition; its callback then starts the end audio and
        // the end animation, whose own completion sets m_IsDone.
        Character.AnimationController.PlayAnimation(m_TransitionToEndAnimation, () =>
         {
             transitionAnimationFinished = true;
             StartSFX(m_EndAudioClip, false);
             Character.AnimationController.PlayAnimation(m_EndAnimation, () => { m_IsDone = true; }, true);
         }, true);

        while (!transitionAnimationFinished)
        {
            yield return m_WaitIfPaused;
        }

        MiniGameCameraHandler.Instance.ShakeCamera(m_ScreenShakeDuration, m_ScreenShakeAmount, m_ScreenShakeLoops, Ease.Linear);
        m_PrimalLeapLanding.ActivateCollider();
        m_PrimalLeapLanding.Collider.transform.SetParent(transform);
        m_PrimalLeapLanding.Collider.transform.eulerAngles = Vector3.zero;
        m_PrimalLeapLanding.StartSpecial(m_StartPointAnchor);

        // Anchors are re-read each frame with z pinned to the special's depth. The collider width
        // is half the distance covered so far, and its position sits half its world width past
        // start.x. For example, with start.x 0 and end.x 400 at one height, ratio 0.5 puts the
        // point at 200 and gives a collider width of 100.
        while (timer < duration)
        {
            start = m_StartPointAnchor.position;
            start.z = m_PrimalLeapLanding.transform.position.z;
            end = m_EndPointAnchor.position;
            end.z = m_PrimalLeapLanding.transform.position.z;
            ratio = timer / duration;

            lookAtPoint = Vector3.Lerp(start, end, ratio);

            timer += Time.deltaTime;
            m_PrimalLeapLanding.Collider.size = new Vector2(Vector3.Distance(start, lookAtPoint) * 0.5f, 150.0f);
            lookAtPoint.x = start.x + m_PrimalLeapLanding.Collider.bounds.extents.x;
            m_PrimalLeapLanding.SetColliderPosition(lookAtPoint);
            yield return m_WaitIfPaused;
        }

        OnSpecialEnded();
        m_IsPlaying = false;
        m_IsDone = true;
        base.OnEnd();
    }

    protected IEnumerator Charge()
    {
        m_IsPlaying = true;
        m_IsCharging = true;
        m_FlyingParticleSystem.Play(true);

        float timer = 0.0f;
        float powerDuration = 0.7f;

        // Nested callbacks chain the start, transition-to-loop and loop animations; the loop keeps
        // playing until TriggerLanding plays the transition to the end.
        Character.AnimationController.PlayAnimation(m_StartAnimation, () =>
          {
              Character.AnimationController.PlayAnimation(m_TransitionToLoopAnimation, () =>
              {
                  Character.AnimationController.PlayAnimation(m_LoopAnimation, null, true);
              }, true);
          }, true);
        while (timer < powerDuration)
        {
            timer += Time.deltaTime;
            yield return m_WaitIfPaused;
        }
        m_FlyingParticleSystem.Stop(true);
        yield return StartCoroutine(TriggerLanding());
    }


    /// <summary>
    /// Only plays the start sound; the animations are driven by Charge.
    /// </summary>
    protected override void PlayStartAnimation()
    {
        AudioManager.Instance.PlaySFX(m_StartAudioClip);
    }

    protected override void PlayMiddleAnimation()
    {
    }

    /// <summary>
    /// Stops the start sound instead of playing an animation; the end animation is played from
    /// TriggerLanding.
    /// </summary>
    protected override void PlayEndAnimation()
    {
        AudioManager.Instance.StopSFX(m_StartAudioClip);
    }
    #endregion
}
