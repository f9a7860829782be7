using UnityEngine;

public class CivilianRunningState : CivilianState
{
	/// <summary>
	/// This constant is not used in the code shown.
	/// </summary>
	protected const float SAFETY_DISTANCE_IN_CASE_COLLISION_LAG = 125f;

	public override void UpdateState()
	{
		base.UpdateState();

		if( GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.TAGTEAM_RESCUE_STRAGGLERS ||
		    GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.OUTRO_RESCUE_STRAGGLERS )
		{
			if( !( CurrentContext as CivilianContext ).IsSaved )
			{
				// Checks which character is approaching the civilian:
				Character character = GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.TAGTEAM_RESCUE_STRAGGLERS ? GamePlayContext.Instance.PreviousCharacter : GamePlayContext.Instance.CurrentCharacter;
				// An unsaved civilian that falls behind the approaching character on x counts as
				// rescued even when no collision has fired.
				if( CurrentContext.transform.position.x < character.transform.position.x )
				{
					OnCollisionWithBot();
				}
			}
		}
	}

	public override void OnCollisionWithBot()
	{
		base.OnCollisionWithBot ();

		// If we're at the end of the level (rescue stragglers), remove them from the sequence controller, civilians are moving objects:
		SequenceController.Instance.RemoveMovingObject( m_CurrentContext.gameObject );

		m_IsDone = true;
	}
}
