/*
 * Base class for one game type's visuals. Awake deactivates the assets when m_DeactivatedOnStart
 * is set. PlayOutroSequence stores the caller's callback, and a subclass later calls
 * OnOutroSequenceComplete, which deactivates the assets and runs that callback once after a short
 * delay. PlayOutroSequence must run first, or there is no callback to run.
 */
using UnityEngine;

/// <summary>
/// Provides framework for managing animations and visuals for all gameplay logic.
/// </summary>
public abstract class AnimatedVisualElements : MonoBehaviour
{
	#region Constants
	protected const float OUTRO_SEQUENCE_DURATION = 3f;
	#endregion

	#region Events
	/// <summary>
	/// Holds the callback between PlayOutroSequence and the delayed invoke. It is cleared after it
	/// runs and on destroy, so it fires at most once per outro.
	/// </summary>
	private System.Action m_OnOutroSequenceEnded;
	#endregion

	#region Variable Members
	[Header("Core Properties")]
	[SerializeField]
	protected bool m_DeactivatedOnStart = true;
	#endregion

	public abstract GameEnums.eGameType GameType { get; }

	#region Common Functions
	protected virtual void Awake()
	{
		if(m_DeactivatedOnStart)
		{
			DeactivateAssets();
		}
	}

	private void OnDestroy()
	{
		m_OnOutroSequenceEnded = null;
	}

	public abstract void ActivateAssets();

	public abstract void DeactivateAssets();
	#endregion

	#region Intro Sequence
	public abstract void PlayIntroSequence();
	#endregion

	#region Outro Sequence
	public virtual void PlayOutroSequence(System.Action outroAction = null)
	{
		m_OnOutroSequenceEnded = outroAction;
	}

	protected void OnOutroSequenceComplete()
	{
		DeactivateAssets();

		// The callback runs 0.5 s after the assets are hidden. With the subclass's 3 s outro, it
		// fires about 3.5 s after PlayOutroSequence.
		float delayTimer = 0.5f;
		CoroutineUtils.CoroutineRunner.DelayedInvokation(() => {
			m_OnOutroSequenceEnded.SafeInvoke();
			m_OnOutroSequenceEnded = null;
		}, delayTimer);
	}
	#endregion
}
