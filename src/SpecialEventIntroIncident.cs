/*
 * Tracks whether an incident can be launched: Play marks it busy and stores its start and end
 * positions, while Init, Stop and OnDone mark it free again.
 */
using UnityEngine;

public class SpecialEventIntroIncident : MonoBehaviour
{
	protected Vector3 m_StartPosition;
	protected Vector3 m_EndPosition;
	protected bool m_IsAvailable = true;

	public bool IsAvailable
	{
		get
		{
			return m_IsAvailable;
		}
		set
		{
			m_IsAvailable = value;
		}
	}

	public virtual void Init()
	{
		m_IsAvailable = true;
	}

	public virtual void Play(Vector3 startPosition, Vector3 endPosition)
	{
		m_IsAvailable = false;
		m_StartPosition = startPosition;
		m_EndPosition = endPosition;
	}

	public virtual void Stop()
	{
		m_IsAvailable = true;
	}

	protected virtual void OnDone()
	{
		m_IsAvailable = true;
	}
}
