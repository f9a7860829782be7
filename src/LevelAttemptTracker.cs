#region


#endregion

/// <summary>
/// Created to track both the a level and mission for progression use.
/// The intention is to let tracking adapt to users behavior.
/// </summary>
public class LevelAttemptTracker
{
    #region Variables

    private GameEnums.eLevel m_Level;
    private int m_Mission;
    private int m_AttemptCount;

    #endregion

    /// <summary>
    /// A new tracker starts at Level NONE and Mission -1 so that it matches no real level and
    /// mission.
    /// </summary>
    public LevelAttemptTracker()
    {
        Reset();
    }

    #region Properties

    public GameEnums.eLevel Level
    {
        get { return m_Level; }
    }

    public int Mission
    {
        get { return m_Mission; }
    }

    public int AttemptCount
    {
        get { return m_AttemptCount; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Track based on an a level & mission.
    /// </summary>
    /// <param name="level">The level type</param>
    /// <param name="targetMission">The mission we are on</param>
    public void TrackAttempt(GameEnums.eLevel level, int targetMission)
    {
        // Switching to a different level or mission drops the old count, so attempts only build up
        // for the same pair back to back.
        if (m_Level != level || m_Mission != targetMission)
        {
            Reset();
        }

        m_Level = level;
        m_Mission = targetMission;
        // The first attempt at a new pair leaves the count at 1.
        m_AttemptCount++;
    }

    /// <summary>
    /// Resets the tracker
    /// </summary>
    public void Reset()
    {
        m_Level = GameEnums.eLevel.NONE;
        m_Mission = -1;
        m_AttemptCount = 0;
    }

    #endregion
}
