/*
 * Sub-state that, once its middle phase starts, drags the character along the catch setup's path
 * for one second and then raises the caught event. It clears any queued swipe on begin, and its
 * end handling is overridden to do nothing.
 */
using UnityEngine;
using System.Collections;

public class CatchMorbotSubState : CharacterSubState {

	private const float PLAYER_FOLLOW_PATH_DURATION = 1f; // s
	private const float PLAYER_MORBOT_COLLISION_PATH_RATIO = 0.9f; 

	private CatchMorbotSetup MyCatchMorbotSetup { get { return (GamePlayContext.Instance as GamePlayContextCatchBaddies).CatchMorbotSetup; } }

	public override void OnBegin () {
		base.OnBegin();

		Character.QueuedSwipe = GameEnums.eSwipe.NONE;
	}

	protected override void PlayMiddleAnimation () {
		base.PlayMiddleAnimation ();

		StartCoroutine(PlayerFollowPath(PLAYER_FOLLOW_PATH_DURATION));
	}
		
	protected override void OnEndAnimationFinished () {}

	public override void OnEnd () {}


	private IEnumerator PlayerFollowPath(float duration) {
		float timeLeft = duration;
		float ratio = 0f;

		// Depth is pinned to the anchor's z once, and each path point then keeps that z.
		Vector3 newZPosition = Character.transform.position;
		newZPosition.z = MyCatchMorbotSetup.MorbotAnchor.position.z;
		Character.transform.position = newZPosition;

		// Ends once ratio reaches 0.9 or time runs out. With 0.1 s frames, the tenth frame places
		// the character at 0.9 along the path and the loop exits.
		while(timeLeft > 0f && ratio < PLAYER_MORBOT_COLLISION_PATH_RATIO) {
			ratio = (duration - timeLeft) / duration;

			Vector3 newPosition = MyCatchMorbotSetup.Path.GetPointOnPath(ratio);
			newPosition.z = Character.transform.position.z;
			Character.transform.position = newPosition;

			timeLeft -= Time.deltaTime;
			yield return null;
		}

		Character.OnCharacterCaughtMorbot.SafeInvoke();
	}

}
