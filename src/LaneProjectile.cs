using UnityEngine;

/// <summary>
/// Marks the collider of a special power. A power that travels on a lane (the tornado) only clears
/// what is on that lane; NONE reaches every lane.
/// </summary>
public class LaneProjectile : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected GameEnums.eLane m_CurrentLane = GameEnums.eLane.NONE;
    #endregion

    #region Properties
    public GameEnums.eLane CurrentLane
    {
        get { return m_CurrentLane; }
        set { m_CurrentLane = value; }
    }
    #endregion

    #region Public Methods
    public bool Reaches(GameEnums.eLane lane)
    {
        return m_CurrentLane == GameEnums.eLane.NONE || m_CurrentLane == lane;
    }
    #endregion
}
