
/// <summary>
/// A landing sub-state. When the next state is jumping or changing lane, it calls
/// OnEndAnimationFinished directly instead of the base OnEnd.
/// </summary>
public class JumpLandingSubState : CharacterSubState
{
	public override void OnBegin()
	{ 
		base.OnBegin();
	}

	public override void OnEnd()
	{
		if ((GetNextStateId() == (string)eCharacterSubStateId.JUMPING) || (GetNextStateId() == (string)eCharacterSubStateId.CHANGING_LANE))
		{
			OnEndAnimationFinished();
		}
		else
		{
			base.OnEnd();
		}
	}
}
