/*
 * Serializable progress record for one city: its level, current mission index, state, mission type
 * and unlock flag. The two properties read completion purely from the mission index.
 */
using System;
using UnityEngine;

[Serializable]
public class CityStatus 
{
	public GameEnums.eLevel m_CityType;
	public int m_CurrentMissionIndex;
	public GameEnums.eCityState m_CityState;
	public GameEnums.eGameType m_CurrentMissionType;
	public bool m_IsUnlocked;

	public CityStatus()
	{
	}

    public CityStatus(GameEnums.eLevel cityType, int missionIndex, GameEnums.eCityState cityState, 
                      GameEnums.eGameType missionType, bool isUnlocked)
	{
		m_CityType = cityType;
		m_CurrentMissionIndex = missionIndex;
		m_CityState = cityState;
		m_CurrentMissionType = missionType;
		m_IsUnlocked = isUnlocked;
	}

	public bool IsCompleted
	{
		// Index 8 or more counts as completed, so index 7 is the final mission still in play
		// (AtLastMission).
		get { return m_CurrentMissionIndex > 7; }
	}

	public bool AtLastMission
	{
		get { return m_CurrentMissionIndex == 7; }
	}
}
