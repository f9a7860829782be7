/*
 * Obstacle hit while in the air. The character is tweened down to local height zero under the
 * shared jump tween name, and the end phase waits until that fall finishes. OnBegin also sets how
 * the speed returns to normal and, outside GamePlayContextFtux, plays a voice line.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HittingObstacleOnJumpSubState : HittingObstacleSubState {
	
	#region PUBLIC_VARIABLES
	#endregion PUBLIC_VARIABLES
	 
	#region PRIVATE_VARIABLES
	[SerializeField] protected float m_JumpSpeed = 100f;
	[SerializeField] protected iTween.EaseType m_EasetypeFalling = iTween.EaseType.easeInQuint;
	protected bool m_Falling;
	protected WaitIfPaused m_WaitIfPaused = new WaitIfPaused(false);
	#endregion PRIVATE_VARIABLES
	 
	#region PROPERTIES
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	public override void OnBegin () {
		base.OnBegin();
		// The base has already ended a hit on an invincible character: its jump lands on its own.
		if (!m_IsRunning) {
			return;
		}
		m_Falling = true;

		Fall();
		
		m_ReturnToNormalSpeedEaseType = Ease.InQuint;
		
		// The return to normal speed lasts as long as the end animation.
		m_ReturnToNormalSpeedTime = Character.AnimationController.GetAnimationTime(m_EndAnimation);
		if (!(CurrentContext is GamePlayContextFtux)) {
			// The bot character's own line plays outside SPECIAL_MODE, and a generic one plays in
			// it.
			if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId != eCharacterStateId.SPECIAL_MODE) {
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetBotObstacleVO(GamePlayContext.Instance.CurrentCharacter.CharacterId));
			} else {
				VOController.PlayVoiceOver("OUCH_RANDOM");
			}
		}

		Character.QueuedSwipe = GameEnums.eSwipe.NONE;
	}
	#endregion UNITY_CALLBACKS
	 
	#region PUBLIC_METHODS
	#endregion PUBLIC_METHODS
	 
	#region COROUTINES
	#endregion COROUTINES
	 
	#region PRIVATE_METHODS
	protected virtual void Fall() {
		// The running jump tween is stopped first. Reusing the same tween name lets
		// StopByName("CharacterJump") in ChangingLaneSubState cancel the fall too.
		iTween.StopByName("CharacterJump");
		
		Hashtable args = new Hashtable();
		args.Add("name", "CharacterJump");
		args.Add("y", 0);
		args.Add("easetype", m_EasetypeFalling);
		args.Add("time", m_HittingTime);
		args.Add("isLocal", true);
		// iTween calls OnFallDone on this object when the move completes, which ends the wait in
		// WaitForJumpFinished.
		args.Add("oncomplete", "OnFallDone");
		args.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(Character.gameObject, args);
	}
	
	protected virtual void OnFallDone () {
		Character.IsJumping = true;
		m_Falling = false;
	}
	
	protected override void PlayEndAnimation () {
		// The end phase is held back until the fall is done instead of playing at once.
		StartCoroutine(WaitForJumpFinished());
	}
	
	protected IEnumerator WaitForJumpFinished () {
		while(m_Falling) {
			yield return m_WaitIfPaused;
		}
		
		base.PlayEndAnimation();
	}
	#endregion COROUTINES
	 
	#region EVENTS_HANDLERS
	#endregion EVENTS_HANDLERS
	 
	#region EVENTS_OBSERVER_Pattern
	#endregion EVENTS_OBSERVER_Pattern
}
