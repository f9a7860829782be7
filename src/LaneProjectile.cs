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

    #region Unity Life Cycle
    /// <summary>
    /// Obstacles of the track that the power reaches are destroyed.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D other)
    {
        PoolableObstacleCollection obstacle = other.GetComponentInParent<PoolableObstacleCollection>();
        if (obstacle != null &&
            (m_CurrentLane == GameEnums.eLane.NONE || obstacle.LaneCompatibility.Contains(m_CurrentLane)))
        {
            obstacle.SelfDestroy();
        }
    }
    #endregion

    #region Public Methods
    public bool Reaches(GameEnums.eLane lane)
    {
        return m_CurrentLane == GameEnums.eLane.NONE || m_CurrentLane == lane;
    }
    #endregion
}
