/*
 * Shows a scaling shield for a 2 s power. At Awake, the shield anchor is hidden and its scene
 * scale stored. On OnBegin, the anchor is parented to the character's special power anchor and
 * grown from zero. When the timer, advanced in UpdateState, ends, the shield shrinks to zero, the
 * end animation plays and the anchor is hidden after that animation's length. Obstacle hits play a
 * particle effect and a three-step scale bounce. All scaling runs through ScaleShield coroutines,
 * which OnEnd stops before hiding the anchor.
 */
using UnityEngine;
using System.Collections;

public class LightningShieldPowerSubState : UsingSpecialPowerSubState
{
    private const float ACCELERATION_DURATION = 1f;

    [SerializeField]
    protected Transform m_Anchor;

    [SerializeField]
    protected float m_ShieldFadeInTime = 0.5f;

    [SerializeField]
    protected ParticleSystem m_ShieldHitParticleSystem;

    protected bool m_IsPlaying;

    [Header("Shield Bounce")]
    [SerializeField] private float m_BounceShieldTotalDuration = 1.2f;
    /// <summary>
    /// The bounce squashes to m_MinScale and overshoots to m_MaxScale, both as factors of the
    /// initial scale.
    /// </summary>
    [SerializeField] private float m_MinScale = 0.75f;
    [SerializeField] private float m_MaxScale = 1.1f;

    private WaitIfPaused m_WaitIfPaused = new WaitIfPaused(false);
    private Vector3 m_InitialLocalScale = Vector3.one;

    private Timer PowerUpTimer = new Timer(2.0f);

    protected override void Awake()
    {
        base.Awake();

        Initialize();
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (PowerUpTimer != null)
        {
            PowerUpTimer.Update();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ShieldHitParticleSystem = null;
    }

    public override void OnBegin()
    {
        base.OnBegin();

        ActivateLightningShield();
        // Assigned with = on each activation, so repeated OnBegin calls replace the callback
        // rather than stack it.
        PowerUpTimer.m_OnDone = DeactivateLightningShield;
        PowerUpTimer.Start();
    }

    public override void OnEnd()
    {
        base.OnEnd();

        // Stopping the coroutines cuts any fade or bounce short; the anchor is then hidden
        // directly.
        StopAllCoroutines();

        PowerUpTimer.Stop();
        m_Anchor.gameObject.SetActive(false);
        m_IsDone = true;
    }

    private void Initialize()
    {
        m_Anchor.gameObject.SetActive(false);
        // The scale set in the scene is kept as the base that every ScaleShield factor multiplies,
        // read before any Reset or fade changes it.
        m_InitialLocalScale = m_Anchor.localScale;
    }

    private void ActivateLightningShield()
    {
        m_IsPlaying = true;
        m_Anchor.SetParent(Character.CharacterAnchors.SpecialPowerAnchor);
        m_Anchor.Reset();
        m_Anchor.gameObject.SetActive(true);
        m_Anchor.localScale = Vector3.zero;

        // Grows from 0 to the stored initial scale over m_ShieldFadeInTime, which is 0.5 s by
        // default.
        FadeInLightningShield(m_ShieldFadeInTime);
    }

    private void DeactivateLightningShield()
    {
        m_IsPlaying = false;
        // The fade-out reuses the fade-in time.
        StartCoroutine(FadeOutLightningShield(m_ShieldFadeInTime));
    }

    private void FadeInLightningShield(float duration)
    {
        StartCoroutine(ScaleShield(0, 1, duration));
    }

    private IEnumerator FadeOutLightningShield(float duration)
    {
        yield return StartCoroutine(ScaleShield(1, 0, duration));

        // The end animation starts only once the shield has shrunk to zero, and the anchor is
        // hidden after that animation's length has passed.
        PlayEndAnimation();

        yield return new WaitForSeconds(Character.AnimationController.GetAnimationTime(m_EndAnimation));

        m_Anchor.gameObject.SetActive(false);
    }

    public override void OnObstacleHitted()
    {
        base.OnObstacleHitted();

        if (m_ShieldHitParticleSystem != null) { m_ShieldHitParticleSystem.Play(); }

        // A bounce started during a fade runs alongside it, and both write m_Anchor.localScale
        // each frame.
        StartCoroutine(BounceShield());
    }

    protected IEnumerator BounceShield()
    {
        // Each of the three steps takes a third of the total: 1.2 × 0.33 = 0.396 s, about 1.19 s
        // in all.
        float durationStepTime = m_BounceShieldTotalDuration * 0.33f;

        yield return StartCoroutine(ScaleShield(1, m_MinScale, durationStepTime));
        yield return StartCoroutine(ScaleShield(m_MinScale, m_MaxScale, durationStepTime));
        yield return StartCoroutine(ScaleShield(m_MaxScale, 1, durationStepTime));
    }

    protected IEnumerator ScaleShield(float fromScale, float toScale, float duration)
    {
        yield return m_WaitIfPaused;

        float timer = 0;

        while (timer < duration)
        {
            // The lerp factor is timer / duration; halfway through a 1 → 0.75 step, the shield is
            // at 0.875 times its initial scale.
            m_Anchor.localScale = m_InitialLocalScale * Mathf.Lerp(fromScale, toScale, timer / duration);

            timer += Time.deltaTime;

            yield return m_WaitIfPaused;
        }
    }
}
