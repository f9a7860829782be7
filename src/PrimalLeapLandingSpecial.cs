/*
 * Pairs landing particles with a hit collider. The collider starts disabled and is enabled only by
 * ActivateCollider. It is disabled again half a second after StopSpecial. The landing particles
 * play and stop with the special.
 */
using UnityEngine;
using System.Collections;

using CoroutineUtils;

public class PrimalLeapLandingSpecial : BaseSpecial
{
    [SerializeField]
    protected BoxCollider2D                     m_Collider = null;

    [Header("Additional Visual Effects")]
    [SerializeField]
    private ParticleSystem                      m_LandingParticles = null;

    public BoxCollider2D                        Collider { get { return m_Collider; } }

    protected virtual void Awake()
    {
        m_Collider.enabled = false;
    }

    public void ActivateCollider()
    {
        m_Collider.enabled = true;
    }    

    public override void StartSpecial(Transform anchor)
    {
        m_LandingParticles.Play(true);
        base.StartSpecial(anchor);
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        m_LandingParticles.Stop(true);

        // The collider stays active for 0.5 seconds after the special ends; here the coroutine
        // only ever switches it off.
        StartCoroutine(SetColliderActiveAfterLifetime(false));
    }

    public void SetColliderPosition(Vector3 position)
    {
        m_Collider.transform.position = position;
    }

    protected IEnumerator SetColliderActiveAfterLifetime(bool activate)
    {
        yield return new WaitForSeconds(0.5f);

        m_Collider.enabled = activate;
    }
}
