using System.Collections.Generic;
using TelraTia.AgeGates.Legacy.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// UI (J21, J22, J26): buttons pressed by touch, the pause menu and fail popup over the game scene,
// the settings entry behind the age gate, the legal buttons that need the internet.
public class UiTests
{
    private static readonly string[] DIGIT_NAMES = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    // Stands where the game scene is: records what the flow hands it when a view over it closes.
    private class UnderView : View
    {
        public readonly List<Dictionary<string, object>> Returns = new List<Dictionary<string, object>>();
        public readonly List<string> FromKeys = new List<string>();

        public override void GainFocus(Dictionary<string, object> parameters)
        {
            base.GainFocus(parameters);
            Returns.Add(parameters);
            FromKeys.Add(FlowManager.Instance.FromViewKey);
        }
    }

    private class NotificationLog : IObserver
    {
        public readonly List<ButtonComponent.ButtonState> States = new List<ButtonComponent.ButtonState>();

        public void OnNotify(ISubject subject, object args)
        {
            States.Add(((UIButton)subject).State);
        }
    }

    private static UnderView Boot()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SceneManager.RegisterScene("UNDER", () => new GameObject("Under").AddComponent<UnderView>());
        FlowManager flow = new GameObject("FlowManager").AddComponent<FlowManager>();
        Scenes.Set(flow, "m_StartViewKey", "UNDER");
        EngineLoop.Run(10);
        return (UnderView)flow.CurrentView;
    }

    private static void Press(View view, string buttonName)
    {
        view.transform.Find(buttonName).GetComponent<UIButton>().OnButtonFire();
        EngineLoop.Run(10);
    }

    private static List<int> Answer(SequenceAgeGateView gate)
    {
        List<int> digits = new List<int>();
        foreach (string word in gate.ChallengeText.Substring("Tap: ".Length).Split(", "))
        {
            digits.Add(System.Array.IndexOf(DIGIT_NAMES, word));
        }
        return digits;
    }

    private static void Enter(SequenceAgeGateView gate, List<int> digits)
    {
        foreach (int digit in digits)
        {
            gate.transform.Find("Digit" + digit).GetComponent<UIButton>().OnButtonFire();
        }
        EngineLoop.Run(10);
    }

    [Fact]
    public void ButtonPressedByTouchFiresOnReleaseAndCancelsWhenTheTouchSlidesOff()
    {
        EngineLoop.Reset();
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;
        camera.GetComponent<Camera>().orthographicSize = 540f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        UIButton button = Scenes.AddUiButton<UIButton>(new GameObject("Panel"), "Button", Vector3.zero);
        NotificationLog log = new NotificationLog();
        button.RegisterObserver(log);
        Vector2 onButton = new Vector2(Screen.width / 2f, Screen.height / 2f);

        Input.PressTouch(0, onButton);
        EngineLoop.Run(2);
        Input.ReleaseTouch(0);
        EngineLoop.Run(2);
        Assert.Equal(new[] { ButtonComponent.ButtonState.ButtonDown, ButtonComponent.ButtonState.ButtonFire, ButtonComponent.ButtonState.ButtonUp }, log.States);

        log.States.Clear();
        Input.PressTouch(1, onButton);
        EngineLoop.Run(2);
        Input.MoveTouch(1, onButton + new Vector2(300f, 0f));
        EngineLoop.Run(2);
        Input.ReleaseTouch(1);
        EngineLoop.Run(2);
        Assert.Equal(new[] { ButtonComponent.ButtonState.ButtonDown, ButtonComponent.ButtonState.ButtonCancel }, log.States);

        // A locked button takes no touch, nor does one scaled to nothing (hidden) on the touch's point.
        log.States.Clear();
        button.SetEnabled(false);
        Input.PressTouch(2, onButton);
        EngineLoop.Run(2);
        Input.ReleaseTouch(2);
        EngineLoop.Run(2);
        button.SetEnabled(true);
        button.transform.localScale = Vector3.zero;
        Input.PressTouch(3, onButton);
        EngineLoop.Run(2);
        Input.ReleaseTouch(3);
        EngineLoop.Run(2);
        Assert.Empty(log.States);
    }

    // The in-game pause button: a PausePanel around a game button.
    private static CustomGameButton AddPauseButton(View under)
    {
        GameObject panel = new GameObject("PausePanel");
        panel.SetActive(false);
        panel.transform.SetParent(under.transform, false);
        PausePanel pausePanel = panel.AddComponent<PausePanel>();
        CustomGameButton button = Scenes.AddUiButton<CustomGameButton>(panel, "PauseButton", Vector3.zero);
        Scenes.Set(pausePanel, "m_UIButton", button);
        panel.SetActive(true);
        EngineLoop.Run(2);
        return button;
    }

    private static View Pause(CustomGameButton pauseButton)
    {
        pauseButton.OnButtonDown();
        pauseButton.OnButtonFire();
        EngineLoop.Run(10);
        Assert.True(PauseManager.Instance.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        return FlowManager.Instance.CurrentView;
    }

    [Fact]
    public void PauseThenResumeStartOverAndHomeHandTheGameSceneTheParametersItReads()
    {
        UnderView under = Boot();
        CustomGameButton pauseButton = AddPauseButton(under);
        AudioManager.Instance.PlayMusic(AudioClip.Create("Music", 441000, 1, 44100, false));

        View pauseMenu = Pause(pauseButton);
        Assert.Equal("PAUSE_MENU", pauseMenu.Key);
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Press(pauseMenu, "ResumeButton");
        Assert.Same(under, FlowManager.Instance.CurrentView);
        Assert.False(PauseManager.Instance.IsPaused);
        Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.False(under.Returns[0].ContainsKey(PauseMenuView.PARAMETER_KEY));

        Press(Pause(pauseButton), "StartOverButton");
        Assert.Equal(PauseMenuView.RESET_LEVEL_KEY, under.Returns[1][PauseMenuView.PARAMETER_KEY]);
        Assert.Equal(TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE, under.Returns[1]["PortalObjective"]);

        Press(Pause(pauseButton), "HomeButton");
        Assert.Equal(PauseMenuView.GOTO_MAIN_MENU_KEY, under.Returns[2][PauseMenuView.PARAMETER_KEY]);
        Assert.Equal(TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU, under.Returns[2]["PortalObjective"]);
        Assert.Equal(new[] { "PAUSE_MENU", "PAUSE_MENU", "PAUSE_MENU" }, under.FromKeys);
        Assert.False(PauseManager.Instance.IsPaused);
    }

    [Fact]
    public void FailPopupOffersStartOverAndGoesHomeOnTheBackButton()
    {
        UnderView under = Boot();

        FlowManager.Instance.TriggerAction("GO_TO_FAIL_POPUP");
        EngineLoop.Run(10);
        Press(FlowManager.Instance.CurrentView, "StartOverButton");
        Assert.Equal(PauseMenuView.RESET_LEVEL_KEY, under.Returns[0][PauseMenuView.PARAMETER_KEY]);

        FlowManager.Instance.TriggerAction("GO_TO_FAIL_POPUP");
        EngineLoop.Run(10);
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(10);
        Assert.Equal(PauseMenuView.GOTO_MAIN_MENU_KEY, under.Returns[1][PauseMenuView.PARAMETER_KEY]);
        Assert.Equal(TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU, under.Returns[1]["PortalObjective"]);
        Assert.Equal(new[] { "FAIL_POPUP", "FAIL_POPUP" }, under.FromKeys);
    }

    /// <summary>
    /// The menu's settings button (behind the age gate) once the city selection takes touches.
    /// </summary>
    private static UIButton BootMenuSettingsButton()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SaveManager.Instance.Save("FTUX_Completed", true);
        Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);
        EngineLoop.Run(180);
        return MainMenuContext.Instance.SettingPanel.UIButton;
    }

    private static void Touch(UIButton button)
    {
        Input.PressTouch(0, Camera.main.WorldToScreenPoint(button.transform.position));
        EngineLoop.Run(2);
        Input.ReleaseTouch(0);
        EngineLoop.Run(10);
    }

    [Fact]
    public void AgeGateLetsThroughOnTheRightAnswerOnlyAndTheSettingsOpenAfterIt()
    {
        UIButton settingsButton = BootMenuSettingsButton();

        Touch(settingsButton);
        SequenceAgeGateView gate = Assert.IsAssignableFrom<SequenceAgeGateView>(FlowManager.Instance.CurrentView);
        Assert.True(PauseManager.Instance.IsPaused);
        List<int> wrong = Answer(gate);
        wrong[1] = (wrong[1] + 1) % 10;
        Enter(gate, wrong);

        Assert.Equal("MainMenu", FlowManager.Instance.CurrentView.Key);
        Assert.False(PauseManager.Instance.IsPaused);

        // The settings button shows again once the menu has its focus back.
        EngineLoop.Run(60);
        Touch(settingsButton);
        gate = Assert.IsAssignableFrom<SequenceAgeGateView>(FlowManager.Instance.CurrentView);
        Enter(gate, Answer(gate));

        Assert.Equal("INFO_MENU", FlowManager.Instance.CurrentView.Key);
    }

    [Fact]
    public void CancelledAgeGateClosesWithoutOpeningTheSettings()
    {
        Touch(BootMenuSettingsButton());
        Press(FlowManager.Instance.CurrentView, "CancelButton");

        Assert.Equal("MainMenu", FlowManager.Instance.CurrentView.Key);
        Assert.False(PauseManager.Instance.IsPaused);
    }

    [Fact]
    public void PrivacyPolicyOpensInTheWebViewOnlineAndShowsTheNoConnectionPopupOffline()
    {
        Boot();
        FlowManager.Instance.TriggerAction("GO_TO_SETTINGS");
        EngineLoop.Run(10);
        View settings = FlowManager.Instance.CurrentView;

        BudgeInternetReachability.Instance.IsInternetReachable = true;
        Press(settings, "PrivacyPolicyButton");
        Assert.Equal("https://www.telratia.example/?p=privacy&hide_topbar=yes", NativeWebViewManager.LastUrl);
        Assert.Same(settings, FlowManager.Instance.CurrentView);

        BudgeInternetReachability.Instance.IsInternetReachable = false;
        Press(settings, "PrivacyPolicyButton");
        Assert.Equal("NO_WIFI_POPUP", FlowManager.Instance.CurrentView.Key);
        BudgeInternetReachability.Instance.IsInternetReachable = true;
    }
}
