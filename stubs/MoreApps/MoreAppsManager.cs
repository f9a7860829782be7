// Stand-in for the cross-promotion ("more apps") service: its button is never drawn here, so it is
// never tapped and its callbacks never run; asking to show it is written to the log.
using System;
using UnityEngine;

public class MoreAppsManager
{
    #region Members

    private static MoreAppsManager s_Instance;

    public Action moreAppsTappedCallback;
    public Action moreAppsFinishedCallback;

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

    #endregion

    #region Public Methods

    public void ShowMoreAppsButton(string location, string anchorPrefabPath)
    {
        Debug.Log(string.Format("MoreAppsManager: more-apps button asked at '{0}' (nothing drawn)", location));
    }

    public void HideMoreAppsButton()
    {
    }

    public void HideMoreAppsButtonImmediately()
    {
    }

    #endregion
}
