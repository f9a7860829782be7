using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Three civilians idle during the intro and slide off screen while fading over 1.5 seconds in the
/// outro.
/// </summary>
public class EvacuateCityVisualElements : AnimatedVisualElements
{
	public override GameEnums.eGameType GameType { get { return GameEnums.eGameType.EVACUATE_CITY; } }

	private const float EVACUATE_CITY_OUTRO_DURATION = 1.5f;

	/// <summary>
	/// World-space offsets added to each civilian's current position, not to its idle position.
	/// </summary>
	private static readonly Vector3 OUTRO_LEFT_DIRECTION = new Vector3(-55f, -55f);
	private static readonly Vector3 OUTRO_RIGHT_DIRECTION = new Vector3(55f, -55f);
	private static readonly Vector3 OUTRO_CENTER_DIRECTION = new Vector3(0f, -75f);

	[SerializeField]
	[Header("AlriLixs")]
	private AlriLix m_LeftCivilianSprite;
	[SerializeField]
	private AlriLix m_RightCivilianSprite;
	[SerializeField]
	private AlriLix m_CenterCivilianSprite;

	private Vector3 m_LeftIdlePosition = Vector3.zero;
	private Vector3 m_RightIdlePosition = Vector3.zero;
	private Vector3 m_CenterIdlePosition = Vector3.zero;


	#region Initialization
	protected override void Awake()
	{
		// Store AlriLix's idle positions
		m_LeftIdlePosition = m_LeftCivilianSprite.transform.localPosition;
		m_RightIdlePosition = m_RightCivilianSprite.transform.localPosition;
		m_CenterIdlePosition = m_CenterCivilianSprite.transform.localPosition;

		base.Awake();
	}
	#endregion

	
	#region Intro/Outro
	public override void ActivateAssets()
	{
		m_LeftCivilianSprite.gameObject.SetActive(true);
		m_RightCivilianSprite.gameObject.SetActive(true);
		m_CenterCivilianSprite.gameObject.SetActive(true);

		// Reset position of AlriLixs
		m_LeftCivilianSprite.transform.localPosition = m_LeftIdlePosition;
		m_RightCivilianSprite.transform.localPosition = m_RightIdlePosition;
		m_CenterCivilianSprite.transform.localPosition = m_CenterIdlePosition;

		// Hack to fix alpha setting outside play
		m_CenterCivilianSprite.color = m_RightCivilianSprite.color = m_LeftCivilianSprite.color = Color.white;
	}

	public override void PlayIntroSequence()
	{
		// Nothing will be happening in this scene to start off.        
	}

	public override void PlayOutroSequence(Action outroAction)
	{
		base.PlayOutroSequence(outroAction);

		// Tween the civilians off screen simultaneously
		CoroutineUtils.CoroutineRunner.DelayedInvokation(OnOutroSequenceComplete, EVACUATE_CITY_OUTRO_DURATION);

		// Tween left civilian off screen to the lower left, while transitioning alpha to 0.
		m_LeftCivilianSprite.transform.DOMove(m_LeftCivilianSprite.transform.position + OUTRO_LEFT_DIRECTION, EVACUATE_CITY_OUTRO_DURATION)
			.OnUpdate(() =>
			{
				// Subtracting deltaTime over the duration removes about 1.0 alpha in total, e.g.
				// 90 frames at 1/60 s take 0.0167 each; the sum can overshoot past zero slightly.
				m_LeftCivilianSprite.Alpha -= Time.deltaTime / EVACUATE_CITY_OUTRO_DURATION;
			});

		// Tween right civilian off screen to the lower right, while transitioning alpha to 0.
		m_RightCivilianSprite.transform.DOMove(m_RightCivilianSprite.transform.position + OUTRO_RIGHT_DIRECTION, EVACUATE_CITY_OUTRO_DURATION)
			.OnUpdate(() =>
			{
				m_RightCivilianSprite.Alpha -= Time.deltaTime / EVACUATE_CITY_OUTRO_DURATION;
			});

		// Tween center civilian off screen down, while transitioning alpha to 0.
		m_CenterCivilianSprite.transform.DOMove(m_CenterCivilianSprite.transform.position + OUTRO_CENTER_DIRECTION, EVACUATE_CITY_OUTRO_DURATION)
			.OnUpdate(() =>
			{
				m_CenterCivilianSprite.Alpha -= Time.deltaTime / EVACUATE_CITY_OUTRO_DURATION;
			});
	}
	#endregion


	#region Misc.
	public override void DeactivateAssets()
	{
		m_LeftCivilianSprite.gameObject.SetActive(false);
		m_RightCivilianSprite.gameObject.SetActive(false);
		m_CenterCivilianSprite.gameObject.SetActive(false);
	}
	#endregion
}
