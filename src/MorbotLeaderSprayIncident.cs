/*
 * A Morbot leader incident that attacks with a flame thrower instead of a projectile.
 * LaunchProjectile triggers the flame thrower from the start position toward the target hint on
 * this lane. The flame thrower's start callback stops the hint, and its done callback lets the
 * incident move and raises OnAttackDone.
 */
using System;
using UnityEngine;

public class MorbotLeaderSprayIncident : MorbotLeaderShootingIncident
{
    [SerializeField]
    protected FlameThrower m_FlameThrower = null;

    protected Action m_OnAttackDone = null;

    #region Public Methods

    /// <summary>
    /// Write-only, and assigning replaces any earlier handler instead of adding to it.
    /// </summary>
    public Action OnAttackDone { set { m_OnAttackDone = value; } }

    #endregion

    #region MonoBehaviour

    void OnDestroy()
    {
        m_OnAttackDone = null;
    }

    public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier, bool moveOnInit = true, GameEnums.eLane defaultLane = GameEnums.eLane.NONE)
    {
        base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier, moveOnInit, defaultLane);

        m_FlameThrower.Initialize(OnSprayAttackDone, OnSprayAttackStarted);
        m_TargetHint.Initialize(m_Lane.LaneType);
    }

    #endregion

    #region OverridedMethods

    public override void OnCharacterChangedLane(GameEnums.eLane activatedLaneType)
    {

    }

    /// <summary>
    /// This does not call the base, so the projectile and its hit handler are not used.
    /// </summary>
    public override void LaunchProjectile(Vector3 projectileStartPosition)
    {
        m_FlameThrower.TriggerFlameThrower(projectileStartPosition, m_TargetHint.transform.position, m_Lane);
    }
    #endregion

    #region Protected Methods

    protected void OnSprayAttackStarted()
    {
        m_TargetHint.StopHint();
    }

    protected void OnSprayAttackDone()
    {
        m_Move = true;
        m_OnAttackDone.SafeInvoke();
    }

    #endregion
}
