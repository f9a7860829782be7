/*
 * Places the transformer icon at the start of the timeline and measures the line without running
 * the base setup, so no face sprite or rescue icon position is set here. Resets do nothing.
 */
using UnityEngine;

public class MoroccoEscapeMissionPanel : TimeLineMissionPanel 
{
	#region properties
	public override GameEnums.eGameType GameType
	{
		get{ return GameEnums.eGameType.MOROCCO_ESCAPE; }
	}
	#endregion

	#region class functions
	public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
	{
		m_LineLength = Vector3.Distance( m_MeterBegin.position, m_MeterEnd.position );
		m_TransformerIcon.transform.position = m_MeterBegin.position;
	}

    public override void ResetMission(bool hardReset = false)
    {

    }
    #endregion
}
