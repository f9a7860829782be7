/*
 * Plays a timed flame jet from one point toward another, and through a linked trigger lets it hit
 * the player once the activation timer's callback enables the collider. Initialize must run first
 * and only once: it records the renderer's length scale, wires both timers' callbacks, mirrors the
 * shadow emitters and turns the collider off. TriggerFlameThrower aims the jet, starts every
 * particle system and a looping sound keyed by this instance's ID, and starts both timers, which
 * Update ticks each frame. The duration callback stops the effects, disables the collider, runs
 * onDone and stops the sound; the activation callback enables the collider and runs onFlameActive.
 */
using UnityEngine;
using System;

public class FlameThrower : MonoBehaviour
{
    [SerializeField] protected Transform m_FlameThrowerAimTransform = null;
    [Header("Jet Flames")]
    [SerializeField] protected ParticleSystem m_FireParticles = null;
    [SerializeField] protected ParticleSystem m_FireBackShadow = null;
    [SerializeField] protected ParticleSystemRenderer m_FireRenderer = null;
    [SerializeField] protected ParticleSystemRenderer m_FireBackRenderer = null;

    [Header("Flames Impact")]
    [SerializeField] protected ParticleSystem m_FireImpact = null;
    [SerializeField] protected ParticleSystem m_FireImpactShadow = null;

    [Header("Attributes")]
    [SerializeField] protected float m_FireDuration = 2f;

    protected Timer m_FlameDurationTimer = new Timer(0);
    /// <summary>
    /// Started with no argument on each shot; its callback is the only place the collider is turned
    /// on, so the jet cannot hit before it.
    /// </summary>
    protected Timer m_FlameTriggerActivation = new Timer(0.6f);

    [SerializeField] protected FlameThrowerTrigger m_FlameTrigger;

    protected Lane m_Lane;
    /// <summary>
    /// Read once in Initialize; each shot multiplies this stored value by plus or minus one, so
    /// repeated shots never compound the sign.
    /// </summary>
    protected float m_InitialParticleLength;
    protected Action m_OnDone;

    protected bool m_IsInit;

    protected readonly Vector3 IMPACT_LOCAL_OFFSET_IPAD = new Vector3(-500f,0,0);
    protected readonly float JET_LIFETIME_IPAD = 0.5f;

    protected void Update()
    {
        if (m_FlameDurationTimer != null)
        {
            m_FlameDurationTimer.Update();
        }

        if (m_FlameTriggerActivation != null)
        {
            m_FlameTriggerActivation.Update();
        }
    }

    private void OnDestroy() {
        m_OnDone = null;
    }

    public void Initialize(Action onDone, Action onFlameActive)
    {
        // Without this guard a second call would negate the shadow z offsets back and add the
        // impact offset again.
        if (m_IsInit)
        {
            return;
        }

        m_InitialParticleLength = m_FireRenderer.lengthScale;
        m_OnDone = onDone;

        // The sound is stopped with the same instance-ID string that TriggerFlameThrower used to
        // start it.
        m_FlameDurationTimer.m_OnDone = () =>
        {
            m_FireParticles.Stop();
            m_FireBackShadow.Stop();
            m_FireImpact.Stop();
            m_FireImpactShadow.Stop();

            if (m_FlameTrigger != null)
            {
                m_FlameTrigger.ActivateCollider(false);
            }

            m_OnDone.SafeInvoke();
            AudioManager.Instance.StopLoopingSFX(GetInstanceID().ToString(), true);
        };

        m_FlameTriggerActivation.m_OnDone = () =>
        {
            if (m_FlameTrigger != null)
            {
                m_FlameTrigger.ActivateCollider(true);
            }

            onFlameActive.SafeInvoke();
        };

        //necessary cause initially the system is fliiped
        m_FireBackShadow.transform.localPosition = new Vector3(m_FireBackShadow.transform.localPosition.x, m_FireBackShadow.transform.localPosition.y, -m_FireBackShadow.transform.localPosition.z);
        // The impact shadow's z is negated the same way as the back shadow's on the line above.
        m_FireImpactShadow.transform.localPosition = new Vector3(m_FireImpactShadow.transform.localPosition.x, m_FireImpactShadow.transform.localPosition.y, -m_FireImpactShadow.transform.localPosition.z);

        if (m_FlameTrigger != null)
        {
            m_FlameTrigger.ActivateCollider(false);
        }

		//IPAD
		if( HardwareManager.Instance.ScreenRatio <= 1.5f )
		{
			// Runs only when the screen ratio is 1.5 or less: the impact group's parent moves 500
			// units along negative local x and both jet emitters get a 0.5 start lifetime.
			m_FireImpact.transform.parent.localPosition += IMPACT_LOCAL_OFFSET_IPAD;
			m_FireParticles.startLifetime = JET_LIFETIME_IPAD;
			m_FireBackShadow.startLifetime = JET_LIFETIME_IPAD;
		}

        m_IsInit = true;
    }

    public void TriggerFlameThrower(Vector3 fromPos, Vector3 toPos, Lane lane = null)
    {
        AudioManager.Instance.PlayLoopingSFX(GetInstanceID().ToString(), "TRR_MB_Flamethrower_START", "TRR_MB_Flamethrower_LOOP", "TRR_MB_Flamethrower_END", 1f, true);

        toPos += new Vector3(0, 70f, 0);

        // The target is raised 70 units first. Example: from x = 0 to x = 300 gives xDir = -1, so
        // both renderers use the negated initial length scale.
        float xDir = (fromPos.x < toPos.x) ? -1f : 1f;
        m_FireRenderer.lengthScale = m_InitialParticleLength * xDir;
        m_FireBackRenderer.lengthScale = m_InitialParticleLength * xDir;

        // Converting to Vector2 drops z, so the aim's right axis lies in the x-y plane pointing
        // from fromPos to the raised target.
        Vector2 buff = toPos - fromPos;
        m_FlameThrowerAimTransform.transform.right = buff;
        m_FlameThrowerAimTransform.transform.position = fromPos;

        m_FireParticles.Play();
        m_FireBackShadow.Play();
        m_FireImpact.Play();
        m_FireImpactShadow.Play();

        m_FlameDurationTimer.Start(m_FireDuration);

        m_Lane = lane;

        // Without a trigger, neither the lane is passed on nor the activation timer started.
        if (m_FlameTrigger != null)
        {
            m_FlameTrigger.Lane = m_Lane;
            m_FlameTriggerActivation.Start();
        }
    }
}
