/*
 * Applies an obstacle hit unless the current character is invincible. It takes the hit duration
 * from the animation lengths, eases the speed down, tells OnCharacterHitObstacle listeners and
 * removes lives. It plays a voice-over outside the FTUX context, grants 0.3 s of invincibility and
 * clears the queued swipe. Speed is eased back when the end animation plays and again in OnEnd,
 * which also calls MakeVulnerable with 2.
 */
using DG.Tweening;
using UnityEngine;

public class HittingObstacleSubState : CharacterSubState
{
	protected float m_HittingTime;

	[SerializeField]
	protected float m_RatioSlowTime = 0.5f;

	[SerializeField]
	protected int m_LifeLostOnHit = 2;

	protected Ease m_ReturnToNormalSpeedEaseType = Ease.Linear;

	protected float m_ReturnToNormalSpeedTime = 0.5f;

	public override void OnBegin()
	{
		base.OnBegin();

		if (GamePlayContext.Instance.CurrentCharacter.IsInvincible)
		{
			// Calls base.OnEnd directly, so this class's OnEnd speed restore and MakeVulnerable
			// call are skipped for invincible characters.
			base.OnEnd();
			return;
		}

		SetStateTime();
		SlowTime();

		if (Character.OnCharacterHitObstacle != null)
			Character.OnCharacterHitObstacle(m_HittingTime);

		LoseLife();

		if (CurrentContext is GamePlayContextFtux == false)
		{
			// Outside special mode, a voice-over specific to the character is picked; in special
			// mode a generic one plays.
			if(GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId != (string)eCharacterStateId.SPECIAL_MODE)
			{
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetBotObstacleVO(GamePlayContext.Instance.CurrentCharacter.CharacterId));
			}
			else
			{
				VOController.PlayVoiceOver("OUCH_RANDOM");
			}
		}

		Character.MakeInvincible(0.3f);
		// Drops any swipe that was buffered before the hit.
		Character.QueuedSwipe = GameEnums.eSwipe.NONE;
	}
	
	public override void OnEnd()
	{
		Character.MakeVulnerable(2f);

		float originalSpeed = Character.GetSpeed(Character.CharacterState.StateId);
		// Speed is set back again here at one third of the normal return time, which is 0.5 / 3 ≈
		// 0.17 s with the defaults.
		SpeedController.Instance.SetSpeedMultiplier(originalSpeed, m_ReturnToNormalSpeedTime / 3f, m_ReturnToNormalSpeedEaseType, true);

		base.OnEnd();
	}
	
	protected virtual void SetStateTime()
	{
		float startAnimationTime = Character.AnimationController.GetAnimationTime(m_StartAnimation);
		float loopAnimationTime = Character.AnimationController.GetAnimationTime(m_LoopAnimation);

		// The hit duration is the start plus loop animation lengths; for example 0.3 + 0.6 gives
		// 0.9 s, which is passed to OnCharacterHitObstacle listeners.
		m_HittingTime = startAnimationTime + loopAnimationTime;
	}

	protected virtual void SlowTime()
	{
		float originalSpeed = Character.GetSpeed(Character.CharacterState.StateId);
		SpeedController.Instance.SetSpeedMultiplier(originalSpeed * m_RatioSlowTime, 10f, Ease.InOutQuad, false);
	}

	protected virtual void ReturnToNormalSpeed()
	{
		float originalSpeed = Character.GetSpeed(Character.CharacterState.StateId);
		SpeedController.Instance.SetSpeedMultiplier(originalSpeed, m_ReturnToNormalSpeedTime, m_ReturnToNormalSpeedEaseType, true);
	}

	protected override void PlayEndAnimation()
	{
		ReturnToNormalSpeed();
		base.PlayEndAnimation();
	}

	protected override void OnEndAnimationFinished()
	{
		base.OnEndAnimationFinished();
	}

	protected virtual void LoseLife()
	{
		Character.RemoveLife(m_LifeLostOnHit);
	}
}
