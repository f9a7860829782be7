using UnityEngine;

/// <summary>
/// The energon the player has collected, which fills the power meter. In special mode the meter
/// empties over the special's duration; when it is empty the special ends.
/// </summary>
public class CollectableCounter : SingletonComponent<CollectableCounter>
{
    #region Members

    protected float m_Counter;
    protected float m_MaxEnergonCount = GameConstants.MAXIMUM_ENERGON_COUNT;
    protected bool m_IsDepleting;
    protected float m_DepletionPerSecond;

    #endregion

    #region Properties / Accessors

    public float Counter
    {
        get { return m_Counter; }
    }

    #endregion

    #region Unity Life Cycle

    protected void Update()
    {
        if (!m_IsDepleting || PauseManager.Instance.IsPaused)
        {
            return;
        }

        m_Counter = Mathf.Max(0f, m_Counter - m_DepletionPerSecond * Time.deltaTime);
        if (m_Counter <= 0f)
        {
            m_IsDepleting = false;
            OnMeterDepleted();
        }
    }

    #endregion

    #region Public Methods

    public void Add(float energonValue)
    {
        m_Counter = Mathf.Min(m_MaxEnergonCount, m_Counter + energonValue);
    }

    public void Set(int count)
    {
        m_IsDepleting = false;
        m_Counter = Mathf.Clamp(count, 0f, m_MaxEnergonCount);
    }

    /// <summary>
    /// A full meter empties over the given time.
    /// </summary>
    public void StartMeterDepletion(float meterDepletionTime)
    {
        m_DepletionPerSecond = meterDepletionTime > 0f ? m_MaxEnergonCount / meterDepletionTime : m_MaxEnergonCount;
        m_IsDepleting = true;
    }

    /// <summary>
    /// The transformation that the full meter asked for will not happen: the meter starts again
    /// from empty.
    /// </summary>
    public void CancelTransformation()
    {
        m_IsDepleting = false;
        m_Counter = 0f;

        Character character = CurrentCharacter;
        if (character != null)
        {
            character.SpecialModeActivated = false;
            character.SpecialModeFinishing = false;
        }
    }

    public void UpdateMaxEnergonCount()
    {
        m_MaxEnergonCount = GameConstants.MAXIMUM_ENERGON_COUNT;
        m_Counter = Mathf.Min(m_Counter, m_MaxEnergonCount);
    }

    #endregion

    #region Protected Methods

    protected Character CurrentCharacter
    {
        get { return GamePlayContext.Instance != null ? GamePlayContext.Instance.CurrentCharacter : null; }
    }

    /// <summary>
    /// The special is over: a running character leaves it now, any other at its next run.
    /// </summary>
    protected void OnMeterDepleted()
    {
        Character character = CurrentCharacter;
        if (character == null || !character.SpecialModeActivated)
        {
            return;
        }

        character.SpecialModeFinishing = true;

        if (character.IsRunning())
        {
            character.QueuedSwipe = GameEnums.eSwipe.NONE;
            character.OnSpecialDone();
        }
    }

    #endregion
}
