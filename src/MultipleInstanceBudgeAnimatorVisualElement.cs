/*
 * Keeps a set of animators playing one at a time in a random, self-repeating chain. Show activates
 * every animator and starts the chain. Each finished animation starts a jittered timer, and that
 * timer then plays another free animator. Hide deactivates the animators, stops the timer and
 * detaches its callback. Update advances the timer every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultipleInstanceBudgeAnimatorVisualElement : BaseDisasterVisualElement
{
    #region Data Members

    [Header("Animation Parameters")]
    [SerializeField] private List<AnimationDataController> m_AnimationDataControllers;
    [SerializeField] private AnimationDataController.PlayerAnimationData m_AnimationData;

	[Header("Frequence Parameters")]
    [SerializeField] private float m_AverageAnimationFrequency = 1.0f;
    /// <summary>
    /// Used as a fraction of the average: with 1.0 and 0.25, the delay between animations falls
    /// between 0.75 and 1.25 s.
    /// </summary>
    [SerializeField] private float m_FrequencyDeviationPercentage = 0.25f;

	private Timer m_WaitTimer = new Timer(0.0f);
	private List<AnimationDataController> m_FreeAnimators = new List<AnimationDataController>();

    #endregion

    #region Unity And INISDisasterElement Functions

    private void Awake()
    {
		m_WaitTimer.IsHandlingPauseManager = true;
    }

    private void Update()
    {
		m_WaitTimer.Update();
    }

    #endregion

    public override void Show(bool showImmediate = false, float duration = 1.0f, Action OnShown = null)
    {
        base.Show(showImmediate, duration, OnShown);

		for(int i = 0; i < m_AnimationDataControllers.Count; ++i)
		{
			m_AnimationDataControllers[i].gameObject.SetActive(true);
		}


		PlayRandomAnimation();
    }

    public override void Hide(bool hideImmediate = false, float duration = 1.0f, Action OnHidden = null)
    {
        for(int i = 0; i < m_AnimationDataControllers.Count; ++i)
        {
			m_AnimationDataControllers[i].gameObject.SetActive(false);
        }
		m_WaitTimer.Stop();
		// Detaching PlayRandomAnimation ends the chain; only the next Show restarts it.
		m_WaitTimer.m_OnDone = null;
		base.Hide(hideImmediate, duration, OnHidden);
    }

    /// <summary>
    /// If every animator is already playing, nothing starts and no timer is set, so the chain stops
    /// there.
    /// </summary>
    private void PlayRandomAnimation()
    {
		m_FreeAnimators.Clear();
		for(int i = 0; i < m_AnimationDataControllers.Count; ++i)
		{
			if(!m_AnimationDataControllers[i].IsPlaying) { m_FreeAnimators.Add(m_AnimationDataControllers[i]); }
		}

		if(m_FreeAnimators.Count > 0)
		{
			// Passing StartWaitTimer as the completion callback is what links one animation to the
			// next.
			m_FreeAnimators[UnityEngine.Random.Range(0, m_FreeAnimators.Count)].PlayAnimation(m_AnimationData, StartWaitTimer, true);
		}
    }

	private void StartWaitTimer()
	{
		m_WaitTimer.m_OnDone = PlayRandomAnimation;
		m_WaitTimer.Start(m_AverageAnimationFrequency + m_AverageAnimationFrequency * UnityEngine.Random.Range(-m_FrequencyDeviationPercentage, m_FrequencyDeviationPercentage));
	}
}
