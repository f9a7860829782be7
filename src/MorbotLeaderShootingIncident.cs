/*
 * A stationary lane incident that is hit by a projectile. SetStartPosition places it at its lane's
 * character anchor, and Init keeps it from moving and prepares the target hint. The caller then
 * sets the warning duration, which plays the hint, and calls LaunchProjectile. When the projectile
 * arrives, OnProjectileHit stops the hint, arms the collider, lets the incident move and shakes
 * the camera.
 */
using UnityEngine;
using DG.Tweening;

public class MorbotLeaderShootingIncident : Incident
{
    private const float DEFAULT_PROJECTILE_ARRIVAL_TIME = .5f;

    [SerializeField]
    [Header("Target Sprite Parameters")]
    protected TargetHint m_TargetHint = null;

    [SerializeField]
    [Header("Incident Projectile Parameters")]
    protected IncidentProjectile m_IncidentProjectile = null;

    #region Public Methods

    public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier, bool moveOnInit = true, GameEnums.eLane defaultLane = GameEnums.eLane.NONE)
    {
        base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier, moveOnInit, defaultLane);

        m_Move = false;

        m_TargetHint.Initialize(m_Lane.LaneType);

        if (m_IncidentProjectile != null)
        {
            // Shifts the projectile far from its placed position until LaunchProjectile sets it.
            m_IncidentProjectile.gameObject.transform.position += new Vector3(9999, 9999, 0);
        }
    }

    /// <summary>
    /// Lane changes are ignored, so the incident's lane stays fixed once it is placed.
    /// </summary>
    public override void OnCharacterChangedLane(GameEnums.eLane activatedLaneType)
    {

    }

    /// <summary>
    /// Since this incident can have testing incident warning duration made by a game designer. This method will be called from outside of the class to set indicent warning duration.
    /// Each incident that extens Morbot Leader Shooting Incident can have different life cycle. 
    /// </summary>
    /// <param name="duration"></param>
    public virtual void SetIncidentWarningDuration(float duration)
    {
        m_TargetHint.PlayHint(duration);
    }

    /// <summary>
    /// Last part is to launch a projector to its start position.
    /// </summary>
    /// <param name="projectileStartPosition"></param>
    public virtual void LaunchProjectile(Vector3 projectileStartPosition)
    {
        m_IncidentProjectile.transform.position = projectileStartPosition;
        m_IncidentProjectile.MoveTo(projectileStartPosition, m_TargetHint.transform, DEFAULT_PROJECTILE_ARRIVAL_TIME);
        // The handler removes itself on arrival, so each launch is handled once.
        m_IncidentProjectile.m_OnMovementDoneDelegate += OnProjectileHit;
    }
    #endregion

    #region Protected Methods

    protected override void PlaceOnLane(GameEnums.eLane defaultLane)
    {
        // Any lane passed in is discarded and NONE is used instead, so the requested lane never
        // reaches the base placement.
        defaultLane = GameEnums.eLane.NONE;
        base.PlaceOnLane(defaultLane);

        // The collider stays off until the projectile hits.
        m_Collider.enabled = false;
    }

    protected override void SetStartPosition()
    {
        this.transform.parent = m_Lane.transform;

        Vector3 characterAnchorWorldPosition = m_Lane.CharacterAnchor.position;
        // Y and z come from the anchor's local position plus the offset, while x is matched in
        // world space below.
        float newPosY = m_Lane.CharacterAnchor.localPosition.y + POSITION_OFFSET_FROM_CHARACTER_ANCHOR.y;
        float newPosZ = m_Lane.CharacterAnchor.localPosition.z + POSITION_OFFSET_FROM_CHARACTER_ANCHOR.z;

        this.transform.position = new Vector3(characterAnchorWorldPosition.x, 0, 0);
        // This runs after the world-x assignment, so the local y and z replace the zeros set there
        // and the offset's x is added in local space.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x + POSITION_OFFSET_FROM_CHARACTER_ANCHOR.x, newPosY, newPosZ);
    }

    protected override void SelfDestroy(bool characterHit)
    {
        base.SelfDestroy(characterHit);
    }
    #endregion

    #region Private Methods
    private void OnProjectileHit()
    {
        m_IncidentProjectile.m_OnMovementDoneDelegate -= OnProjectileHit;
        m_TargetHint.StopHint();
        m_Collider.enabled = true;
        m_Move = true;

        MiniGameCameraHandler.Instance.ShakeCamera(m_Duration, m_Strength, 1, Ease.OutQuart);
    }

    #endregion
}
