using UnityEngine;

/// <summary>
/// Counts game time toward a duration while its owner calls Update every frame; m_OnUpdate runs on
/// each counted frame and m_OnDone once when the duration is reached. A timer handling the pause
/// manager does not count while the game is paused. A timer on unscaled time counts real time,
/// so it also ends while the time scale is 0.
/// </summary>
public class Timer
{
    public delegate void OnDone();

    #region Members

    public OnDone m_OnDone;
    public System.Action m_OnUpdate;

    private float m_StartTime;
    private float m_ElapsedTime;
    private bool m_IsStarted;
    private bool m_IsHandlingPauseManager;
    private bool m_IsUsingUnscaledTime;

    #endregion

    #region Properties

    /// <summary>
    /// The duration counted from each start.
    /// </summary>
    public float StartTime
    {
        get { return m_StartTime; }
        set { m_StartTime = value; }
    }

    public bool IsStarted
    {
        get { return m_IsStarted; }
    }

    public bool IsHandlingPauseManager
    {
        get { return m_IsHandlingPauseManager; }
        set { m_IsHandlingPauseManager = value; }
    }

    public bool IsUsingUnscaledTime
    {
        get { return m_IsUsingUnscaledTime; }
        set { m_IsUsingUnscaledTime = value; }
    }

    /// <summary>
    /// Elapsed part of the duration, 0 to 1.
    /// </summary>
    public float Ratio
    {
        get
        {
            if (m_StartTime <= 0f)
            {
                return 1f;
            }
            return Mathf.Clamp01(m_ElapsedTime / m_StartTime);
        }
    }

    #endregion

    #region Constructors

    public Timer() : this(0f)
    {
    }

    public Timer(float duration)
    {
        m_StartTime = duration;
    }

    #endregion

    #region Public Methods

    public void Start()
    {
        m_ElapsedTime = 0f;
        m_IsStarted = true;
    }

    public void Start(float duration)
    {
        m_StartTime = duration;
        Start();
    }

    public void Restart()
    {
        Start();
    }

    public void Stop()
    {
        m_IsStarted = false;
    }

    public void Update()
    {
        if (!m_IsStarted)
        {
            return;
        }

        if (m_IsHandlingPauseManager && !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused)
        {
            return;
        }

        m_ElapsedTime += m_IsUsingUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

        m_OnUpdate.SafeInvoke();

        if (m_ElapsedTime >= m_StartTime)
        {
            // Stopped before the callback, so the callback may start the timer again.
            m_IsStarted = false;
            if (m_OnDone != null)
            {
                m_OnDone();
            }
        }
    }

    #endregion
}
