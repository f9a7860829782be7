/*
 * A character mode that owns a list of sub-states and runs one of them at a time. UpdateState
 * switches to the next sub-state once the current one is done and names a next id, then updates
 * whichever sub-state is current. Input events are forwarded to the current sub-state, which
 * chooses its successor through its own serialized ids. OnBegin picks the first sub-state, sets
 * the mode's next state and enables its colliders. ChangeState only flags the mode as done with a
 * new next id.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CharacterState : State {
	 
	#region PUBLIC_VARIABLES

	[Header("State")]
	[SerializeField][TypeSafeEnum(typeof(eCharacterStateId))] protected string m_CharacterStateID;
	[SerializeField][TypeSafeEnum(typeof(eCharacterStateId))] protected string m_OnChangeState;
	[SerializeField][Tooltip("Adjust the relative height of the character for the current state.")] protected Vector3 m_StateOffset;

	[Header("SubState")]
	[ReadOnly][SerializeField] protected State m_CurrentSubState;
	protected string m_PreviousSubStateId;

	[SerializeField] protected List<State> m_SubStates;

	[SerializeField] protected List<Collider2D> m_ModeStateColliders = new List<Collider2D>();

	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_StartSubState = eCharacterSubStateId.RUNNING;

	[SerializeField] protected float m_BaseScale = 1f;

	[Header("Transition Speed")]
	[SerializeField] private float m_SpeedChangeTransitionDuration = 0.33f;

	#endregion PUBLIC_VARIABLES

	#region PROPERTIES
	public Character Character{ get{ return m_CurrentContext as Character; }}
	public CharacterSubState CurrentSubState{ get{ return m_CurrentSubState as CharacterSubState; }  set{ m_CurrentSubState = value; }}
	public string PreviousSubStateId { get { return m_PreviousSubStateId; } }
	/// <summary>
	/// Returns m_OnChangeState, the id that OnBegin puts into NextStateID.
	/// </summary>
	public eCharacterStateId VehiculeChangeToType { get{ return m_OnChangeState; } }
	public List<Collider2D> Colliders { get { return m_ModeStateColliders; } }
	public float BaseScale { get { return m_BaseScale; } }
	public Vector3 StateOffset { get { return m_StateOffset; } }
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	protected virtual void Awake () { StateId = m_CharacterStateID; }
	public override void UpdateState () {
		base.UpdateState();
		if(m_CurrentSubState != null) {
			// While paused, the sub-state is neither advanced nor updated, though base.UpdateState
			// has already run.
			if(PauseManager.Instance.IsPaused) return;
			// A done sub-state whose next id is NONE stays current and keeps being updated.
			if(m_CurrentSubState.IsDone && m_CurrentSubState.NextStateID != eCharacterSubStateId.NONE) {
				SetCurrentSubState(m_CurrentSubState.GetNextStateId());
			}
			// Checked again because SetCurrentSubState leaves null when the id matches no
			// sub-state.
			if(m_CurrentSubState != null) {
				m_CurrentSubState.UpdateState();
			}
		}
	}
	public override void LateUpdateState () {
		base.LateUpdateState();
		if(PauseManager.Instance.IsPaused) return;
		
		if(m_CurrentSubState != null) {
			m_CurrentSubState.LateUpdateState();
		}
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		if(m_SubStates != null) {
			m_SubStates.Clear();
			m_SubStates = null;
		}
	}
	#endregion UNITY_CALLBACKS
	 
	#region PUBLIC_METHODS
	public virtual void SetCurrentSubState(string stateId) {
		if(m_CurrentSubState != null) {
			// Read before OnEnd, which may clear the current sub-state (SPECIAL_DONE does).
			m_PreviousSubStateId = m_CurrentSubState.StateId;
			m_CurrentSubState.OnEnd();
		}
		// An unknown id gives null, which leaves the mode with no sub-state until the next
		// SetCurrentSubState.
		m_CurrentSubState = GetSubState(stateId);
		if(m_CurrentSubState != null) {
			m_CurrentSubState.OnBegin();
		}
	}
	public virtual void AssignContextToAllSubStates () {
		// Null entries are removed in place. idx steps back so the element shifted into that slot
		// is not skipped.
		for (int idx = 0; m_SubStates != null && idx < m_SubStates.Count; idx++) {
			if(null != m_SubStates[idx]) {
				m_SubStates[idx].AssignContext(CurrentContext);
			} else {
				m_SubStates.RemoveAt(idx); idx--;
			}
		}
	}
	public virtual State GetSubState (string stateId) {
		// Linear search that returns the first sub-state with that id, or null. It expects
		// AssignContextToAllSubStates to have removed the null entries already.
		for (int idx = 0; m_SubStates != null && idx < m_SubStates.Count; idx++) {
			if (m_SubStates[idx].StateId == stateId) {
				return m_SubStates[idx];
			}
		}

		return null;
	}
	
	public override void OnBegin () {
		// Without a previous state, the mode starts in JUMPING_OUT_BRIDGE instead of
		// m_StartSubState.
		if(this.Character.PreviousStateId != null) {
			SetCurrentSubState(m_StartSubState);
		} else {
			SetCurrentSubState(eCharacterSubStateId.JUMPING_OUT_BRIDGE);
		}
		
		NextStateID = m_OnChangeState;
		EnableColliders(true);

		// In SPECIAL_MODE, right swipe is enabled unless the context is GamePlayContextFtux, where
		// it is left unchanged. Every other mode disables it.
		if(m_CharacterStateID == eCharacterStateId.SPECIAL_MODE.ToString()) {
			if(!(GamePlayContext.Instance is GamePlayContextFtux)) {
				GameUI.Instance.TouchController.EnableRightSwipe();
			}
		} else {
			GameUI.Instance.TouchController.DisableRightSwipe();
		}

		base.OnBegin();
	}

	public virtual void ChangeSpeed(float speed = 1f) {
		// Speeding up eases with OutBack, and slowing down or keeping the same speed eases with
		// InBack. Going from 1 to 1.3 picks OutBack.
		Ease ease = Ease.InBack;
		if(speed > SpeedController.Instance.GetSpeedMultiplier()) {
			ease = Ease.OutBack;
		}

		SpeedController.Instance.SetSpeedMultiplier(speed, m_SpeedChangeTransitionDuration, ease, true);
	}
	
	public override void OnEnd () {
		base.OnEnd();
		if(m_CurrentSubState != null) {
			// Ending the mode also ends its sub-state and clears it, so UpdateState skips all
			// sub-state work until the next OnBegin.
			CurrentSubState.OnEnd();
		}
		CurrentSubState = null;
		
		EnableColliders(false);
	}
	
	public virtual void OnActionPress () {
		// The input handlers expect a current sub-state, meaning they must run between OnBegin and
		// OnEnd.
		CurrentSubState.OnActionPress();
	}

	public virtual void OnHold () {
		CurrentSubState.OnActionHold();
	}

	public virtual void OnChangeLane () {
		CurrentSubState.OnChangeLane();
	}
	
	public virtual void OnObstacleHitted () {
		CurrentSubState.OnObstacleHitted();
	}
	
	public virtual void OnSpecialActivated () {
		CurrentSubState.OnSpecialActivated();
	}
	
	public virtual void OnSpecialPress () {
		CurrentSubState.OnSpecialPress();
	}
	
	public virtual void OnSpecialDone () {
		CurrentSubState.OnSpecialDone();
	}
	
	public virtual void ChangeState(eCharacterStateId newMode) {
		// Only flags the change: the switch happens wherever this state's done flag and next id
		// are polled.
		m_NextStateID = newMode;
		m_IsDone = true;
	}

	public virtual void EnableColliders(bool enable = true) {
	    for(int i = 0; i < m_ModeStateColliders.Count; i++) {
			m_ModeStateColliders[i].enabled = enable;
		}
	}
	#endregion PUBLIC_METHODS
	 
	#region COROUTINES	 
	#endregion COROUTINES
	 
	#region PRIVATE_METHODS

	private void ChangeSpeedAfterOutPortal() {
		Character.OnJumpOutBridgeCompleteDelegate -= ChangeSpeedAfterOutPortal;
		
		ChangeSpeed(1f);
	}

	#endregion PRIVATE_METHODS
	 
	#region EVENTS_HANDLERS
	#endregion EVENTS_HANDLERS
	 
	#region EVENTS_OBSERVER_Pattern
	#endregion EVENTS_OBSERVER_Pattern
	 
	#region DEBUG_METHODS
	#endregion DEBUG_METHODS
}
