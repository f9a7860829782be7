/*
 * A lane incident that strikes a lightning bolt at the character's x position on its lane. Init
 * hides the bolt, shows the target hint, records the start and impact points and holds movement
 * for half a second. Once the base has moved the incident past the impact point, UpdatePosition
 * plays the bolt and calls OnImpact. The bolt's first impact-done callback then disarms the
 * collider.
 */
using UnityEngine;
using DG.Tweening;
using CoroutineUtils;

public class LightningBoltsIncident : Incident
{
    [SerializeField]
    protected LightningBolt m_LightningBolt = null;

    [SerializeField]
    protected TargetHint m_TargetHint = null;

    protected Vector3 m_StartPoint;
    protected Vector3 m_ImpactPoint;
    protected float m_TotalDistanceTravel;
    protected bool m_LightningShown;//To true, when lightning bolt part is enabled and visible.

    protected Tweener m_TargetTween = null;

    #region Public Methods

    public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier, bool moveOnInit = true, GameEnums.eLane defaultLane = GameEnums.eLane.NONE)
    {
        base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier, moveOnInit, defaultLane);

        // The collider stays off until the strike, so the incident cannot hit the character while
        // it approaches.
        m_Collider.enabled = false;

        m_LightningBolt.Init();
        m_LightningBolt.m_OnImpactDone += OnImpactDone;

        if (m_Impact != null)
        {
            m_Impact.Init();
        }

        m_TargetHint.Initialize(m_Lane.LaneType);
        m_TargetHint.PlayHint(0.0f);
        m_LightningShown = false;

        m_StartPoint = this.transform.position;
        m_ImpactPoint = new Vector3(m_Lane.CharacterAnchor.position.x, m_StartPoint.y, m_StartPoint.z);
        m_TotalDistanceTravel = m_StartPoint.x - m_ImpactPoint.x;

        StopMovement();

        CoroutineRunner.DelayedInvokation(StartMovement, 0.5f);
    }

    //This is like have not to have collider system.
    public override void ActivateCollider()
    {

    }

    //This is like have not to have collider system.
    public override void DeactivateCollider()
    {
        if (m_IsDestroyed)
        {
            base.DeactivateCollider();
        }
    }
    #endregion

    #region Overriden Methods

    protected override void UpdatePosition()
    {
        base.UpdatePosition();

        if (!m_LightningShown)
        {
            // This is the share of the distance still to go. With start x 1000, impact x 200 and
            // current x 600 it is 400 / 800 = 0.5. At or past x 200 it is zero or below, and the
            // m_LightningShown flag makes the strike fire once.
            float distanceSpan = (transform.position.x - m_ImpactPoint.x) / m_TotalDistanceTravel;

            if (distanceSpan <= 0.0f)
            {
                m_LightningShown = true;
                m_LightningBolt.transform.position = new Vector3(m_ImpactPoint.x, transform.position.y, m_LightningBolt.transform.position.z);
                m_LightningBolt.Play();

                OnImpact();
            }
        }
        else//This is required to make lightning bolt stay put with moving lightning bolt incidents (Lightning bolt impact position should never change)
        {
            m_LightningBolt.transform.position = new Vector3(m_ImpactPoint.x, transform.position.y, m_LightningBolt.transform.position.z);
        }
    }

    #endregion

    #region Protected Methods

    protected virtual void OnImpact()
    {
        m_TargetHint.StopHint();

        // The strike can only hurt a character on the same lane. On any other lane the incident
        // removes itself without a character hit and shakes the UI.
        if (GamePlayContext.Instance.CurrentLane.LaneType == m_Lane.LaneType)
        {
            m_Collider.enabled = true;
        }
        else
        {
            SelfDestroy(false);

            GameUI.Instance.Shake();
        }
    }

    protected virtual void OnImpactDone(LightningBolt lighningBolt)
    {
        // Unsubscribing here means only the first impact-done notification is handled, even though
        // the bolt raises one per animation.
        m_LightningBolt.m_OnImpactDone -= OnImpactDone;
        m_Collider.enabled = false;
    }
    #endregion
}
