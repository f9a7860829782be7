/*
 * Sets up a rescue timeline whose fill ends at a disaster icon loaded for each level, and tints
 * both fill pieces with the level's color.
 */
using UnityEngine;
public class RescueMissionPanel : FleeDisasterMissionPanel 
{
	#region properties
	public override GameEnums.eGameType GameType
	{
		get{ return GameEnums.eGameType.RESCUE_STRAGGLERS; }
	}
	#endregion

	#region class functions
	public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
	{
		m_RescueIcon.gameObject.SetActive( true );
		base.InitializeMission(character, level);


		// Loads the icon prefab by the level's name from Resources, and its transform then serves
		// as the fill's right anchor.
		m_DisasterIcon = Instantiate( Resources.Load( "Prefabs/UI/InGameUI/MissionPanels/DisasterIcons/" + GameConstants.LEVEL_DISASTER_ICON[level] ) ) as GameObject;
		m_DisasterIcon.transform.parent = m_DisasterIconAnchor;
		m_DisasterIcon.transform.Reset();
		m_FillerRightAnchor = m_DisasterIcon.transform;

		m_StartFiller.material.SetColor("_Color", GameConstants.LEVEL_DISASTER_COLOR_ICON[level]);
		m_Filler.material.SetColor("_Color", GameConstants.LEVEL_DISASTER_COLOR_ICON[level]);

		m_DisasterIconAnchor.localPosition = new Vector3( -20, m_DisasterIconAnchor.localPosition.y, m_DisasterIconAnchor.localPosition.z );

		// The shader takes the anchor's world x, so it is written only after the anchor has moved
		// to local x -20.
		m_Filler.material.SetFloat("_PositionRight", m_FillerRightAnchor.position.x);
	}
    #endregion
}
