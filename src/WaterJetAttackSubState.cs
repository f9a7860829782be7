/*
 * Runs the water-jet power. On begin it takes the pooled jet special, starts it with the shortest
 * particle lifetime and launches SetJet. That 2 s sweep aims the jet from the start anchor toward
 * the end anchor while lengthening particle lifetime, turning particle start rotation and
 * stretching the hit collider. When the sweep completes it ends the special and sets m_IsDone;
 * OnEnd stops the sweep early and ends the special itself.
 */
using System.Collections;
using UnityEngine;
using TelraTia.BudgeAnimations;

public class WaterJetAttackSubState : UsingSpecialPowerSubState
{
    #region Attributes
    [Header("Stream")]
    [SerializeField]
    protected WaterJetSpecial m_WaterJet;

    [Header("Stream Movement")]
    [SerializeField]
    protected Transform m_StartPointAnchor;
    [SerializeField]
    protected Transform m_EndPointAnchor;

    [Header("Stream ParticleSystem Modifiers")]
    [SerializeField]
    protected ParticleSystemInfo m_MinParticleInfo;
    [SerializeField]
    protected ParticleSystemInfo m_MaxParticleInfo;

    /// <summary>
    /// True from OnBegin until OnSpecialEnded.
    /// </summary>
    protected bool m_IsActive = false;

    protected bool m_IsInit = false;

    protected Coroutine m_SetJet;

    protected readonly Vector3 JET_INITIAL_ANGLE = new Vector3(0.0f, 90.0f, 0.0f);

    protected float JET_Y_ANGLE = 90.0f;

    protected WaitIfPaused m_WaitIfPaused = new WaitIfPaused(false);
    #endregion

    #region State API
    public override void OnBegin()
    {
        m_IsActive = true;

        if (!m_IsInit)
        {
            Init();
        }

        m_WaterJet.ActivateCollider();
        // The collider is moved under this sub-state's transform with its world rotation reset to
        // zero.
        m_WaterJet.Collider.transform.SetParent(transform);
        m_WaterJet.Collider.transform.eulerAngles = Vector3.zero;
        //Start the special ASAP to prevent stuttering in the animtion
        m_WaterJet.SetParticleLifeTime(m_MinParticleInfo.StartLifetime.Min);
        m_WaterJet.StartSpecial(null);
        m_SetJet = StartCoroutine(SetJet());
        base.OnBegin();
    }

    public override void OnEnd()
    {
        if (m_SetJet != null)
        {
            StopCoroutine(m_SetJet);
            m_SetJet = null;
        }

        OnSpecialEnded();
        base.OnEnd();
    }
    #endregion

    #region Utility
    /// <summary>
    /// Takes the pooled special registered for HEATWAVE, parents it under the special-power anchor
    /// and resets its transform; runs only on the first begin.
    /// </summary>
    protected void Init()
    {
        m_WaterJet = SpecialPoolController.Instance.GetSpecialForCharacter(GameEnums.eCharacters.HEATWAVE) as WaterJetSpecial;
        m_WaterJet.transform.SetParent(Character.CharacterAnchors.SpecialPowerAnchor);
        m_WaterJet.transform.Reset();

        m_IsInit = true;
    }

    protected void OnSpecialEnded()
    {
        m_WaterJet.StopSpecial();
        m_IsDone = true;
        m_IsActive = false;
    }

    protected IEnumerator SetJet()
    {
        float timer = 0.0f;
        float duration = 2.0f;
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        float ratio = 0.0f;
        float lifeTime = 1.0f;

        Vector3 lookAtPoint = Vector3.zero;

        m_WaterJet.ActivateCollider();

        while (timer < duration)
        {

            // Anchors are re-read every frame with z pinned to the jet's depth, so any anchor
            // movement is followed.
            start = m_StartPointAnchor.position;
            start.z = m_WaterJet.transform.position.z;
            end = m_EndPointAnchor.position;
            end.z = m_WaterJet.transform.position.z;

            ratio = timer / duration;

            lookAtPoint = Vector3.Lerp(start, end, ratio);

            m_WaterJet.transform.LookAt(lookAtPoint);

            //Using the initial scale of the currentLane to cancel the effects of the lane scale in the particle system
            lifeTime = Mathf.Lerp(m_MinParticleInfo.StartLifetime.Min, m_MaxParticleInfo.StartLifetime.Min, ratio)
                * GamePlayContext.Instance.CurrentLane.CharacterAnchor.transform.localScale.x;

            // For example, a min of 0.2, a max of 1.0 and ratio 0.5 give 0.6, and a lane anchor
            // scale of 0.8 turns that into 0.48.
            m_WaterJet.SetParticleLifeTime(lifeTime);

            timer += Time.deltaTime;

            // The collider width is half the distance swept so far, and its position is placed
            // half its world width past start.x.
            m_WaterJet.Collider.size = new Vector2(Vector3.Distance(start, lookAtPoint) * 0.5f, 150.0f);
            lookAtPoint.x = start.x + m_WaterJet.Collider.bounds.extents.x;
            m_WaterJet.SetColliderPosition(lookAtPoint);
            m_WaterJet.SetParticleStartRotation(Mathf.Lerp(m_MinParticleInfo.StartRotation.Min, m_MaxParticleInfo.StartRotation.Min, ratio));
            yield return m_WaitIfPaused;
        }

        OnSpecialEnded();

    }
    #endregion
}
