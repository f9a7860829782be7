using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stragglers loop an animation with particles, then fade to invisible over 3 seconds in the outro.
/// </summary>
public class RescueStragglersVisualElements : AnimatedVisualElements
{
	public override GameEnums.eGameType GameType { get { return GameEnums.eGameType.RESCUE_STRAGGLERS; } }

	[SerializeField]
	private AnimationDataController m_AnimationDataController;

	[SerializeField]
	private AnimationDataController.PlayerAnimationData m_LoopingAnimation;

	[SerializeField]
	private List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();

	private List<AlriLix> m_AnimatedSprites = new List<AlriLix>();

	private Coroutine m_AlphaTransitionCoroutine;

	#region Initialization
	protected override void Awake()
	{
		// Sprites are collected once at Awake; sprites added under the controller later are not
		// faded.
		m_AnimatedSprites.AddRange(m_AnimationDataController.GetComponentsInChildren<AlriLix>());

		base.Awake();
	}
	#endregion


	#region Destruction
	private void OnDestroy()
	{
		if (m_ParticleSystems != null)
		{
			m_ParticleSystems.Clear();
			m_ParticleSystems = null;
		}

		m_AnimationDataController = null;
		m_LoopingAnimation = null;
	}
	#endregion


	#region Intro/Outro
	public override void ActivateAssets()
	{
		m_AnimationDataController.gameObject.SetActive(true);
		// Alpha is reset to 1 because a previous outro leaves it at 0.
		SetAnimatedSpritesAlpha(1.0f);
	}

	public override void DeactivateAssets()
	{
		if (m_AlphaTransitionCoroutine != null)
		{
			// Stopping the fade first keeps a running coroutine from changing alpha on hidden
			// sprites.
			StopCoroutine(m_AlphaTransitionCoroutine);
			m_AlphaTransitionCoroutine = null;
		}
		m_AnimationDataController.gameObject.SetActive(false);

		for (int i = 0; i < m_ParticleSystems.Count; ++i)
		{
			m_ParticleSystems[i].Stop(true);
		}
	}

	public override void PlayIntroSequence()
	{
		m_AnimationDataController.PlayAnimation(m_LoopingAnimation);

		for (int i = 0; i < m_ParticleSystems.Count; ++i)
		{
			m_ParticleSystems[i].Play(true);
		}
	}

	public override void PlayOutroSequence(Action outroAction)
	{
		base.PlayOutroSequence(outroAction);

		m_AnimationDataController.PlayAnimation(m_LoopingAnimation);
		// The coroutine is kept so DeactivateAssets can stop it; its 3 seconds match the
		// completion delay below.
		m_AlphaTransitionCoroutine = StartCoroutine(TransitionAnimatedSpriteAlpha(0.0f, 3.0f));

		// Call the coroutine to say that we are done after 3 seconds
		CoroutineUtils.CoroutineRunner.DelayedInvokation(OnOutroSequenceComplete, 3.0f);

		// Start playing the rest of the particle systems in the outro
		for (int i = 0; i < m_ParticleSystems.Count; ++i)
		{
			m_ParticleSystems[i].Play(true);
		}
	}

	private void SetAnimatedSpritesAlpha(float newAlpha)
	{
		// Set the alpha for the Stragglers.
		for (int i = 0; i < m_AnimatedSprites.Count; ++i)
		{
			m_AnimatedSprites[i].Alpha = newAlpha;
		}
	}

	/// <summary>Transitions alpha of the animated sprites on this element to the specified alpha value over the given time.</summary>
	/// <param name="newAlpha">The target alpha value of the animated sprites.</param>
	/// <param name="duration">The duration of how long the alpha transition will occur.</param>
	private IEnumerator TransitionAnimatedSpriteAlpha(float newAlpha, float duration)
	{
		if (m_AnimatedSprites.Count <= 0)
		{
			Debug.LogError("TransitionAnimatedSpriteAlpha() is called on " + name + ", but this object has no sprites!");
			yield break;
		}

		float timeLeft = duration;
		// The step is based on the first sprite's alpha, so all sprites are assumed to start at
		// the same alpha.
		float originalAlpha = m_AnimatedSprites[0].Alpha;

		while (timeLeft > 0.0f)
		{
			// Move the alpha of the Stragglers towards the new alpha value.
			for (int i = 0; i < m_AnimatedSprites.Count; ++i)
			{
				// The step per second is the total change divided by duration, e.g. from 1 to 0
				// over 3 s is -0.333 per second.
				m_AnimatedSprites[i].Alpha += (newAlpha - originalAlpha)/ duration * Time.deltaTime;
			}

			timeLeft -= Time.deltaTime;
			yield return null;
		}

		// Finally, make sure that by this time, the alpha is set to the new alpha value
		for (int i = 0; i < m_AnimatedSprites.Count; ++i)
		{
			m_AnimatedSprites[i].Alpha = newAlpha;
		}
	}
	#endregion
}
