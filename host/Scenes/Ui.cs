using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes of the UI views: settings, age gate and no-connection popup
// (what the engine would load from their scenes; the art is left out).
public static partial class Scenes
{
    public static void RegisterUi()
    {
        // The settings view is the INFO_MENU: the game scene resumes the tutorial when it closes.
        SceneManager.RegisterScene("INFO_MENU", BuildSettings);
        SceneManager.RegisterScene("AGE_GATE", BuildAgeGate);
        // The popup telling that the internet can't be reached (its message is art).
        SceneManager.RegisterScene("NO_WIFI_POPUP", () => new GameObject("NoWifiPopup").AddComponent<BackClosedView>());
    }

    // A button of the 3D UI: a sprite quad (AlriLix on a mesh renderer).
    public static T AddUiButton<T>(GameObject parent, string name, Vector3 localPosition) where T : UIButton
    {
        GameObject button = AddChild(parent, name);
        button.transform.localPosition = localPosition;
        button.transform.localScale = new Vector3(100f, 100f, 1f);
        AddBlankRenderer(button);
        button.AddComponent<AlriLix>();
        return button.AddComponent<T>();
    }

    private static void BuildSettings()
    {
        GameObject root = new GameObject("Settings");
        root.AddComponent<BackClosedView>();
        AddUiButton<PrivacyPolicyButton>(root, "PrivacyPolicyButton", new Vector3(0f, 150f, 0f));
        AddUiButton<UserAgreementButton>(root, "UserAgreementButton", Vector3.zero);
        AddUiButton<RestorePurchaseFAQButton>(root, "RestorePurchaseFAQButton", new Vector3(0f, -150f, 0f));
    }

    private static void BuildAgeGate()
    {
        GameObject root = new GameObject("AgeGate");
        CustomSequenceAgeGatePopupView view = root.AddComponent<CustomSequenceAgeGatePopupView>();
        var digits = new System.Collections.Generic.List<UIButton>();
        for (int digit = 0; digit < 10; digit++)
        {
            digits.Add(AddUiButton<UIButton>(root, "Digit" + digit, new Vector3(-450f + digit * 100f, 0f, 0f)));
        }
        Set(view, "m_DigitButtons", digits);
        Set(view, "m_CancelButton", AddUiButton<UIButton>(root, "CancelButton", new Vector3(450f, 300f, 0f)));
        GameObject leavingNotice = AddChild(root, "LeavingNotice");
        Set(view, "m_LeavingNotice", leavingNotice);
    }
}
