/*
 * Runs a civilian state as an optional start, loop and end animation, then marks it done; the file
 * also defines the typed state ids. OnBegin starts the chain. The start animation's completion
 * callback moves on to the loop animation, and an empty animation name skips straight to the next
 * step. OnEnd plays the end animation, and its callback sets m_IsDone. The collision and
 * special-mode hooks do nothing here, so subclasses can override them to end the state early.
 */
using UnityEngine;

public class CivilianState : State
{
	/// <summary>
	/// Copied into StateId in Awake.
	/// </summary>
	[TypeSafeEnum( typeof( eCivilianStateId ) )] public string m_CivilianStateId;

	// Defines the animation to play for the start, loop and end of this state:
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_StartAnimation;
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_LoopAnimation;
	[SerializeField] protected AnimationDataController.PlayerAnimationData m_EndAnimation;

	/// <summary>
	/// OnBegin copies this into NextStateID each time the state begins, resetting the next state to
	/// this serialized default.
	/// </summary>
	[SerializeField] [TypeSafeEnum( typeof( eCivilianStateId ) )] protected string m_OnEndState;

	public CivilianContext CivilianContext
	{
		// Null when the current context is not a CivilianContext, because of the as-cast.
		get { return m_CurrentContext as CivilianContext; }
	}

	protected virtual void Awake()
	{
		StateId = m_CivilianStateId;
	}

	public override void OnBegin()
	{
		base.OnBegin();

		PlayStartAnimation();

		NextStateID = m_OnEndState;
	}

	public override void OnEnd()
	{
		PlayEndAnimation();
	}

	public virtual void OnCollisionWithBot()
	{
	}

	public virtual void OnCollisionWithObstacle()
	{
	}

	public virtual void OnCharacterSpecialModeActivation()
	{
	}

	protected virtual void PlayStartAnimation()
	{
		if( !string.IsNullOrEmpty( m_StartAnimation.m_AnimationName ) )
		{
			// IE the opening door needs to finish before civilian runs into his cockpit in the stadium level:
			CivilianContext.AnimationController.PlayAnimation( m_StartAnimation, OnStartAnimationFinished, true );
		}
		else
		{
			// With no start animation, the loop step runs at once, inside OnBegin itself.
			OnStartAnimationFinished();
		}
	}

	protected virtual void PlayLoopingAnimation()
	{
		if( !string.IsNullOrEmpty( m_LoopAnimation.m_AnimationName ) )
		{
			// No completion callback is passed, so the looping animation on its own never finishes
			// the state.
			CivilianContext.AnimationController.PlayAnimation( m_LoopAnimation, null, true );
		}
		else
		{
			// Skip loop and complete state
			PlayEndAnimation();
		}
	}

	protected virtual void PlayEndAnimation()
	{
		if( !string.IsNullOrEmpty( m_EndAnimation.m_AnimationName ) )
		{
			CivilianContext.AnimationController.PlayAnimation( m_EndAnimation, OnEndAnimationFinished, true );
		}
		else
		{
			// With no end animation, the state finishes immediately.
			m_IsDone = true;
		}
	}

	protected virtual void OnStartAnimationFinished()
	{
		PlayLoopingAnimation();
	}

	protected virtual void OnEndAnimationFinished()
	{
		m_IsDone = true;
	}
}

public class eCivilianStateId : TypeSafeEnum
{
	public static implicit operator eCivilianStateId( string value )
	{
		// The as-cast gives null when ImplicitOperator's result is not an eCivilianStateId.
		return ImplicitOperator( value ) as eCivilianStateId;
	}

	public static readonly eCivilianStateId HELP = new eCivilianStateId();
	public static readonly eCivilianStateId JUMP = new eCivilianStateId();
	public static readonly eCivilianStateId RUNNING = new eCivilianStateId();
	public static readonly eCivilianStateId COCKPIT_LANDING = new eCivilianStateId();
	public static readonly eCivilianStateId PAYOFF_LANDING = new eCivilianStateId();
	public static readonly eCivilianStateId COCKPIT_IDLE = new eCivilianStateId();
	public static readonly eCivilianStateId COCKPIT_COLLISION = new eCivilianStateId();
	public static readonly eCivilianStateId COCKPIT_CHEERING = new eCivilianStateId();
}
