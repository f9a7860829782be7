/*
 * Unity component holding the session's current selection: city, game type, mission index, active
 * character index, and the character and play-state lists. The list setters copy the given
 * elements into this component's own lists instead of keeping the caller's list, and the mission
 * index setter clamps its input.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentLevelData : MonoBehaviour
{
	// Properties
	public List<GameEnums.eCharacters> Characters
	{
		get { return m_Characters; }
		set
		{ 
			// The existing list is cleared and refilled, so a reference taken earlier from the
			// getter sees the new contents; a null value throws at value.Count after the list has
			// already been cleared.
			m_Characters.Clear ();
			for (int i = 0; i < value.Count; i++) 
			{
				m_Characters.Add (value[i]);
			}
		}
	}

	public int CurrentCharacterIndex
	{
		get { return m_CurrentCharacterIndex; }
		set { m_CurrentCharacterIndex = value; }
	}

	public GameEnums.eLevel CityType
	{
		get{ return m_CityType; }
		set{ m_CityType = value; }
	}

	public GameEnums.eGameType GameType
	{
		get{ return m_GameType; }
		set{ m_GameType = value; }
	}

	public int CurrentMissionIndex
	{
		get{ return m_CurrentMissionIndex; }
		set
		{ 
			if (value > 7) //MAX NUMBER OF MISSIONS IS 7 cuz its array
				m_CurrentMissionIndex = 7;
			else if (value < 0)
				m_CurrentMissionIndex = 0;
			else
				m_CurrentMissionIndex = value;
		}
	}

	public List<GameEnums.ePlayStateType> PlayStateTypes
	{
		get{ return m_PlayStateTypes; }
		set
		{ 
			// Same copy-in behaviour as Characters: the backing list keeps its identity.
			m_PlayStateTypes.Clear ();
			for (int i = 0; i < value.Count; i++) 
			{
				m_PlayStateTypes.Add (value[i]);
			}
		}
	}

	// Protected Variables
	protected int m_CurrentCharacterIndex;
	protected GameEnums.eLevel m_CityType;
	protected GameEnums.eGameType m_GameType;
	protected int m_CurrentMissionIndex;
	protected List<GameEnums.eCharacters> m_Characters = new List<GameEnums.eCharacters>();
	protected List<GameEnums.ePlayStateType> m_PlayStateTypes = new List<GameEnums.ePlayStateType>();
}
