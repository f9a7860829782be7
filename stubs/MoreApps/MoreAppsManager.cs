// Stand-in for the cross-promotion ("more apps") service: its button is never drawn or tapped here;
// the stand-in only keeps whether it was asked to show the button.
using System;
using UnityEngine;

public class MoreAppsManager
{
    #region Members

    private static MoreAppsManager s_Instance;

    public Action moreAppsTappedCallback;
    public Action moreAppsFinishedCallback;

    private bool m_IsButtonShown;

    #endregion

    #region Properties

    public static MoreAppsManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MoreAppsManager();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull
    {
        get { return s_Instance == null; }
    }

    public bool IsButtonShown
    {
        get { return m_IsButtonShown; }
    }

    #endregion

    #region Public Methods

    public void ShowMoreAppsButton(string location, string anchorPrefabPath)
    {
        m_IsButtonShown = true;
        Debug.Log(string.Format("MoreAppsManager: more-apps button asked at '{0}' (nothing drawn)", location));
    }

    public void HideMoreAppsButton()
    {
        m_IsButtonShown = false;
    }

    public void HideMoreAppsButtonImmediately()
    {
        m_IsButtonShown = false;
    }

    #endregion
}
