/// <summary>
/// Opens the user agreement page in a native web view when the internet is reachable, and otherwise
/// shows the no-WiFi popup.
/// </summary>
public class UserAgreementButton: UIButton
{
    public override void OnButtonFire()
    {
        base.OnButtonFire();
        if (BudgeInternetReachability.Instance.IsInternetReachable)
        {
            NativeWebViewManager.NativeWebViewShowView("https://legal.example/en/legal-embed/eula/");
        }
        else
        {
            GenericFunctions.ShowNoWifiPopup();
        }
    }
}
