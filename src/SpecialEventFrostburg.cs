using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The morbot leader event: the leader flies in, then charges and fires a number of attacks at the
/// character's lane (shots or sprays); after the last one it is hit and flies off.
/// </summary>
public class SpecialEventFrostburg : SpecialEvent
{
    #region Members
    [Header("Morbot Leader")]
    [SerializeField]
    protected SpecialEventMorbotController m_SpecialEventMorbotController = null;
    [SerializeField]
    protected List<MorbotLeaderShootingIncident> m_AttackPrefabs = new List<MorbotLeaderShootingIncident>();
    [SerializeField]
    protected int m_NumberOfAttacks = 4;
    [SerializeField]
    protected float m_ChargeDuration = 1.5f;
    [SerializeField]
    protected float m_DelayBetweenAttacks = 2f;

    protected MorbotLeaderShootingIncident m_CurrentAttack;
    protected int m_AttacksDone;
    protected Timer m_AttackTimer = new Timer(0f);
    protected bool m_IsCharging;
    #endregion

    #region Properties
    public SpecialEventMorbotController SpecialEventMorbotController { get { return m_SpecialEventMorbotController; } }
    #endregion

    #region Unity Life Cycle
    protected virtual void Update()
    {
        m_AttackTimer.Update();
    }
    #endregion

    #region Public Methods
    public override void Init()
    {
        base.Init();
        m_SpecialEventMorbotController.Initialize();
    }

    /// <summary>
    /// The leader's own flight in is the intro; its end hands over to the play state.
    /// </summary>
    public override void PlayIntro()
    {
        m_OnSpecialEventIntroBeginDelegate.SafeInvoke(this);
        m_SpecialEventMorbotController.m_OnIntroFinished = OnLeaderIntroFinished;
        m_SpecialEventMorbotController.StartIntroSequence();
    }

    public override void Begin()
    {
        base.Begin();
        m_AttacksDone = 0;
        // The pause menu and the fail popup stop the attacks with the run.
        m_AttackTimer.IsHandlingPauseManager = true;
        m_AttackTimer.m_OnDone = OnAttackTimerDone;
        m_AttackTimer.Start(m_DelayBetweenAttacks);
    }

    public override void OnCharacterChangeLane(GameEnums.eLane activatedLaneType)
    {
        base.OnCharacterChangeLane(activatedLaneType);
        m_SpecialEventMorbotController.UpdateHoverPosition();
        if (m_CurrentAttack != null)
        {
            m_CurrentAttack.OnCharacterChangedLane(activatedLaneType);
        }
    }
    #endregion

    #region Protected Methods
    protected virtual void OnLeaderIntroFinished()
    {
        m_SpecialEventMorbotController.m_OnIntroFinished = null;
        OnIntroEnd();
    }

    /// <summary>
    /// Alternates between charging an attack and firing it, until all attacks are done.
    /// </summary>
    protected virtual void OnAttackTimerDone()
    {
        if (m_IsCharging)
        {
            Fire();
            m_AttackTimer.Start(m_DelayBetweenAttacks);
        }
        else if (m_AttacksDone < m_NumberOfAttacks)
        {
            ChargeAttack();
            m_AttackTimer.Start(m_ChargeDuration);
        }
        else
        {
            OnEnd();
        }
    }

    protected virtual void ChargeAttack()
    {
        MorbotLeaderShootingIncident prefab = m_AttackPrefabs[m_AttacksDone % m_AttackPrefabs.Count];
        m_CurrentAttack = Instantiate(prefab);
        m_CurrentAttack.transform.parent = transform;
        m_CurrentAttack.Init(MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT),
                             MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT),
                             SpeedController.Instance.GetSpeedMultiplier());
        m_CurrentAttack.SetIncidentWarningDuration(m_ChargeDuration);

        m_SpecialEventMorbotController.ChargeShot(m_ChargeDuration, m_CurrentAttack);
        m_IsCharging = true;
    }

    protected virtual void Fire()
    {
        m_IsCharging = false;
        m_AttacksDone++;
        m_SpecialEventMorbotController.m_OnProjectileFired += m_CurrentAttack.LaunchProjectile;
        m_SpecialEventMorbotController.SetReadyShoot();
    }

    /// <summary>
    /// After its last attack the leader is hit and goes down.
    /// </summary>
    protected override void OnEnd()
    {
        m_AttackTimer.Stop();
        m_SpecialEventMorbotController.StopChargingShot();
        m_SpecialEventMorbotController.PlayOutro();
        base.OnEnd();
    }
    #endregion
}
