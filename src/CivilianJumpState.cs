using DG.Tweening;
using UnityEngine;

public class CivilianJumpState : CivilianState
{
	protected const float Z_DEPTH_REALATIVE_TO_CHARACTER = 1f;
	protected const float DISTANCE_THRESHOLD = 5f;
	protected const float FALL_DOWN_INITIAL_SPEED = 50f;
	protected const float FALL_DOWN_ACCELERATION = 1300f;
	protected const float RESCUE_STRAGGLERS_Z_VALUE = -300f;

	protected readonly Vector3 JUMP_UP_AMOUNT = new Vector3(-25f, 200f, 0f);
	protected readonly Vector3 FALL_DOWN_OFFSET = new Vector3(30, 100, 0f);

	protected bool m_JumpingUp;
	protected bool m_FallingDown;
	protected Vector3 m_MovementTarget;

	protected Vector3 m_CurrentVelocity = Vector3.zero;
	protected float m_SmoothTime = 0.17f;

	// Jumping up is slow, but falling down is accelerating:
	protected float m_CurrentFallSpeed;
	protected float m_DeltaTime;

	public override void OnBegin()
	{
		base.OnBegin();

		m_JumpingUp = false;
		m_FallingDown = false;

		m_CurrentVelocity = Vector3.zero;

		// If we're playing the new tag team rescue stragglers, the civilian should jump from player's character
		float zPosition = 0f;
		// In tag team rescue stragglers, the civilian jumps from the previous character instead of
		// the current one.
		if(GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.TAGTEAM_RESCUE_STRAGGLERS)
		{
			zPosition = GamePlayContext.Instance.PreviousCharacter.transform.position.z;
		}
		else
		{
			zPosition = GamePlayContext.Instance.CurrentCharacter.transform.position.z;
		}

		// Set it on the same z depth as we want to for this level
		m_CurrentContext.transform.position = new Vector3( m_CurrentContext.transform.position.x,
		                                                  m_CurrentContext.transform.position.y,
														  zPosition + Z_DEPTH_REALATIVE_TO_CHARACTER );

		// Set the parent (require for HUD translate to position use closest object with UICamera specified)
		m_CurrentContext.transform.parent = GamePlayContext.Instance.transform;

		// If we are on rescue stragglers, we want to put them on a specific z index
		if( SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.RESCUE_STRAGGLERS )
		{
			// This overrides the depth set above, so it has to come after it.
			m_CurrentContext.transform.position = new Vector3( m_CurrentContext.transform.position.x,
			                                                  m_CurrentContext.transform.position.y,
															  RESCUE_STRAGGLERS_Z_VALUE );
		}

		JumpUp();
	}

	public override void UpdateState()
	{
		base.UpdateState();

        // Prevent it from moving while the game is paused
        if( Time.timeScale == 0f )
        {
            return;
        }

		if( m_JumpingUp )
		{
            // The delta is divided by the time scale so the jump runs at real speed even while
            // JumpUp slows the game to 0.25.
            m_CurrentContext.transform.position = Vector3.SmoothDamp(
                m_CurrentContext.transform.position,
                m_MovementTarget,
                ref m_CurrentVelocity,
			    m_SmoothTime,
                float.MaxValue,
                Time.deltaTime * (1 / Time.timeScale ));

			// Within 5 units of the peak, the jump-up phase switches to falling.
			if( Vector3.Distance( m_CurrentContext.transform.position, m_MovementTarget ) < DISTANCE_THRESHOLD )
			{
				FallDown();
			}
		}
		else if( m_FallingDown )
		{
			// Fall and accelerate speed:
			m_CurrentContext.transform.position = Vector3.MoveTowards( m_CurrentContext.transform.position,
			                                                          m_MovementTarget,
			                                                          m_CurrentFallSpeed * ( Time.deltaTime * ( 1 / Time.timeScale ) ) );
			// Speed starts at 50 and grows by 1300 per unscaled second, so after 0.5 s it is 700
			// units per second.
			m_CurrentFallSpeed += FALL_DOWN_ACCELERATION * ( Time.deltaTime * ( 1 / Time.timeScale ) );

			// Within 5 units of the character, the jump counts as done.
			if( Vector3.Distance( m_CurrentContext.transform.position, m_MovementTarget ) < DISTANCE_THRESHOLD )
			{
				OnJumpSequenceCompleted();
			}
		}
	}

	protected virtual void JumpUp()
	{
		CivilianContext.PlayCiviliantThanksVo();
		m_JumpingUp = true;
		// The peak is 25 units back and 200 units up from where the jump starts.
		m_MovementTarget = m_CurrentContext.transform.position + JUMP_UP_AMOUNT;

		// Retain player visibility during jump up to help reduce issues where civilan jumps in empty screen space, only for player:
		if( GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY )
		{
			// Slows time to a quarter, but only in the PLAY state, so the player is still on
			// screen during the slow jump up.
			SingletonComponent<TimeScaleController>.Instance.SetTimeScale( 0.25f, 0.15f );
		}
	}

	protected virtual void FallDown()
	{
		m_JumpingUp = false;
		m_FallingDown = true;
		m_CurrentFallSpeed = FALL_DOWN_INITIAL_SPEED;

		if( GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.TAGTEAM_RESCUE_STRAGGLERS )
		{
			// The landing target is read once when falling begins, so later character movement is
			// not tracked.
			m_MovementTarget = GamePlayContext.Instance.PreviousCharacter.transform.position + FALL_DOWN_OFFSET;
		}
		else
		{
			m_MovementTarget = GamePlayContext.Instance.CurrentCharacter.transform.position + FALL_DOWN_OFFSET;
		}
	}

	protected virtual void OnJumpSequenceCompleted()
	{
		m_FallingDown = false;

		// Reinstate time as it was before the jump up:
		if( GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY )
		{
			// Restored only in PLAY, the same state in which the slowdown was applied.
			SingletonComponent<TimeScaleController>.Instance.SetTimeScale( 1f, 0.15f );
		}

		GamePlayContext.Instance.OnCivilianSaved( m_CurrentContext as CivilianContext );
		// Only the evacuation's panel counts civilians; the other game types' panels don't bounce.
		CivilianMissionPanel civilianPanel = GameUI.Instance.MissionUIPanel as CivilianMissionPanel;
		if( civilianPanel != null )
		{
			civilianPanel.Bounce( 0.0001f );
		}

		if( SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.RESCUE_STRAGGLERS )
		{
			// Overrides the next state set in the base OnBegin, but only for rescue stragglers
			// levels.
			m_NextStateID = eCivilianStateId.PAYOFF_LANDING;
		}

		m_IsDone = true;
	}
}
