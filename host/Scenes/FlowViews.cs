using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Views of the flow table (Data/Flow) whose scenes are not in the first commit: the intro video
// player, the new game plus popup and the rating prompt. Their art and video are left out.
public static partial class Scenes
{
    public static void RegisterFlowViews()
    {
        SceneManager.RegisterScene("CATASTROPHE_INTROS", () => new GameObject("IntroVideo").AddComponent<IntroVideoView>());
        // Hard mode (ACTION "YES") or not is the player's answer; the back key answers no.
        SceneManager.RegisterScene("NEW_GAME_PLUS_POPUP", () => new GameObject("NewGamePlusPopup").AddComponent<BackClosedView>()
            .m_BackParameters = new Dictionary<string, object> { { "ACTION", "NO" } });
        SceneManager.RegisterScene("RATE_THIS_APP", () => new GameObject("RateThisApp").AddComponent<ClosingView>());
    }
}

/// <summary>
/// Stands in for a view that ends by itself, such as the rating prompt (the store's rating page is
/// not shown here): it closes as soon as it is opened.
/// </summary>
public class ClosingView : View
{
    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        FlowManager.Instance.TriggerAction("CLOSE");
    }
}

/// <summary>
/// Stands in for the intro video player: a video is drawn, so the one named by the flow parameter
/// VIDEO_RESOURCE plays blank with no length, and the view closes with no parameters (the views
/// below read only that it came from here).
/// </summary>
public class IntroVideoView : ClosingView
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        Debug.Log(string.Format("IntroVideoView: video {0} plays blank", parameters["VIDEO_RESOURCE"]));
    }
}

/// <summary>
/// Stands in for a popup or menu whose own buttons are art: it stays open until closed; while it
/// has focus the device back key closes it, handing back m_BackParameters.
/// </summary>
public class BackClosedView : View
{
    public Dictionary<string, object> m_BackParameters;

    protected override void OnViewOpened()
    {
        FlowManager.Instance.OnBackButtonPressed += OnBack;
    }

    protected override void OnFocusGain()
    {
        FlowManager.Instance.OnBackButtonPressed += OnBack;
    }

    protected override void OnFocusLost()
    {
        FlowManager.Instance.OnBackButtonPressed -= OnBack;
    }

    protected override void OnViewClosed()
    {
        FlowManager.Instance.OnBackButtonPressed -= OnBack;
    }

    private void OnBack()
    {
        FlowManager.Instance.OnBackButtonPressed -= OnBack;
        FlowManager.Instance.TriggerAction("CLOSE", m_BackParameters);
    }
}
