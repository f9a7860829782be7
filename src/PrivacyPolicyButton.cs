/*
 * Logs a privacy-policy telemetry event and runs the base button handling, then opens the privacy
 * page in a native web view when the internet is reachable, or shows the no-wifi popup otherwise.
 */
using UnityEngine;

public class PrivacyPolicyButton : UIButton {
    public override void OnButtonFire() {
        Telemetry.Settings_PrivacyPolicy();
        base.OnButtonFire();
        
        if (BudgeInternetReachability.Instance.IsInternetReachable) {
            NativeWebViewManager.NativeWebViewShowView("https://www.telratia.example/?p=privacy&hide_topbar=yes");
        } else {
            GenericFunctions.ShowNoWifiPopup();
        }
    }
}
