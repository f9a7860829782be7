using UnityEngine;

/// <summary>
/// Base for mission progress panels; the virtual members do nothing here and subclasses override
/// what they need.
/// </summary>
public class MissionUIPanel : GameUIPanel
{
    #region Class Variables

    protected float m_CurrentProgressionRatio;

    #endregion

    #region Properties
    public float CurrentProgressionRatio
    {
        get { return m_CurrentProgressionRatio; }
    }
    public virtual GameEnums.eGameType GameType
	{
		get
		{
			return GameEnums.eGameType.NONE;
		}
	}
	#endregion

	#region Class Functions
	public virtual void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
    {
    }
    public virtual void ResetMission(bool hardReset = false)
    {
        //do not use m_CurrentProgressionRatio = 0; here else it is impossible to make a progressive depletion 
        //as reset is called on stageinit
    }
    public virtual void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
    }

    public virtual void OnCharacterHit(float livesLeft)
    {
    }

    public virtual void OnCharacterInSpecialMode()
    {

    }
    #endregion
}
