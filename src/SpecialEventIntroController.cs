/*
 * Runs a special-event intro that keeps launching incidents on a randomized delay. Play launches
 * one incident right away, plays a voice-over chosen by the current character and level, and
 * starts the environment particles. Each time the timer finishes, OnDelayDone launches the first
 * free incident and restarts the timer, so the cycle repeats until Stop. Awake must run before
 * Play, because it resets the incidents and wires the timer callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialEventIntroController : MonoBehaviour
{
	[SerializeField]
	protected ParticleSystem[] m_EnvironmentParticleSystems;
	[SerializeField]
	protected List<SpecialEventIntroIncident> m_IntroIncidents = new List<SpecialEventIntroIncident>();
	[SerializeField]
	protected List<Transform> m_StartPositions = new List<Transform>();
	[SerializeField]
	protected List<Transform> m_EndPositions = new List<Transform>();
	[SerializeField]
	protected float m_MinDelay = 0.5f;
	[SerializeField]
	protected float m_MaxDelay = 1.5f;
	/// <summary>
	/// Awake sets this timer's done callback to OnDelayDone, which restarts it, so it loops on its
	/// own.
	/// </summary>
	protected Timer m_DelayTimer = new Timer(0f);

	protected virtual void Awake()
	{
		for (int i = 0; i < m_IntroIncidents.Count; i++)
		{
			m_IntroIncidents[i].Init();
		}
		if (m_EnvironmentParticleSystems != null)
		{
			m_EnvironmentParticleSystems.ForEach(delegate(ParticleSystem particles)
			{
				particles.Stop();
			});
		}
		m_DelayTimer.m_OnDone = OnDelayDone;
	}

	protected virtual void Update()
	{
		m_DelayTimer.Update();
	}

	public virtual void Play()
	{
		// Launches an incident at once instead of waiting, and starts the delay timer.
		OnDelayDone();

		// Heatwave and chase each have their own per-event table; any other character uses the
		// per-city table, always indexed by the current level.
		GameEnums.eCharacters cahr = GamePlayContext.Instance.CurrentCharacter.CharacterId;
		
		if(cahr == GameEnums.eCharacters.HEATWAVE)
			VOController.PlayVoiceOver(VoiceOverDataUtils.PORTAL_IN_HEATWAVE_BY_EVENT[GamePlayContext.Instance.CurrentLevel],null);
		else if(cahr == GameEnums.eCharacters.CHASE)
			VOController.PlayVoiceOver(VoiceOverDataUtils.PORTAL_IN_CHASE_BY_EVENT[GamePlayContext.Instance.CurrentLevel] ,null);
		else
			VOController.PlayVoiceOver(VoiceOverDataUtils.INTRO_EVENT_VO_PER_CITY[GamePlayContext.Instance.CurrentLevel],null);

		if (m_EnvironmentParticleSystems != null)
		{
			m_EnvironmentParticleSystems.ForEach(delegate(ParticleSystem particles)
			{
				particles.Play();
			});
		}
	}

	public virtual void Stop()
	{
		m_DelayTimer.Stop();
		if (m_EnvironmentParticleSystems != null)
		{
			m_EnvironmentParticleSystems.ForEach(delegate(ParticleSystem particles)
			{
				particles.Stop();
			});
		}
	}

	protected virtual void OnDelayDone()
	{
		SpecialEventIntroIncident nextAvailableIntroIncident = GetNextAvailableIntroIncident();
		if (nextAvailableIntroIncident != null)
		{
			Vector3 startPosition = Vector3.zero;
			Vector3 endPosition = Vector3.zero;
			if (m_StartPositions.Count > 0)
			{
				// Integer Random.Range excludes the upper bound, so with 3 anchors the index is 0,
				// 1 or 2; an empty list leaves Vector3.zero.
				startPosition = m_StartPositions[Random.Range(0, m_StartPositions.Count)].localPosition;
			}
			if (m_EndPositions.Count > 0)
			{
				endPosition = m_EndPositions[Random.Range(0, m_EndPositions.Count)].localPosition;
			}
			nextAvailableIntroIncident.Play(startPosition, endPosition);
		}
		// Restarts even when no incident was free, so the next attempt still comes 0.5 to 1.5
		// seconds later with the default limits.
		m_DelayTimer.Start(Random.Range(m_MinDelay, m_MaxDelay));
	}

	protected virtual SpecialEventIntroIncident GetNextAvailableIntroIncident()
	{
		// Earlier incidents in the list are preferred; null means every incident is busy.
		for (int i = 0; i < m_IntroIncidents.Count; i++)
		{
			if (m_IntroIncidents[i].IsAvailable)
			{
				return m_IntroIncidents[i];
			}
		}
		return null;
	}
}
