/*
 * Base sub-state that plays a start, a loop and an end phase of animation and sound, then flags
 * itself done. OnBegin measures the three clips and plays the start phase, whose finish starts the
 * loop phase. A non-looping loop clip, or a missing one, leads on to the end phase, whose finish
 * sets m_IsDone. Input events look up a serialized next sub-state id; a non-NONE id sets it as
 * NextStateID and marks the state done, and the owning CharacterState then switches to it.
 */
using UnityEngine;


public class CharacterSubState : State {

	#region CONSTANTS
	/// <summary>
	/// Every sub-state plays and stops its looping sound under this one tag.
	/// </summary>
	protected const string LOOPING_SFX_TAG = "SubStateLoopAudio";
	#endregion CONSTANTS
	
	#region PUBLIC_VARIABLES
	/// <summary>
	/// When false, an input that changes sub-state clears m_PlayEndSFX.
	/// </summary>
	public bool m_PlaySFXOnAction;
	#endregion PUBLIC_VARIABLES
	 
	#region PRIVATE_VARIABLES
	[Header("StateId")]
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_CharacterSubStateID;
	[Header("Animation")]
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_StartAnimation;
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_LoopAnimation;
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_EndAnimation;
	protected float m_StartAnimationTime;
	protected float m_LoopAnimationTime;
	protected float m_EndAnimationTime;
	[Header("SFX")]
	[SerializeField] protected AudioClip m_StartAudioClip;
	[SerializeField] protected AudioClip m_LoopAudioClip;
	[SerializeField] protected AudioClip m_EndAudioClip;
	//Action
	[Header("Action")]
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnActionPress;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnActionHold;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnActionRelease;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnChangeLane;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnSpecialActivated;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnSpecialPress;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnSpecialDone;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnHitObstacle;
	[SerializeField][TypeSafeEnum(typeof(eCharacterSubStateId))] protected string m_OnEndState;
	/// <summary>
	/// Set by Interrupt. It makes PlayEndAnimation skip the end clip and finish at once.
	/// </summary>
	protected bool m_ForcedInterruption;
	protected bool m_PlayEndSFX = true;
	#endregion PRIVATE_VARIABLES
	 
	#region PROPERTIES
	public Character Character{ get{ return m_CurrentContext as Character; }}
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	protected virtual void Awake () { StateId = m_CharacterSubStateID; }
	public override void OnBegin() {
		base.OnBegin();
		
		m_ForcedInterruption = false;
		
		// The lengths are measured on every begin, before any phase plays.
		m_StartAnimationTime = Character.AnimationController.GetAnimationLength(m_StartAnimation);
		m_LoopAnimationTime = Character.AnimationController.GetAnimationLength(m_LoopAnimation);
		m_EndAnimationTime = Character.AnimationController.GetAnimationLength(m_EndAnimation);

		PlayStartAnimation();
		
		// This is the default next sub-state when the phases finish on their own; input handlers
		// overwrite it through SetSubState.
		NextStateID = m_OnEndState;

		if(Character.OnCharacterSubStateBeginDelegate != null) {
			Character.OnCharacterSubStateBeginDelegate.Invoke(m_CharacterSubStateID);
		}
		// The sub-state receives animator notifications until OnEnd unregisters it.
		Character.AnimationController.Animator.RegisterObserver(this);
	}
	
	public override void OnEnd () {
		Character.AnimationController.Animator.UnregisterObserver(this);
		m_ForcedInterruption = false;
		base.OnEnd();
		
		StopSFXLoop();
	}
	#endregion UNITY_CALLBACKS
	 
	#region PUBLIC_METHODS
	public virtual void OnActionPress () {
		// Interrupt runs before SetSubState, so an end phase reached before the switch skips its
		// clip.
		Interrupt(m_OnActionPress);
		SetSubState(m_OnActionPress);
	}

	public virtual void OnActionHold () {
		// Holding changes the sub-state without marking an interruption.
		SetSubState(m_OnActionHold);
	}
	
	public virtual void OnActionRelease () {
		Interrupt(m_OnActionRelease);
		SetSubState(m_OnActionRelease);
	}

	public virtual void OnChangeLane () {
		Interrupt(m_OnChangeLane);
		SetSubState(m_OnChangeLane);
	}
	
	public virtual void OnObstacleHitted () {
		Interrupt(m_OnHitObstacle);
		SetSubState(m_OnHitObstacle);
	}
	
	public virtual void OnSpecialActivated () {
		Interrupt(m_OnSpecialActivated);
		SetSubState(m_OnSpecialActivated);
	}
	
	public virtual void OnSpecialPress () {
		Interrupt(m_OnSpecialPress);
		SetSubState(m_OnSpecialPress);
	}
	
	public virtual void OnSpecialDone () {
		Interrupt(m_OnSpecialDone);
		SetSubState(m_OnSpecialDone);
	}
	#endregion PUBLIC_METHODS
	 
	#region PROTECTED_METHODS
	protected virtual void PlayStartAnimation () {
		if(!string.IsNullOrEmpty(m_StartAnimation.m_AnimationName)) {
			// With no start clip, the loop phase begins right away, inside this same call.
			Character.AnimationController.PlayAnimation(m_StartAnimation, OnStartAnimationFinished);
		} else {
			OnStartAnimationFinished();
		}
		StartSFX(m_StartAudioClip, false);
	}
	
	protected virtual void PlayMiddleAnimation () {
		if(!string.IsNullOrEmpty(m_LoopAnimation.m_AnimationName)) {
			// A non-looping loop clip leads on to the end phase when it finishes. A looping clip
			// plays until an input replaces the sub-state.
			if(!m_LoopAnimation.m_Loop){
				Character.AnimationController.PlayAnimation(m_LoopAnimation, PlayEndAnimation);
			} else {
				Character.AnimationController.PlayAnimation(m_LoopAnimation);
			}
		}
		StartSFX(m_LoopAudioClip, true);

		// Force end animation if loop animation doesn't play
		if(string.IsNullOrEmpty(m_LoopAnimation.m_AnimationName)) {
			PlayEndAnimation();
		}
	}
	
	protected virtual void PlayEndAnimation () {
		StartSFX(m_EndAudioClip, false);
		StopSFXLoop();
		
		m_PlayEndSFX = true;
		
		// An interrupted state, or one without an end clip, finishes at once: m_IsDone is set
		// without playing the end animation.
		if(!string.IsNullOrEmpty(m_EndAnimation.m_AnimationName) && !m_ForcedInterruption) {
			Character.AnimationController.PlayAnimation(m_EndAnimation, OnEndAnimationFinished);
		} else {
			OnEndAnimationFinished();
		}
	}
	
	protected virtual void OnStartAnimationFinished () { PlayMiddleAnimation (); }
	protected virtual void OnEndAnimationFinished () {
		m_IsDone = true;
	}
	
	protected virtual void SetSubState (eCharacterSubStateId subState) {
		// NONE and null are both ignored and the state keeps running; null also logs a warning.
		if(subState != eCharacterSubStateId.NONE && subState != null) {
			NextStateID = subState;
			if(!m_PlaySFXOnAction){
				m_PlayEndSFX = false;
			}
			// Done plus a NextStateID is the condition that CharacterState.UpdateState waits for
			// before it switches.
			m_IsDone = true;
		}

		if(subState == null) {
			Debug.LogWarning("SetSubState parameter subState is null");
		}
	}
	
	protected virtual void StartSFX (AudioClip clip, bool looping) {
		if(clip != null) {
			if(looping) {
				AudioManager.Instance.PlayLoopingSFX(LOOPING_SFX_TAG, clip);
			} else {
				AudioManager.Instance.PlaySFX(clip);
			}
		}
	}
	
	protected void StopSFXLoop () {
		// Nothing is stopped when this sub-state has no loop clip.
		if(m_LoopAudioClip != null) {
			AudioManager.Instance.StopLoopingSFX(LOOPING_SFX_TAG);
		}
	}
	
	protected void Interrupt (string nextSubState) {
		if(nextSubState != eCharacterSubStateId.NONE) {
			// Hitting an obstacle also drops any queued swipe.
			if(nextSubState == eCharacterSubStateId.HITTING_OBSTACLE || nextSubState == eCharacterSubStateId.HITTING_OBSTACLE_JUMP) {
				Character.QueuedSwipe = GameEnums.eSwipe.NONE;
			}
			m_ForcedInterruption = true;
		}
	}
	#endregion PROTECTED_METHODS
	 
	#region EVENTS_OBSERVER_Pattern
	public override void OnNotify(ISubject subject, object args) {
		base.OnNotify(subject, args);
	}
	#endregion EVENTS_OBSERVER_Pattern
}
