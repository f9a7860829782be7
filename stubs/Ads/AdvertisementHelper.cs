// Stand-in for the ads wrapper (interstitials). No ad network here: nothing is shown and the call
// reports that no ad was shown.
using UnityEngine;

public static class AdvertisementHelper
{
    #region Public Methods

    public static bool ShowInterstitial(string adHook, string placement = "")
    {
        Debug.Log(string.Format("AdvertisementHelper: interstitial '{0}' not shown (no ads here)", adHook));
        return false;
    }

    #endregion
}
