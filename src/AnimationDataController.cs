/*
 * Wraps a BudgeAnimator so callers can play named clips from PlayerAnimationData and get one
 * completion callback. PlayAnimation turns the data into a Hashtable of queue, wrap-mode and speed
 * parameters and stores onDone in m_AnimationDone. It then either starts m_AnimationTimer, whose
 * m_OnDone is OnTimerDone and which Update advances, or gives the animator a clip-ended callback.
 * Initialize sets up pause handling, and OnPause and OnResume then forward to the animator while
 * m_IsPausable is set.
 */
using UnityEngine;
using TelraTia.BudgeAnimations;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Animation data controller.
/// </summary>
public class AnimationDataController : MonoBehaviour, IPausable
{
    #region Variables
	/// <summary>
	/// Describes one clip request; the effective speed is m_Speed times m_AnimationSpeedMultiplier,
	/// and GetAnimationTime divides the clip length by both.
	/// </summary>
	[Serializable]
	public class PlayerAnimationData
	{
		public string m_AnimationName;
		public bool m_Loop;
		public bool m_Queued;
		public float m_Speed = 1.0f;
        public float m_AnimationSpeedMultiplier = 1f;

        public PlayerAnimationData() { }
        public PlayerAnimationData(string animName, bool loop = false, bool queued = false, float speed = 1, float hardCodedAnimTime = 0) {
            m_AnimationName = animName;
            m_Loop = loop;
            m_Queued = queued;
            m_Speed = speed;
        }
	}

    /// <summary>
    /// The timer path and the clip-ended path share this single callback slot, and each
    /// PlayAnimation call replaces it, so a callback still pending from an earlier call is dropped.
    /// </summary>
    public Action m_AnimationDone;

    [SerializeField]
    protected BudgeAnimator m_Animation;

    protected PausableComponent m_PausableComponent;

    protected Timer m_AnimationTimer = new Timer(0f);

    [SerializeField]
    protected bool m_IsPausable = true;
    #endregion

    #region PublicProperties
    public BudgeAnimator Animator { get { return m_Animation; } set { m_Animation = value; } }
	public bool IsPlaying { get { return m_Animation.IsPlaying (); } }
	#endregion

    #region Methods

    #region Base

    /// <summary>
    /// Initialize only runs here when m_Animation was assigned in the inspector, so a controller
    /// that gets its animator later through the Animator property needs Initialize called
    /// explicitly.
    /// </summary>
    protected virtual void Awake()
    {
        if (m_Animation != null)
        {
            Initialize();
        }
    }

    /// <summary>
    /// PauseManager is only touched while its instance exists, and clearing the callback leaves a
    /// later completion nothing to invoke.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (!PauseManager.IsInstanceNull)
        {
            PauseManager.Instance.UnregisterListener(m_PausableComponent);
        }

        m_AnimationDone = null;
    }

    public virtual void Update()
    {
        m_AnimationTimer.Update();
    }

    public virtual void Initialize()
    {
        m_AnimationTimer.IsHandlingPauseManager = true;

        // An earlier pausable component is unregistered before it is replaced, so calling
        // Initialize again leaves no stale listener with PauseManager.
        if (m_IsPausable)
        {
            if (m_PausableComponent != null)
            {
                PauseManager.Instance.UnregisterListener(m_PausableComponent);

            }

            m_PausableComponent = new PausableComponent(this);
        }
    }
    #endregion


    #region Playback

    public virtual void PlayAnimation(PlayerAnimationData animation, Action onDone = null, bool useTimer = true)
    {
		// Inactive objects skip playback entirely, and onDone is never called.
		if (!gameObject.activeSelf) return;

		Hashtable parameters = new Hashtable();

        if (animation.m_Queued)
        {
            parameters.Add(BudgeAnimator.eAnimationParameters.QUEUE, true);
        }

        if (animation.m_Loop)
        {
            parameters.Add(BudgeAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
        }

        parameters.Add(BudgeAnimator.eAnimationParameters.SPEED, animation.m_Speed * animation.m_AnimationSpeedMultiplier);

		m_AnimationDone = onDone;

        // The old timer is always stopped first, and with a null onDone nothing restarts it, so
        // the replaced clip's timer cannot fire.
        if (useTimer)
        {
			m_AnimationTimer.Stop();
			if(m_AnimationDone != null)
			{
				m_AnimationTimer.m_OnDone = OnTimerDone;
				// An animator switched to unscaled time (the loading portal closing over a paused
				// game) ends its clip in real time, so the wait does too.
				Animator animator = m_Animation.GetComponentInChildren<Animator>(true);
				m_AnimationTimer.IsUsingUnscaledTime = animator != null && animator.updateMode == AnimatorUpdateMode.UnscaledTime;
				// The wait is the clip length divided by both speed factors, so a 2 s clip at
				// speed 0.5 waits 4 s. Abs keeps a negative speed from giving a negative wait, and
				// a missing clip gives 0.
				m_AnimationTimer.Start(Mathf.Abs(GetAnimationTime( animation )));
			}
        }
        else if (onDone != null)
        {
			// Without the timer, completion comes from the animator's clip-ended callback, and
			// none is registered when onDone is null.
			parameters.Add(BudgeAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, new Action<string>(InternalOnAnimationComplete));
        }

        m_Animation.Play(animation.m_AnimationName, parameters);
    }

    /// <summary>
    /// Every clip after the first is marked queued, which changes the caller's data objects, and
    /// only the last call carries OnDone, so only the last clip's completion invokes it.
    /// </summary>
    public virtual void PlayAnimationSequence(List<PlayerAnimationData> animationSequence, Action OnDone = null)
    {
        for (int i = 0; i < animationSequence.Count; i++)
        {
            if(i >= 1)
            {
                animationSequence[i].m_Queued = true;
            }

            if (OnDone != null && i == animationSequence.Count - 1)
            { PlayAnimation(animationSequence[i], OnDone);  }
            else
            { PlayAnimation(animationSequence[i]); }
        }
    }

    public virtual void StopAnimation()
    {
        m_Animation.Stop();
    }

    /// <summary>
    /// Returns 0 when the clip cannot be found, and GetAnimationFPS follows the same rule.
    /// </summary>
    public virtual float GetAnimationLength(string animationName)
    {
        AnimationClip clip = m_Animation.GetAnimationClip(animationName);
        if (clip != null)
        { return clip.length; }

        return 0f;
    }

    public virtual float GetAnimationFPS(string animationName)
    {
        AnimationClip clip = m_Animation.GetAnimationClip(animationName);
        if (clip != null)
        { return clip.frameRate; }

        return 0f;
    }

	public virtual float GetAnimationTime(PlayerAnimationData animationData)
	{
		return GetAnimationLength(animationData.m_AnimationName) / animationData.m_Speed / animationData.m_AnimationSpeedMultiplier;
	}

    public virtual float GetAnimationLength(PlayerAnimationData animationData)
    {
        return GetAnimationLength(animationData.m_AnimationName);
    }
    #endregion
    #endregion

    /// <summary>
    /// Resets one trigger per clip in the runtime controller, using each clip's name as the trigger
    /// name, on the Animator found on the BudgeAnimator's object.
    /// </summary>
    public void ResetTriggers()
    {
        //Grab my animator and reset all of its triggers
        Animator animator = Animator.GetComponent<Animator>();

        for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; ++i)
        {
            animator.ResetTrigger(animator.runtimeAnimatorController.animationClips[i].name);
        }
    }

    /// <summary>
    /// Unlike OnPause and OnResume, these forward unconditionally, ignoring m_IsPausable and doing
    /// no null check.
    /// </summary>
    public void Pause()
    {
        m_Animation.PauseAnimation();
    }

    public void Resume()
    {
        m_Animation.ResumeAnimation();
    }

    protected virtual void OnTimerDone()
    {
		if(m_AnimationDone != null)
		{
			m_AnimationDone();
		}
    }

	void InternalOnAnimationComplete(string animName)
	{
		m_AnimationDone.SafeInvoke();
	}

	#region Pausable Interface
	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void OnPause()
	{
		if(m_IsPausable)
		{
			if( m_Animation != null )
			{
				m_Animation.PauseAnimation();
			}
			else
			{
				Debug.LogError("[AnimationDataController] - Animation null error: " + name );
			}
		}
	}

	/// <summary>
	/// Resume this instance.
	/// </summary>
	public void OnResume()
	{
		if(m_IsPausable)
		{
			if( m_Animation != null )
			{
				m_Animation.ResumeAnimation();
			}
			else Debug.LogError("[AnimationDataController] - Animation null error: " + name );
		}
	}
	#endregion
}
