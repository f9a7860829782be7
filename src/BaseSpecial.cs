/*
 * Stores the anchor transform on start and plays either one clip or a start/loop/end clip set
 * through AudioManager, chosen by m_LoopingSFX. StopSpecial stops whichever sound that flag chose,
 * then plays the end clip.
 */
using UnityEngine;
using CoroutineUtils;

public class BaseSpecial : MonoBehaviour
{
	/// <summary>
	/// Overwritten on every StartSpecial and left as is by StopSpecial; subclasses that follow a
	/// moving point read it each frame.
	/// </summary>
	protected Transform m_Anchor = null;

	[SerializeField]
	[Header("SFX")]
	protected bool m_LoopingSFX = false;
	[SerializeField]
	[ConditionalHide("m_LoopingSFX")]
	protected AudioClip m_SFX = null;
	[SerializeField]
	[ConditionalShow("m_LoopingSFX")]
	protected AudioClip m_SFXLoopStart = null;
	[SerializeField]
	[ConditionalShow("m_LoopingSFX")]
	protected AudioClip m_SFXLoop = null;
	[ConditionalShow("m_LoopingSFX")]
	[SerializeField]
	protected AudioClip m_SFXLoopEnd = null;

	[Tooltip("Plays at the end of the Special, cannot be looping.")]
	[SerializeField]
	protected AudioClip m_OnEndSFX = null;

	public virtual void StartSpecial(Transform anchor = null)
	{
		m_Anchor = anchor;

		if (!m_LoopingSFX)
		{
			AudioManager.Instance.PlaySFX(m_SFX);
		}
		else
			AudioManager.Instance.PlayLoopingSFX(name, m_SFXLoopStart, m_SFXLoop, m_SFXLoopEnd, AudioManager.Instance.SFXVolume, false);
	}

	public virtual void StopSpecial()
	{
		if (!m_LoopingSFX)
			AudioManager.Instance.StopSFX(m_SFX);
		else
			AudioManager.Instance.StopLoopingSFX(name, false);

		AudioManager.Instance.PlaySFX(m_OnEndSFX);
	}
}
