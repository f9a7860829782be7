/*
 * Drives the game's UI in two ways: through touches fed to Input and run through frames, and
 * through OnButtonFire called directly on a named child button. The gameplay tests go from the
 * program's start through the menu into a run. They then wait for each view or menu state with
 * GameplayBoot.RunUntil and a predicate instead of a fixed step count. The age-gate tests read the
 * challenge text, turn its number words into digits and press the digit buttons. Boot gives a
 * minimal flow whose start view is an UnderView, for tests that only need the settings over
 * something.
 */
using System.Collections.Generic;
using TelraTia.AgeGates.Legacy.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// UI: buttons pressed by touch, the pause menu and fail popup over the game scene
// from the program's start, the settings entry behind the age gate, the legal buttons that need the
// internet.
public class UiTests
{
    /// <summary>
    /// Each word sits at the index of its digit, so its position is its value; Answer relies on
    /// this order.
    /// </summary>
    private static readonly string[] DIGIT_NAMES = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    // Stands for the view under the settings: records what the flow hands it when a view over it closes.
    private class UnderView : View
    {
        /// <summary>
        /// The two lists stay in step: each focus gained adds the parameters to one list and the
        /// key of the view that closed to the other.
        /// </summary>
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
            // Only a UIButton may notify this log; any other subject makes the cast throw.
            States.Add(((UIButton)subject).State);
        }
    }

    private static UnderView Boot()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SceneManager.RegisterScene("UNDER", () => new GameObject("Under").AddComponent<UnderView>());
        // The flow is built by hand and its m_StartViewKey is set to UNDER before any frame runs,
        // so the first view it opens is an UnderView.
        FlowManager flow = new GameObject("FlowManager").AddComponent<FlowManager>();
        Scenes.Set(flow, "m_StartViewKey", "UNDER");
        EngineLoop.Run(10);
        return (UnderView)flow.CurrentView;
    }

    private static void Press(View view, string buttonName)
    {
        // Fires the button directly, with no touch or hit test, then gives the result ten steps.
        view.transform.Find(buttonName).GetComponent<UIButton>().OnButtonFire();
        EngineLoop.Run(10);
    }

    private static List<int> Answer(SequenceAgeGateView gate)
    {
        List<int> digits = new List<int>();
        // A challenge such as Tap: three, one, four gives 3, 1, 4; any word not in DIGIT_NAMES
        // gives -1.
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
            // Presses the buttons Digit0 to Digit9 by name, in the order the digits are given.
            gate.transform.Find("Digit" + digit).GetComponent<UIButton>().OnButtonFire();
        }
        EngineLoop.Run(10);
    }

    [Fact]
    public void ButtonPressedByTouchFiresOnReleaseAndCancelsWhenTheTouchSlidesOff()
    {
        EngineLoop.Reset();
        Scenes.BuildCameras();
        UIButton button = Scenes.AddUiButton<UIButton>(new GameObject("Panel"), "Button", Vector3.zero);
        NotificationLog log = new NotificationLog();
        button.RegisterObserver(log);
        // The screen centre, where the button placed at the world origin is expected to appear
        // under the cameras Scenes.BuildCameras makes.
        Vector2 onButton = new Vector2(Screen.width / 2f, Screen.height / 2f);

        Input.PressTouch(0, onButton);
        EngineLoop.Run(2);
        Input.ReleaseTouch(0);
        EngineLoop.Run(2);
        // A press and release on the button reports down, fire and up, in that order.
        Assert.Equal(new[] { ButtonComponent.ButtonState.ButtonDown, ButtonComponent.ButtonState.ButtonFire, ButtonComponent.ButtonState.ButtonUp }, log.States);

        log.States.Clear();
        Input.PressTouch(1, onButton);
        EngineLoop.Run(2);
        // Sliding the touch 300 pixels off the button before release gives a cancel instead of a
        // fire, and no up.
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

    /// <summary>
    /// From the program's start to a run in the game scene, as the bot selection launches it.
    /// </summary>
    private static GamePlayContext StartRunFromTheMenu()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SaveManager.Instance.Save("FTUX_Completed", true);
        Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);
        // Waits up to 900 steps for the flow to go from the intro to the city selection.
        GameplayBoot.RunUntil(() => IsInMenuState(eMainMenuStateId.DISASTER_MENU_STATE), 900);

        // The level data is filled in before GO_TO_GAME_SCENE is triggered, so the run starts with
        // GRIFFIN_ROCK, mission 1, RESCUE_STRAGGLERS and HEATWAVE.
        CurrentLevelData levelData = DisasterManager.Instance.CurrentLevelData;
        levelData.CityType = GameEnums.eLevel.GRIFFIN_ROCK;
        levelData.CurrentMissionIndex = 1;
        levelData.GameType = GameEnums.eGameType.RESCUE_STRAGGLERS;
        levelData.Characters = new List<GameEnums.eCharacters> { GameEnums.eCharacters.HEATWAVE };
        levelData.PlayStateTypes = new List<GameEnums.ePlayStateType> { GameEnums.ePlayStateType.MISSION };
        FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE } });
        return RunUntilPlaying(null);
    }

    private static GamePlayContext RunUntilPlaying(GamePlayContext previous)
    {
        // previous is excluded so that after a start over this waits for the new context, not the
        // old one that may still be in PLAY.
        GameplayBoot.RunUntil(() => GamePlayContext.Instance != null && GamePlayContext.Instance != previous && GamePlayContext.Instance.CurrentState != null &&
            GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY && GameplayBoot.IsRunning(GamePlayContext.Instance.CurrentCharacter) && FlowManager.Instance.IsIdle, 900);
        return GamePlayContext.Instance;
    }

    private static bool IsInMenuState(eMainMenuStateId state)
    {
        // Returns false until the menu context and its first state exist. StateId is compared with
        // the enum's Value.
        return MainMenuContext.Instance != null && MainMenuContext.Instance.CurrentState != null && MainMenuContext.Instance.CurrentState.StateId == state.Value;
    }

    private static void RunUntilView<T>() where T : View
    {
        // Uses an exact type match, so a subclass of T does not count.
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.GetType() == typeof(T) && FlowManager.Instance.IsIdle);
    }

    [Fact]
    public void PauseMenuOverTheGameSceneResumesAndGoesHomeWhileTimeIsStopped()
    {
        StartRunFromTheMenu();
        // A mono clip of 441000 samples at 44100 Hz, which is ten seconds long.
        AudioManager.Instance.PlayMusic(AudioClip.Create("Music", 441000, 1, 44100, false));

        // Opening the pause menu stops time and the music source, which is read from
        // AudioManager's m_MusicSource field. Resume restores a time scale of 1 and restarts the
        // music.
        View pauseMenu = GameplayBoot.OpenPauseMenu();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Scenes.Get<AudioSource>(AudioManager.Instance, "m_MusicSource").isPlaying);
        Press(pauseMenu, "ResumeButton");
        RunUntilView<GameSceneView>();
        Assert.False(PauseManager.Instance.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Scenes.Get<AudioSource>(AudioManager.Instance, "m_MusicSource").isPlaying);

        // The portal closes over the stopped game, then the menu comes back.
        Press(GameplayBoot.OpenPauseMenu(), "HomeButton");
        GameplayBoot.RunUntil(() => IsInMenuState(eMainMenuStateId.DISASTER_MENU_STATE), 300);
        Assert.False(PauseManager.Instance.IsPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FailPopupOffersStartOverAndHomeAndGoesHomeOnTheBackButton()
    {
        GamePlayContext context = StartRunFromTheMenu();
        CollectableCounter.Instance.Add(10f);
        // Removing CHARACTER_MAX_LIVES lives at once ends the run and brings up the fail popup,
        // which has no resume button.
        context.CurrentCharacter.RemoveLife((int)GameConstants.CHARACTER_MAX_LIVES);
        RunUntilView<FailPopupView>();
        View failPopup = FlowManager.Instance.CurrentView;
        Assert.Null(failPopup.transform.Find("ResumeButton"));

        // A start over runs with an empty meter, and the back key pauses it as in a fresh run.
        Press(failPopup, "StartOverButton");
        context = RunUntilPlaying(context);
        // The 10 collectables added before the fail are gone in the new run.
        Assert.Equal(0f, CollectableCounter.Instance.Counter);
        Input.PressKey(KeyCode.Escape);
        RunUntilView<PauseMenuView>();
        Input.PressKey(KeyCode.Escape);
        RunUntilView<GameSceneView>();

        context.CurrentCharacter.RemoveLife((int)GameConstants.CHARACTER_MAX_LIVES);
        RunUntilView<FailPopupView>();
        // On the fail popup, Escape goes home to the city selection and leaves the game unpaused.
        Input.PressKey(KeyCode.Escape);
        GameplayBoot.RunUntil(() => IsInMenuState(eMainMenuStateId.DISASTER_MENU_STATE), 300);
        Assert.False(PauseManager.Instance.IsPaused);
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
        // Waits a fixed 180 steps; no state is checked before the button is returned.
        EngineLoop.Run(180);
        return MainMenuContext.Instance.SettingPanel.UIButton;
    }

    private static void Touch(UIButton button)
    {
        // A tap at the button's screen position: press, two steps, release, then ten steps for
        // whatever the tap triggers.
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
        // The game stays paused while the age gate is open.
        Assert.True(PauseManager.Instance.IsPaused);
        List<int> wrong = Answer(gate);
        // Only the second digit changes, going up by one and wrapping so that 9 becomes 0, which
        // makes the answer wrong by exactly one digit.
        wrong[1] = (wrong[1] + 1) % 10;
        Enter(gate, wrong);

        // A wrong answer closes the gate back to the menu and unpauses the game, without opening
        // the settings.
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentView.Key);
        Assert.False(PauseManager.Instance.IsPaused);

        // The settings button shows again once the menu has its focus back.
        EngineLoop.Run(60);
        Touch(settingsButton);
        gate = Assert.IsAssignableFrom<SequenceAgeGateView>(FlowManager.Instance.CurrentView);
        // A new gate is open, so its challenge is read again before it is answered.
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
        // The returned view is not used here; Boot only provides a flow for the settings to open
        // over.
        Boot();
        FlowManager.Instance.TriggerAction("GO_TO_SETTINGS");
        EngineLoop.Run(10);
        View settings = FlowManager.Instance.CurrentView;

        BudgeInternetReachability.Instance.IsInternetReachable = true;
        // Online, the button hands the privacy page to the web view and the settings stay current.
        // Offline, the same button opens NO_WIFI_POPUP over the settings instead.
        Press(settings, "PrivacyPolicyButton");
        Assert.Equal("https://www.telratia.example/?p=privacy&hide_topbar=yes", NativeWebViewManager.LastUrl);
        Assert.Same(settings, FlowManager.Instance.CurrentView);

        BudgeInternetReachability.Instance.IsInternetReachable = false;
        Press(settings, "PrivacyPolicyButton");
        Assert.Equal("NO_WIFI_POPUP", FlowManager.Instance.CurrentView.Key);
        BudgeInternetReachability.Instance.IsInternetReachable = true;
    }
}
