/*
 * Shows a boss health bar. Each mission update tweens a ratio from the value currently in the
 * bar's shader toward the new progression, and every tween step writes that ratio to the shader
 * and a gradient color to the material. A hard reset tweens the bar back to full.
 */
using UnityEngine;
using DG.Tweening;

public class MorbotMissionPanel : MissionUIPanel 
{
	#region class variables
	protected const string RATIO_PROPERTY_NAME = "_PositionRight";

	[SerializeField]
	protected Renderer	m_MorbotLifeRenderer	= null;
	[SerializeField]
	protected GameEnums.eGameType m_GameType = GameEnums.eGameType.MORBOT_KING;

	protected float m_CurrentRatio = 1.0f;

	#region tweeners
	protected Tweener	m_Tweener = null;
	#endregion

	[SerializeField]
	protected Gradient m_ColorGradient = null;
	#endregion
	
	#region properties
	public override GameEnums.eGameType GameType
	{
		get{ return m_GameType; }
	}

	protected float CurrentRatio
	{
		get{ return m_CurrentRatio; }
		set{ m_CurrentRatio = value; }
	}
	#endregion

	#region class functions
	public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        base.InitializeMission(character, level);
		// Gives the renderer its own material copy before any property is written.
		m_MorbotLifeRenderer.material = new Material( m_MorbotLifeRenderer.material );
		
    }
	
    public override void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
        base.UpdateMission(progressionRatio, livesLeft, civilian);
        UpdateHealthBar( progressionRatio );
    }
	
	protected void UpdateHealthBar( float ratio )
	{
		float fromRatio = m_MorbotLifeRenderer.material.GetFloat( RATIO_PROPERTY_NAME );
		if( m_Tweener != null )
		{
			m_Tweener.Kill(false);
		}
		// The tween is speed-based, so 1.0 means one unit of ratio per second: going from 1 to 0.4
		// takes 0.6 s. Starting from the shader's value keeps the bar continuous when a tween is
		// replaced.
		m_Tweener = DOTween.To(x => CurrentRatio = x, fromRatio, ratio, 1.0f).SetSpeedBased().SetEase(Ease.InOutQuad).OnUpdate( OnTweenUpdate ).OnKill(() => { m_Tweener = null; });


	}

	protected void OnTweenUpdate()
	{
		Color newColor = m_ColorGradient.Evaluate( CurrentRatio );
		m_MorbotLifeRenderer.material.SetFloat(RATIO_PROPERTY_NAME, CurrentRatio);
		m_MorbotLifeRenderer.material.color = newColor;
    }

    public override void ResetMission(bool hardReset = false)
    {
        // Soft resets leave the bar where it is.
        base.ResetMission(false);
        if (hardReset)
        {
            UpdateHealthBar(1);
        }
    }
    #endregion
}
