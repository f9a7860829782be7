using System;
using UnityEngine;

/// <summary>
/// Graphic effects shown according to the device's quality level (LODManager); subclasses turn
/// their effects of the current level on and off.
/// </summary>
public class ToggableGFX : MonoBehaviour
{
    public enum eLevel
    {
        LOW_END,
        MID_END,
        HIGH_END,
        HIGH = HIGH_END
    }

    #region Members

    protected eLevel m_CurrentLevel;

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        m_CurrentLevel = GetQualityLevel();
    }

    #endregion

    #region Public Methods

    public static eLevel GetQualityLevel()
    {
        return (eLevel)Enum.Parse(typeof(eLevel), SingletonComponent<LODManager>.Instance.Level);
    }

    public void PlayGFX(bool isActive, bool immediate = false)
    {
        ActivateGFX(isActive, immediate);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The base has no effect of its own.
    /// </summary>
    protected virtual void ActivateGFX(bool isActive, bool immediate = false)
    {
    }

    #endregion
}
