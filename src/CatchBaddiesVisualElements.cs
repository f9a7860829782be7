/*
 * Visuals for the Catch Baddies game: Morbot animators and outro explosion particles. The intro
 * loops an animation on each Morbot. The outro stops them, shakes them for OUTRO_SEQUENCE_DURATION
 * (3 s) while the explosions play, and then calls the base OnOutroSequenceComplete, which hides
 * everything and passes control back through the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Main game component for Catch Baddies visuals.
/// </summary>
public class CatchBaddiesVisualElements : AnimatedVisualElements
{
	#region Variable Members
	[Header("Morbot Animation Related")]
	[SerializeField]
	private List<AnimationDataController> m_MorbotAnimators = new List<AnimationDataController>();
	[SerializeField]
	private AnimationDataController.PlayerAnimationData m_MorbotLoopingAnimationData = default(AnimationDataController.PlayerAnimationData);

	[Header("Effects")]
	[SerializeField]
	private List<ParticleSystem> m_OutroExplosions = new List<ParticleSystem>();
	#endregion

	public override GameEnums.eGameType GameType { get { return GameEnums.eGameType.CATCH_BADDIES; } }

	#region Outro Sequence
	private void OnDestroy()
	{
		if(m_OutroExplosions != null)
		{
			m_OutroExplosions.Clear();
			m_OutroExplosions = null;
		}
	}

	public override void ActivateAssets()
	{
		// Morbot enter screen
		for(int i = 0; i < m_MorbotAnimators.Count; i++)
		{
			m_MorbotAnimators[i].gameObject.SetActive(true);
		}
	}

	public override void DeactivateAssets()
	{
		// Reset Morbot
		for(int i = 0; i < m_MorbotAnimators.Count; i++)
		{
			m_MorbotAnimators[i].gameObject.SetActive(false);
		}

		// Reset Explosions
		for(int i = 0; i < m_OutroExplosions.Count; i++)
		{
			// Stop(true) also stops child particle systems, so replays start from a clean state.
			m_OutroExplosions[i].Stop(true);
		}
	}

	public override void PlayIntroSequence()
	{
		// Play looping animation
		for(int i = 0; i < m_MorbotAnimators.Count; i++)
		{
			m_MorbotAnimators[i].PlayAnimation(m_MorbotLoopingAnimationData, null, true);
		}
	}

	public override void PlayOutroSequence(System.Action outroAction = null)
	{
		// The base call must come first so the callback is stored before the delayed
		// OnOutroSequenceComplete reads it.
		base.PlayOutroSequence(outroAction);

		// Morbot fall
		for(int i = 0; i < m_MorbotAnimators.Count; i++)
		{
			m_MorbotAnimators[i].StopAnimation();
			// DOTween shake: 3 s long, strength 15 on x and y and none on z, vibrato 10,
			// randomness 90, no snapping, fading out toward the end. It runs as long as the delay
			// before the assets are reset.
			m_MorbotAnimators[i].transform.DOShakePosition(OUTRO_SEQUENCE_DURATION, new Vector3(15f, 15f), 10, 90f, false, true);
		}

		// Explosions
		for(int i = 0; i < m_OutroExplosions.Count; i++)
		{
			m_OutroExplosions[i].Play(true);
		}

		// Reset all assets
		CoroutineUtils.CoroutineRunner.DelayedInvokation(OnOutroSequenceComplete, OUTRO_SEQUENCE_DURATION);
	}
	#endregion
}
