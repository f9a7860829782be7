using UnityEngine;

/// <summary>
/// Eases the game's time scale to a target over a duration of real time, so slow motion and
/// freezes start and end smoothly. A duration of 0 applies the scale at once.
/// </summary>
public class TimeScaleController : SingletonComponent<TimeScaleController>
{
    #region Members

    private float m_StartScale = 1f;
    private float m_TargetScale = 1f;
    private float m_Duration;
    private float m_ElapsedTime;
    private bool m_IsChanging;

    #endregion

    #region Unity Life Cycle

    protected virtual void Update()
    {
        if (!m_IsChanging)
        {
            return;
        }

        // Real time, since the scaled time is what is being changed.
        m_ElapsedTime += Time.unscaledDeltaTime;
        float ratio = Mathf.Clamp01(m_ElapsedTime / m_Duration);
        Time.timeScale = Mathf.Lerp(m_StartScale, m_TargetScale, ratio);

        if (ratio >= 1f)
        {
            m_IsChanging = false;
        }
    }

    #endregion

    #region Public Methods

    public void SetTimeScale(float timeScale, float duration)
    {
        if (duration <= 0f)
        {
            m_IsChanging = false;
            Time.timeScale = timeScale;
            return;
        }

        m_StartScale = Time.timeScale;
        m_TargetScale = timeScale;
        m_Duration = duration;
        m_ElapsedTime = 0f;
        m_IsChanging = true;
    }

    #endregion
}
