using System;
using UnityEngine;

/// <summary>
/// QA shortcuts in the game scene, shown only when debug buttons are enabled.
/// </summary>
public class DebugButtons : MonoBehaviour
{
    #region Members

    public Action GotoPayoff;

    #endregion

    #region Unity Life Cycle

    protected void Start()
    {
        gameObject.SetActive(GameConstants.DEBUG_BUTTONS_ENABLED);
    }

    #endregion
}
