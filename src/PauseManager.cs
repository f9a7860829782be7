/*
 * Holds one paused flag and a list of pausable listeners. Pause and Resume set the flag first,
 * then call OnPause or OnResume on each listener, so a listener reading IsPaused in its callback
 * already sees the new value.
 */
using System.Collections.Generic;
using TelraTia.BudgeAnimations;

/// <summary>
/// The game's pause: Pause and Resume tell every registered pausable; timers and states that handle
/// the pause read IsPaused.
/// </summary>
public class PauseManager : SingletonComponent<PauseManager>
{
    #region Members

    private bool m_IsPaused;
    private readonly List<PausableComponent> m_Listeners = new List<PausableComponent>();

    #endregion

    #region Properties

    public bool IsPaused
    {
        get { return m_IsPaused; }
    }

    #endregion

    #region Public Methods

    public void Pause()
    {
        m_IsPaused = true;
        // Walking a copy lets a listener register or unregister during its callback; repeated
        // Pause calls notify every listener again.
        PausableComponent[] listeners = m_Listeners.ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            listeners[i].OnPause();
        }
    }

    public void Resume()
    {
        m_IsPaused = false;
        PausableComponent[] listeners = m_Listeners.ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            listeners[i].OnResume();
        }
    }

    public void RegisterListener(PausableComponent listener)
    {
        // Duplicates are ignored, so each listener is called once per Pause or Resume.
        if (!m_Listeners.Contains(listener))
        {
            m_Listeners.Add(listener);
        }
    }

    public void UnregisterListener(PausableComponent listener)
    {
        m_Listeners.Remove(listener);
    }

    #endregion
}
