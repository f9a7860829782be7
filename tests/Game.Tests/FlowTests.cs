/*
 * Checks how FlowManager moves between views: stacking one view over another, closing back with
 * parameters, replacing a view under the loading screen, and refusing or dropping bad actions.
 * Most tests register RecordingView scenes so they can see which parameters each view received on
 * load and on focus. They then trigger actions and run frames until the flow settles.
 * TriggerAction only answers whether an action is known; its effect shows after frames have run,
 * as the CLOSE at the end shows by being accepted and then refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The flow between views and the program's start.
public class FlowTests
{
    /// <summary>
    /// Thirty frames a second, so RunUntilIdle's cap of 600 frames is 20 seconds of game time.
    /// </summary>
    private const float FRAME_TIME = 1f / 30f;

    // A view that keeps what the flow handed it.
    private class RecordingView : View
    {
        public Dictionary<string, object> Loaded;
        public Dictionary<string, object> Focused;
        public bool IsOpened;
        public bool HasLostFocus;

        public override void OnViewLoaded(Dictionary<string, object> parameters) { Loaded = parameters; }
        /// <summary>
        /// The base call runs first so the view keeps its own focus handling; only then are the
        /// parameters stored.
        /// </summary>
        public override void GainFocus(Dictionary<string, object> parameters) { base.GainFocus(parameters); Focused = parameters; }
        protected override void OnViewOpened() { IsOpened = true; }
        protected override void OnFocusLost() { HasLostFocus = true; }
    }

    private static void RegisterRecordingScene(string viewKey)
    {
        // Each time the flow loads viewKey it gets a fresh GameObject named after the key with a
        // new RecordingView. A view that is loaded again is therefore a different instance.
        SceneManager.RegisterScene(viewKey, () => new GameObject(viewKey).AddComponent<RecordingView>());
    }

    private static FlowManager Boot(string startViewKey)
    {
        FlowManager flowManager = Scenes.BuildFlowManager(startViewKey);
        RunUntilIdle(flowManager);
        return flowManager;
    }

    private static void RunUntilIdle(FlowManager flowManager)
    {
        // The check comes after each frame, so at least one frame always runs, even when the flow
        // is already idle. If 600 frames pass without the flow becoming idle with a current view,
        // the loop throws, so the test fails instead of hanging.
        for (int i = 0; i < 600; i++)
        {
            EngineLoop.Frame(FRAME_TIME);
            if (flowManager.IsIdle && flowManager.CurrentView != null)
            {
                return;
            }
        }
        throw new TimeoutException("the flow never settled");
    }

    [Fact]
    public void Start_ReachesMainMenuThroughGoToMainMenu_WithPortalObjective()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        FlowManager flowManager = Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);

        // Waits up to 300 steps for the intro to give way to the main menu.
        GameplayBoot.RunUntil(() => flowManager.CurrentView is MainMenuView && flowManager.IsIdle, 300);

        Assert.IsType<MainMenuView>(flowManager.CurrentView);
        Assert.Equal("GO_TO_MAIN_MENU", flowManager.PreviousActionKey);
        Assert.Equal(Scenes.INTRO_VIEW_KEY, flowManager.FromViewKey);
        TransformerLoadingScreen portal = (TransformerLoadingScreen)flowManager.LoadingScreen;
        Assert.Equal(TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU, portal.PortalObjective);
        // The portal opened toward the menu and now sits at the menu's anchor.
        Assert.Same(MainMenuContext.Instance.PortalAnchor, portal.transform.parent);
    }

    [Fact]
    public void StackedViewClosed_GivesViewBelowFocusWithClosingParameters()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        RegisterRecordingScene("PAUSE_MENU");
        FlowManager flowManager = Boot("BASE");
        RecordingView below = (RecordingView)flowManager.CurrentView;

        // PAUSE stacks PAUSE_MENU on BASE. The view below loses focus but stays loaded, so the
        // same instance comes back on CLOSE.
        flowManager.TriggerAction("PAUSE");
        RunUntilIdle(flowManager);
        Assert.True(below.HasLostFocus);
        Assert.Equal("PAUSE_MENU", flowManager.CurrentView.Key);

        // The CLOSE parameters reach the view below through GainFocus, and FromViewKey names the
        // view that closed. The pause scene is then unloaded.
        flowManager.TriggerAction("CLOSE", new Dictionary<string, object> { { "PauseMenuParameter", "ResetLevel" } });
        RunUntilIdle(flowManager);

        Assert.Same(below, flowManager.CurrentView);
        Assert.Equal("ResetLevel", below.Focused["PauseMenuParameter"]);
        Assert.Equal("PAUSE_MENU", flowManager.FromViewKey);
        Assert.False(SceneManager.GetSceneByName("PAUSE_MENU").isLoaded);
    }

    [Fact]
    public void NewGamePlusPopupClosedWithYes_MenuBelowUnlocksAndReloadsWithPortalInPlace()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SaveManager.Instance.Save("FTUX_Completed", true);
        FlowManager flowManager = Boot(Scenes.INTRO_VIEW_KEY);
        RunUntilIdle(flowManager);
        MainMenuView firstMenu = Assert.IsType<MainMenuView>(flowManager.CurrentView);
        // The city selection takes no touch until its intro has played.
        EngineLoop.Run(90, FRAME_TIME);

        flowManager.TriggerAction("GO_TO_NEW_GAME_PLUS_POPUP");
        RunUntilIdle(flowManager);
        Transform yes = flowManager.CurrentView.transform.Find("YesButton");
        // Press, hold for two frames, then release at the YES button's screen position: a tap as
        // the touch input sees it.
        Input.PressTouch(0, Camera.main.WorldToScreenPoint(yes.position));
        EngineLoop.Run(2, FRAME_TIME);
        Input.ReleaseTouch(0);
        RunUntilIdle(flowManager);

        // The menu read the popup's answer, unlocked the mode and had the flow load it again.
        MainMenuView reloadedMenu = Assert.IsType<MainMenuView>(flowManager.CurrentView);
        Assert.NotSame(firstMenu, reloadedMenu);
        Assert.True(SingletonComponent<DisasterManager>.Instance.IsNewGamePlusUnlocked);
        Assert.False(SceneManager.GetSceneByName("NEW_GAME_PLUS_POPUP").isLoaded);
        // Reloaded without the loading screen, the portal is set up again in the new menu.
        Assert.Same(MainMenuContext.Instance.PortalAnchor, flowManager.LoadingScreen.transform.parent);
    }

    [Fact]
    public void ViewOpenedInPlaceOfAnother_ClosedUnderLoadingScreen_LoadsThatOneAgainWithClosingParameters()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        RegisterRecordingScene("GAME_SCENE");
        FlowManager flowManager = Boot("BASE");
        int loadingScreensShown = 0;
        // The counter is subscribed after Boot, so only the two transitions below are counted: one
        // to GAME_SCENE and one back to BASE.
        flowManager.OnLoadingScreenShown += () => loadingScreensShown++;

        flowManager.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE } });
        RunUntilIdle(flowManager);
        Assert.Equal("GAME_SCENE", flowManager.CurrentView.Key);
        // GO_TO_GAME_SCENE replaces BASE instead of stacking on it, so BASE is unloaded.
        Assert.False(SceneManager.GetSceneByName("BASE").isLoaded);

        flowManager.TriggerAction("CLOSE", new Dictionary<string, object>
        {
            { "Parameters", "FAIL_GO_TO_MAIN_MENU" },
            { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE }
        });
        RunUntilIdle(flowManager);

        // Nothing is left below, so CLOSE loads BASE again as a new RecordingView. Its parameters
        // arrive through OnViewLoaded rather than GainFocus, and OnViewOpened runs.
        RecordingView reloaded = Assert.IsType<RecordingView>(flowManager.CurrentView);
        Assert.Equal("BASE", reloaded.Key);
        Assert.True(reloaded.IsOpened);
        Assert.Equal("FAIL_GO_TO_MAIN_MENU", reloaded.Loaded["Parameters"]);
        Assert.Equal("GAME_SCENE", flowManager.FromViewKey);
        Assert.False(SceneManager.GetSceneByName("GAME_SCENE").isLoaded);
        Assert.Equal(2, loadingScreensShown);
    }

    [Fact]
    public void IntroVideo_PlaysAndGivesTheViewBelowFocusBack()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        FlowManager flowManager = Boot("BASE");
        RecordingView below = (RecordingView)flowManager.CurrentView;

        // The intro view stacks on BASE and closes itself once the video has played. BASE then
        // gets focus back with parameters, and FromViewKey names CATASTROPHE_INTROS.
        flowManager.TriggerAction("PLAY_CATASTROPHE_INTROS", new Dictionary<string, object> { { "VIDEO_RESOURCE", "GRIFFIN_ROCK_INTRO" } });
        RunUntilIdle(flowManager);

        Assert.Same(below, flowManager.CurrentView);
        Assert.NotNull(below.Focused);
        Assert.Equal("CATASTROPHE_INTROS", flowManager.FromViewKey);
    }

    [Fact]
    public void BackKey_ClosesTheNoConnectionPopupThenTheSettingsBelowIt()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        FlowManager flowManager = Boot("BASE");
        // Both actions are queued before any frame runs, so the no-connection popup ends up over
        // the settings, which sit over BASE.
        flowManager.TriggerAction("GO_TO_SETTINGS");
        flowManager.TriggerAction("GO_TO_NO_WIFI_POPUP");
        RunUntilIdle(flowManager);

        // Each Escape closes only the top view, and ten frames let that close finish before the
        // check.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(10, FRAME_TIME);
        Assert.Equal("INFO_MENU", flowManager.CurrentView.Key);

        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(10, FRAME_TIME);
        Assert.Equal("BASE", flowManager.CurrentView.Key);
    }

    [Fact]
    public void TouchOnThePauseMenusResumeButtonOverTheRunningGame_Resumes()
    {
        // This test starts from a real run and taps the pause menu's resume button through touch
        // input, with the game behind the menu.
        GameplayBoot.StartRun();
        Transform resume = GameplayBoot.OpenPauseMenu().transform.Find("ResumeButton");

        Input.PressTouch(0, Camera.main.WorldToScreenPoint(resume.position));
        EngineLoop.Run(2, FRAME_TIME);
        Input.ReleaseTouch(0);
        // Waits up to 30 steps for the pause menu to close and for the game scene to be current
        // and idle again.
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is GameSceneView && FlowManager.Instance.IsIdle, 30);

        Assert.False(PauseManager.Instance.IsPaused);
    }

    [Fact]
    public void ActionThatThrows_IsDropped_AndTheFlowGoesOnWithTheNext()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        RegisterRecordingScene("GAME_SCENE");
        FlowManager flowManager = Boot("BASE");
        flowManager.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE } });
        RunUntilIdle(flowManager);

        // The portal throws on a close that names no objective.
        flowManager.TriggerAction("CLOSE");
        // TriggerAction does not throw here. The failing CLOSE is dropped when its turn comes, and
        // GO_TO_SETTINGS, queued behind it, still opens INFO_MENU.
        flowManager.TriggerAction("GO_TO_SETTINGS");
        RunUntilIdle(flowManager);

        Assert.Equal("INFO_MENU", flowManager.CurrentView.Key);
    }

    [Fact]
    public void UnknownAction_IsRefused()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        RegisterRecordingScene("BASE");
        FlowManager flowManager = Boot("BASE");
        View current = flowManager.CurrentView;

        // Unknown keys are refused at once, for both plain and Transformers actions.
        Assert.False(flowManager.TriggerAction("NO_SUCH_ACTION"));
        Assert.False(flowManager.TriggerTransformersAction("NO_SUCH_ACTION"));
        // Nothing lies under the only view, so CLOSE is refused when its turn comes.
        Assert.True(flowManager.TriggerAction("CLOSE"));
        RunUntilIdle(flowManager);

        // The refused CLOSE leaves the only view in place.
        Assert.Same(current, flowManager.CurrentView);
    }
}
