// Stand-in for the native web view: opens nothing, records the last address it was asked to open.
using UnityEngine;

public static class NativeWebViewManager
{
    #region Members

    private static string s_LastUrl;

    #endregion

    #region Properties

    public static string LastUrl
    {
        get { return s_LastUrl; }
    }

    #endregion

    #region Public Methods

    public static void NativeWebViewShowView(string url)
    {
        s_LastUrl = url;
        Debug.Log(string.Format("NativeWebViewManager: asked to open {0}", url));
    }

    #endregion
}
