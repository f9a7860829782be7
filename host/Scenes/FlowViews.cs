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
        SceneManager.RegisterScene("NEW_GAME_PLUS_POPUP", BuildNewGamePlusPopup);
        SceneManager.RegisterScene("RATE_THIS_APP", () => new GameObject("RateThisApp").AddComponent<ClosingView>());
    }

    /// <summary>
    /// Hard mode or not is the player's answer (the ACTION the menu reads): the yes and no buttons,
    /// or the back key for no.
    /// </summary>
    private static void BuildNewGamePlusPopup()
    {
        GameObject root = new GameObject("NewGamePlusPopup");
        BackClosedView view = root.AddComponent<BackClosedView>();
        view.m_BackParameters = new Dictionary<string, object> { { "ACTION", "NO" } };
        view.AddClosingButton(AddUiButton<UIButton>(root, "YesButton", new Vector3(-300f, -50f, 0f)), new Dictionary<string, object> { { "ACTION", "YES" } });
        view.AddClosingButton(AddUiButton<UIButton>(root, "NoButton", new Vector3(300f, -50f, 0f)), view.m_BackParameters);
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
/// Stands in for a popup or menu: it stays open until closed by one of its closing buttons or, while
/// it has focus, by the device back key, handing back m_BackParameters. The back key closes it alone:
/// what the view covered (such as a menu state's own back handler) gets the key back afterwards.
/// </summary>
public class BackClosedView : View
{
    public Dictionary<string, object> m_BackParameters;

    private System.Action m_CoveredBackHandler;
    private bool m_HasBackKey;
    private bool m_IsClosing;

    /// <summary>
    /// The button closes the view handing back parameters.
    /// </summary>
    public void AddClosingButton(UIButton button, Dictionary<string, object> parameters)
    {
        button.ButtonFiredResponse += () => CloseWith(parameters);
    }

    protected override void OnViewOpened()
    {
        TakeBackKey();
    }

    protected override void OnFocusGain()
    {
        TakeBackKey();
    }

    protected override void OnFocusLost()
    {
        GiveBackBackKey();
    }

    protected override void OnViewClosed()
    {
        GiveBackBackKey();
    }

    protected void CloseWith(Dictionary<string, object> parameters)
    {
        // A second answer while closing would close the view under this one.
        if (m_IsClosing)
        {
            return;
        }
        m_IsClosing = true;
        GiveBackBackKey();
        FlowManager.Instance.TriggerAction("CLOSE", parameters);
    }

    private void TakeBackKey()
    {
        m_CoveredBackHandler = FlowManager.Instance.OnBackButtonPressed;
        FlowManager.Instance.OnBackButtonPressed = OnBack;
        m_HasBackKey = true;
    }

    private void GiveBackBackKey()
    {
        if (m_HasBackKey)
        {
            m_HasBackKey = false;
            FlowManager.Instance.OnBackButtonPressed = m_CoveredBackHandler;
            m_CoveredBackHandler = null;
        }
    }

    private void OnBack()
    {
        CloseWith(m_BackParameters);
    }
}
