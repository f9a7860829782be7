/*
 * Places a tornado 150 units to the right of the anchor and plays start, loop and end animations
 * in turn. The start animation's callback begins the loop phase, which starts the MoveForward
 * coroutine and the remaining dust particles. StopSpecial plays the end animation, which halts
 * movement and dust, and disables the collider. Sprite alpha controls visibility: it is 0 after
 * Awake and after the end animation, and 1 on each start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CoroutineUtils;

public class BladeTornadoSpecial : BaseSpecial
{
	private const float START_OFFSET = 150;

	[SerializeField]
	protected BoxCollider2D m_Collider = null;
	[SerializeField]
	protected AnimationDataController m_Animator = null;
	[SerializeField]
	protected Transform m_TornadoAnchor = null;
	[SerializeField]
	protected List<ParticleSystem> m_DustParticles = null;

	[SerializeField]
	[Header("Animation")]
	protected AnimationDataController.PlayerAnimationData m_StartAnimation;
	[SerializeField]
	protected AnimationDataController.PlayerAnimationData m_LoopAnimation;
	[SerializeField]
	protected AnimationDataController.PlayerAnimationData m_EndAnimation;

	[SerializeField]
	protected float         m_LaneSpeedRatio = 0.7f;

	private bool m_IsMiddleAnimationPlaying;
	/// <summary>
	/// Filled once in Init from every child of the tornado anchor, inactive children included.
	/// </summary>
	private List<BudgeAnimationCurveSprite> m_AnimatedSprites = new List<BudgeAnimationCurveSprite>();

	/// <summary>
	/// Unity Method
	/// </summary>
	void Awake()
	{
		Init();
	}

	public void StartFlapParticles()
	{
		// Starts only the first dust system; OnStartAnimationFinished starts the others from index
		// 1.
		m_DustParticles[0].Play();
	}

	public override void StartSpecial(Transform anchor = null)
	{
		// Reads the anchor argument directly because base.StartSpecial, which sets m_Anchor, runs
		// after this.
		m_TornadoAnchor.transform.position = anchor.transform.position + new Vector3(START_OFFSET, 0, 0);

		for (int i = 0; i < m_AnimatedSprites.Count; i++)
			m_AnimatedSprites[i].Alpha = 1f;

		// With no start animation name, this calls OnStartAnimationFinished at once, so movement
		// begins before base.StartSpecial plays the sound.
		PlayStartAnimation();
		base.StartSpecial(anchor);
	}

	public void ActivateCollider()
	{
		m_Collider.enabled = true;
	}

	public override void StopSpecial()
	{
		PlayEndAnimation();
		base.StopSpecial();
		m_Collider.enabled = false;
	}

	public void SetCurrentLane(GameEnums.eLane lane)
	{
		m_Collider.GetComponent<LaneProjectile>().CurrentLane = lane;
	}

	protected virtual void PlayStartAnimation()
	{
		if (!string.IsNullOrEmpty(m_StartAnimation.m_AnimationName))
		{
			m_Animator.PlayAnimation(m_StartAnimation, OnStartAnimationFinished, true);
		}
		else
			OnStartAnimationFinished();
	}

	protected virtual void PlayMiddleAnimation(System.Action onMiddleAnimationDone = null)
	{
		m_IsMiddleAnimationPlaying = true;

		if (!string.IsNullOrEmpty(m_LoopAnimation.m_AnimationName))
			m_Animator.PlayAnimation(m_LoopAnimation, onMiddleAnimationDone, true);

		// Movement depends on m_IsMiddleAnimationPlaying set above, not on whether a loop
		// animation is set.
		StartCoroutine(MoveForward());
	}

	protected virtual void PlayEndAnimation()
    {
		m_IsMiddleAnimationPlaying = false;

		if (!string.IsNullOrEmpty(m_EndAnimation.m_AnimationName))
			m_Animator.PlayAnimation(m_EndAnimation, OnEndAnimationFinished, true);

		for (int i = 0; i < m_DustParticles.Count; ++i)
        {
            m_DustParticles[i].Stop();
        }
	}

	protected virtual void OnStartAnimationFinished()
	{
		PlayMiddleAnimation();
		for (int i = 1; i < m_DustParticles.Count; i++)
			m_DustParticles[i].Play(true);
	}

	protected IEnumerator MoveForward()
	{
		while (m_IsMiddleAnimationPlaying)
		{
			// The step is BaseSpeed times the speed multiplier times m_LaneSpeedRatio per second.
			// For example, 500 × 1 × 0.7 gives 350 units per second, scaled by Time.deltaTime.
			transform.position += Vector3.right * SequenceController.Instance.BaseSpeed * SpeedController.Instance.GetSpeedMultiplier() * m_LaneSpeedRatio
				* Time.deltaTime;
			yield return new WaitIfPaused(false);
		}
	}

	protected virtual void OnEndAnimationFinished()
	{
		for (int i = 0; i < m_AnimatedSprites.Count; i++)
			m_AnimatedSprites[i].Alpha = 0;
	}

	private void Init()
	{
		m_AnimatedSprites.Clear();
		m_AnimatedSprites.AddRange(m_TornadoAnchor.GetComponentsInChildren<BudgeAnimationCurveSprite>(true));
		for (int i = 0; i < m_AnimatedSprites.Count; i++)
			m_AnimatedSprites[i].Alpha = 0f;
	}
}
