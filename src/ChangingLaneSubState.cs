/*
 * Moves the character to the next lane over a fixed time. OnBegin scales the loop animation speed
 * to that time, sets a speed multiplier, reparents the character to the next lane's anchor and
 * starts SwitchLane, which lerps the local position to zero. Halfway through, the game context is
 * told to change lane. At the end, the collider tags and speed are restored and m_IsDone is set.
 * An obstacle hit stops the coroutine and does the same cleanup before the base handles it.
 */
using UnityEngine;

using System.Collections;
using DG.Tweening;

public class ChangingLaneSubState : CharacterSubState {
	
	#region PUBLIC_VARIABLES
	public const float MAX_HIGHT = 0;
	public const float CHANGE_LANE_TIME = 0.2f;
	public const float SPEED_MULTIPLYER = 1f;
	#endregion PUBLIC_VARIABLES
	 
	#region PRIVATE_VARIABLES
	protected float m_ChangeLaneTime = CHANGE_LANE_TIME;
	protected const float MOVE_UP_TIME_RATIO = 0.1f;
	[SerializeField] protected float m_MaxHeight;
	protected float m_Ratio;
	protected Lane m_NextLane;
	protected float m_StartHightCharacterPositionY;
	protected float m_CameraStartPositionY;
	[SerializeField] protected iTween.EaseType m_Easetype = iTween.EaseType.easeInOutQuart;
	protected Tweener m_ScaleTweener;
	protected Coroutine m_SwitchLaneCoroutine;
	protected WaitIfPaused m_WaitForEndOfFrame = new WaitIfPaused(true);
	#endregion PRIVATE_VARIABLES
	 
	#region PROPERTIES
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	public override void OnBegin () {
		m_LoopAnimation.m_Queued = false;
		// We want to adjust the loop animationn speed so it is consistent for different values of m_ChangeLaneTime.
		m_LoopAnimation.m_Speed = Character.AnimationController.Animator.GetAnimationClipLength(m_LoopAnimation.m_AnimationName) / m_ChangeLaneTime;
		m_EndAnimation.m_Queued = false;

		if(!Character.IsTransformSlowDownActive) {
			// Skipped while a transform slow-down is active, so this change does not replace that
			// slow-down's multiplier.
			SpeedController.Instance.SetSpeedMultiplier(GetNextSpeed(), 10f, Ease.InOutQuad, false);
		}

		if(Character.IsJumping) {
			// A jump in progress is stopped by its tween name, so it no longer moves the character
			// during the lane move.
			iTween.StopByName("CharacterJump");
		}

		base.OnBegin();
		
		InitChangeLane();

		// The handle is kept so StopLaneSwitch can cancel this coroutine on a new lane change or
		// an obstacle hit.
		m_SwitchLaneCoroutine = StartCoroutine(SwitchLane());
	}

	public override void OnEnd () {
		GamePlayContext.Instance.OnLaneChangeCompleted();
		base.OnEnd();
	}
	#endregion UNITY_CALLBACKS
	 
	#region PUBLIC_METHODS
	public override void OnObstacleHitted () {
		StopLaneSwitch();

		Character.QueuedSwipe = GameEnums.eSwipe.NONE;

		// Restores the tag that SwitchLaneStarted replaced, because OnChangeLaneDone never runs
		// once the coroutine is stopped.
		Character.Colliders.ForEach(x => x.gameObject.tag = "Player");
		m_NextLane = null;
		if(!Character.IsTransformSlowDownActive) {
			Character.CharacterState.ChangeSpeed(GetNextSpeed());
		}

		base.OnObstacleHitted();
	}
	#endregion PUBLIC_METHODS
	 
	#region COROUTINES
	protected override void PlayStartAnimation () {
		// We only want a start audio as we're using it to starts the loop.
		StartSFX(m_StartAudioClip, false);
	}

	protected override void OnStartAnimationFinished () {}

	/// <summary>
	/// Plays only the loop sound, and not as a loop. The loop animation itself is started from
	/// SwitchLane through base.PlayMiddleAnimation.
	/// </summary>
	protected override void PlayMiddleAnimation () {
		StartSFX(m_LoopAudioClip, false);
	}

	protected virtual void InitChangeLane() {
		// Cancels any switch still running, so two coroutines never move the character at once.
		StopLaneSwitch();
		
		m_NextLane = GamePlayContext.Instance.GetNextLane();
		
		GamePlayContext.Instance.InitChangeLane();
		
		// Reparenting first means that the lerp to local zero in SwitchLane slides the character
		// onto the new lane's anchor.
		Character.transform.parent = m_NextLane.CharacterAnchor;
	}

	protected IEnumerator SwitchLane() {
		base.PlayMiddleAnimation();
		
		m_CameraStartPositionY = MiniGameCameraHandler.Instance.GameCamera.transform.position.y;
		Vector3 initialPosition = Character.transform.localPosition;
		
		float time = 0;
		m_Ratio = 0;
		
		SwitchLaneStarted();
		
		bool isSetToNextLane = false;
		while(time < m_ChangeLaneTime) {
			m_Ratio = time / m_ChangeLaneTime;
			
			// The lane change fires once, on the first frame whose ratio is at least 0.5. With 0.2
			// s, that is the frame where the elapsed time first reaches 0.1 s.
			if(m_Ratio >= 0.5f && !isSetToNextLane) {
				isSetToNextLane = true;
				
				SetToNextLane();
			}
			
			time += Time.deltaTime;
			// The ratio is taken before time advances, so it never reaches 1 inside the loop. The
			// assignment after the loop sets the final position.
			Character.transform.localPosition =  Vector3.Lerp(initialPosition, Vector3.zero, m_Ratio); 
			
			yield return m_WaitForEndOfFrame;
		}
		
		Character.transform.localPosition = Vector3.zero;
		
		OnChangeLaneDone();
	}
	#endregion COROUTINES
	 
	#region PRIVATE_METHODS
	protected void SwitchLaneStarted() {
		// Colliders carry this tag only while switching. OnChangeLaneDone and OnObstacleHitted set
		// it back to "Player".
		Character.Colliders.ForEach(x => x.gameObject.tag = "PlayerTransforming");
	}
	
	protected virtual float GetNextSpeed() {
		// The speed for the current mode, used both for the multiplier at start and for the speed
		// change at the end.
		return Character.GetSpeed(Character.CharacterState.StateId);
	}
	
	protected virtual void OnChangeLaneDone() {
		Character.Colliders.ForEach(x => x.gameObject.tag = "Player");
		m_NextLane = null;
		if(!Character.IsTransformSlowDownActive) {
			Character.CharacterState.ChangeSpeed(GetNextSpeed());
		}

		// m_IsDone lets the owning CharacterState switch to the next sub-state on its next
		// UpdateState.
		m_IsDone = true;
	}

	protected virtual void SetToNextLane() {
		GamePlayContext.Instance.ChangeLane();
	}

	protected virtual void ScaleToLane(float transitionTime, eCharacterStateId nextStateID) {
		// Kills any earlier scale tween. Its OnKill callback nulls the field.
		if(m_ScaleTweener != null) m_ScaleTweener.Kill();

		// The target is the next state's BaseScale on every axis: a BaseScale of 1.5 tweens to
		// (1.5, 1.5, 1.5).
		m_ScaleTweener = Character.transform.DOScale(Vector3.one*(Character.GetState(nextStateID) as CharacterState).BaseScale, transitionTime).SetEase(Ease.InOutBack)
			.OnKill(() => { m_ScaleTweener = null; });
	}
	#endregion PRIVATE_METHODS
	 
	#region EVENTS_HANDLERS
	public override void OnSpecialPress () {
		base.OnSpecialPress ();

		// In SPECIAL_MODE a special press also queues a right swipe.
		if(Character.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE) {
			Character.QueuedSwipe = GameEnums.eSwipe.RIGHT;
		}
	}

	protected void StopLaneSwitch() {
		// The null check makes this a no-op when no switch is running.
		if(m_SwitchLaneCoroutine != null) {
			StopCoroutine(m_SwitchLaneCoroutine);
			m_SwitchLaneCoroutine = null;
		}
	}
	#endregion EVENTS_HANDLERS
	 
	#region EVENTS_OBSERVER_Pattern
	#endregion EVENTS_OBSERVER_Pattern
	 
	#region DEBUG_METHODS
	#endregion DEBUG_METHODS
}
