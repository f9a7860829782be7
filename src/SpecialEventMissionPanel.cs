/*
 * Timeline panel whose fill ends at the transformer icon. Each update tweens the icon along the
 * line and rewrites the fill edge from the icon's world x on every tween step. Reset runs
 * initialization first if it has not run yet and puts the icon back at the start, and Hide stops
 * the move tween.
 */
using UnityEngine;
using DG.Tweening;
public class SpecialEventMissionPanel : FleeDisasterMissionPanel 
{
	#region class variables
    private bool m_MissionPanelInitialized = false;

    private Tweener m_TransformerIconMoveTweener;
	#endregion

	#region properties
	public override GameEnums.eGameType GameType
	{
		get{ return GameEnums.eGameType.SPECIAL_EVENT; }
	}
	#endregion

	#region class functions
	public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
	{
		m_RescueIcon.gameObject.SetActive( true );
		base.InitializeMission(character, level);
		m_FillerRightAnchor = m_TransformerIcon.transform;

        // Material copies keep the level tint on this panel alone.
        m_StartFiller.material = new Material(m_StartFiller.material);
        m_Filler.material = new Material(m_Filler.material);
		m_StartFiller.material.SetColor("_Color", GameConstants.LEVEL_DISASTER_COLOR_ICON[level]);
		m_Filler.material.SetColor("_Color", GameConstants.LEVEL_DISASTER_COLOR_ICON[level]);

		m_Filler.material.SetFloat("_PositionRight", m_FillerRightAnchor.position.x);

        m_MissionPanelInitialized = true;
    }

    public override void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
        m_CurrentProgressionRatio = progressionRatio;


		// A ratio of 0 gives the begin point, 1 the end and 0.5 the midpoint; Vector3.Lerp clamps
		// values outside that range. The -3 z matches the reset position.
		Vector3 lerpedPosition = Vector3.Lerp( m_MeterBegin.position, m_MeterEnd.position, progressionRatio );
		lerpedPosition += new Vector3( 0, 0, -3 );

		// A new update kills the running move and leaves the icon mid-way, so the next 0.65 s
		// tween starts from there.
		if( m_TransformerIconMoveTweener != null )
		{
			m_TransformerIconMoveTweener.Kill( false );
		}

		m_TransformerIconMoveTweener = m_TransformerIcon.transform.DOMove( lerpedPosition, 0.65f ).OnUpdate(() => {
            m_Filler.material.SetFloat("_PositionRight", m_FillerRightAnchor.position.x);
		}).OnKill(() => { m_TransformerIconMoveTweener = null; });
    }

    public override void ResetMission(bool hardReset = false)
    {
        // Lets a reset arrive before InitializeMission, taking the character and city from the
        // current game state.
        if( !m_MissionPanelInitialized )
        {
            InitializeMission( GamePlayContext.Instance.CurrentCharacter.CharacterId, DisasterManager.Instance.CurrentLevelData.CityType );
        }
        base.ResetMission( hardReset );

        m_TransformerIcon.transform.position = m_MeterBegin.position;
        m_TransformerIcon.transform.position += new Vector3( 0, 0, -3 );
        

        m_Filler.material.SetFloat("_PositionRight", m_FillerRightAnchor.position.x);
    }

    public override void Hide(float duration, bool playSFX = true, bool canPause = true)
    {
        // Stops the move so its update callback no longer writes the fill after the panel hides.
        if( m_TransformerIconMoveTweener != null )
        {
            m_TransformerIconMoveTweener.Kill( false );
        }

        base.Hide( duration, playSFX, canPause );
    }
    #endregion
}
