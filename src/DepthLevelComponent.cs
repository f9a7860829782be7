/*
 * Moves and scales this object between four preset depth levels. ChangeLevel is a coroutine that
 * interpolates linearly from the current transform to the chosen level's position and scale over a
 * duration. It then snaps to the target and fires a one-shot callback. TransitionTo starts a
 * transition only if the level differs; Start jumps to LEVEL_1 in 0.1 s, and keys 1 to 3 trigger
 * levels at run time.
 */
using UnityEngine;
using System.Collections;

public class DepthLevelComponent : MonoBehaviour 
{
	protected const float DEFAULT_TRANSITION_TIME = 0.5f;

	public System.Action m_OnTransitionDone;

	[System.Serializable]
	public class DepthLevelData 
	{
		public Vector3 m_Position;
		public Vector3 m_Scale;
	}

	public enum DepthLevel
	{
		DEFAULT,
		LEVEL_1,
		LEVEL_2,
		LEVEL_3
	}

	[SerializeField]
	protected DepthLevelComponent.DepthLevelData m_DefaultLevelData;
	[SerializeField]
	protected DepthLevelComponent.DepthLevelData m_Level1Data;
	[SerializeField]
	protected DepthLevelComponent.DepthLevelData m_Level2Data;
	[SerializeField]
	protected DepthLevelComponent.DepthLevelData m_Level3Data;

	/// <summary>
	/// Starts at DEFAULT, the enum's zero value, and is set at the start of each transition instead
	/// of at its end.
	/// </summary>
	protected DepthLevelComponent.DepthLevel m_DepthLevel;

	[SerializeField]
	protected float m_TransitionTime = DEFAULT_TRANSITION_TIME;
	[SerializeField]
	protected bool m_PreserveRatio = true;			// Locks update to the initial scale ratio

	protected float DefaultRatio 
	{
		// For a default scale of (2, 1), the ratio is 2.
		get { return m_DefaultLevelData.m_Scale.x / m_DefaultLevelData.m_Scale.y; }
	}

	void Start() 
	{
		StartCoroutine(ChangeLevel(DepthLevelComponent.DepthLevel.LEVEL_1, 0.1f));
	}

	protected void Update() 
	{
		if(Input.GetKeyDown(KeyCode.Alpha1)) 
		{
			TransitionTo(DepthLevelComponent.DepthLevel.LEVEL_1);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2)) 
		{
			TransitionTo(DepthLevelComponent.DepthLevel.LEVEL_2);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3)) 
		{
			TransitionTo(DepthLevelComponent.DepthLevel.LEVEL_3);
		}
	}

	void OnDestroy()
	{
		m_OnTransitionDone = null;
	}

	public void Initialize()
	{
		transform.position = m_DefaultLevelData.m_Position;
		transform.localScale = m_DefaultLevelData.m_Scale;
	}

	public void TransitionTo(DepthLevelComponent.DepthLevel newDepthLevel, System.Action OnTransitionDone = null)
	{
		// Compared with the level already targeted, so a request for the level in progress calls
		// back at once. A null callback leaves any stored one in place, to fire at the end of the
		// new transition.
		if(newDepthLevel != m_DepthLevel) 
		{
			StartCoroutine(ChangeLevel(newDepthLevel, m_TransitionTime));
			if(OnTransitionDone != null)
			{
				m_OnTransitionDone = OnTransitionDone;
			}
		}
		else 
		{
			if(OnTransitionDone != null)
			{
				OnTransitionDone();
			}
		}
	}

	protected IEnumerator ChangeLevel(DepthLevelComponent.DepthLevel newLevel, float duration) 
	{
		m_DepthLevel = newLevel;
		Vector3 oldPosition = this.transform.position;
		Vector3 oldScale = this.transform.localScale;

		Vector3 newPosition = GetDepthLevelData(m_DepthLevel).m_Position;
		Vector3 newScale = GetDepthLevelData(m_DepthLevel).m_Scale;
		float timeLeft = duration;

		if(m_PreserveRatio) 
		{
			// For a default scale of (2, 1) and a target x of 4, y becomes 4 / 2 = 2, and the
			// target's own y is ignored.
			newScale.y = newScale.x / DefaultRatio;
		}

		while(timeLeft > 0f) 
		{
			// Each frame adds delta * dt / duration, built from the start values captured above.
			// The final frame then snaps to the target. With a duration of 0 or less, the loop is
			// skipped and the transform stays unchanged, but the callback still fires.
			Vector3 positionChange = (newPosition - oldPosition)/duration * Time.deltaTime;
			Vector3 scaleChange = (newScale - oldScale)/duration * Time.deltaTime;
			this.transform.position += positionChange;
			this.transform.localScale += scaleChange;

			timeLeft -= Time.deltaTime;

			if(timeLeft <= 0f) 
			{
				this.transform.position = newPosition;
				this.transform.localScale = newScale;
			}

			yield return null;
		}

		// Cleared after it is called, so each stored callback fires once.
		if(m_OnTransitionDone != null)
		{
			m_OnTransitionDone();
			m_OnTransitionDone = null;
		}
	}

	private DepthLevelData GetDepthLevelData(DepthLevel depthLevel)
	{
		switch(depthLevel)
		{
		case DepthLevel.DEFAULT:
			return m_DefaultLevelData;
		case DepthLevel.LEVEL_1:
			return m_Level1Data;
		case DepthLevel.LEVEL_2:
			return m_Level2Data;
		case DepthLevel.LEVEL_3:
			return m_Level3Data;
		default:
			return m_DefaultLevelData;
		}
	}
}
