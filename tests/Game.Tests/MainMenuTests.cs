using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The main menu jobs: the first state the menu picks, city selection, bot selection with the
// countdown and the launch into the game scene, and the payoff after a finished game. The menu runs
// as the start runs it: the flow opens the intro, which goes on to the "MainMenu" scene.
public class MainMenuTests
{
    private const float FRAME = 1f / 30f;
    private const int GRIFFIN_ROCK_INDEX = 0;
    private const int SEAWEED_TOWN_INDEX = 1;

    #region Helpers

    /// <summary>
    /// Stands in for the game scene: keeps what the flow handed it.
    /// </summary>
    private class GameSceneStandIn : View
    {
        public static Dictionary<string, object> LoadedParameters;

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            LoadedParameters = parameters;
        }
    }

    private class CountdownObserver : IObserver
    {
        public List<string> Keys = new List<string>();

        public void OnNotify(ISubject subject, object args)
        {
            Keys.Add(((sNotification)args).Key);
        }
    }

    private readonly List<string> m_States = new List<string>();

    private DisasterManager BootMenu(bool ftuxCompleted, int griffinRockMissionIndex = 0)
    {
        EngineLoop.Reset();
        InAppStore.Reset();
        Scenes.RegisterAll();
        GameSceneStandIn.LoadedParameters = null;
        SceneManager.RegisterScene("GAME_SCENE", () => new GameObject("GameScene").AddComponent<GameSceneStandIn>());
        SceneManager.RegisterScene("FTUX_GAME_SCENE", () => new GameObject("FtuxGameScene").AddComponent<GameSceneStandIn>());

        SaveManager.Instance.Save("FTUX_Completed", ftuxCompleted);
        SaveManager.Instance.Save("GriffinRockCurrentMissionIndex", griffinRockMissionIndex);

        // The start: the flow opens the intro, which holds the level data manager and goes on to
        // the main menu.
        Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);
        Assert.True(RunUntil(() => !DisasterManager.IsInstanceNull, 1f));
        return DisasterManager.Instance;
    }

    private string CurrentState
    {
        get
        {
            MainMenuContext context = MainMenuContext.Instance;
            return context != null && context.CurrentState != null ? context.CurrentState.StateId : null;
        }
    }

    /// <summary>
    /// Runs frames until the condition holds (false after maxSeconds), noting each state entered.
    /// </summary>
    private bool RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (float time = 0f; time < maxSeconds; time += FRAME)
        {
            if (condition())
            {
                return true;
            }
            EngineLoop.Frame(FRAME);
            string state = CurrentState;
            if (state != null && (m_States.Count == 0 || m_States[m_States.Count - 1] != state))
            {
                m_States.Add(state);
            }
        }
        return condition();
    }

    private void Run(float seconds)
    {
        RunUntil(() => false, seconds);
    }

    /// <summary>
    /// A touch on the button's place on screen, as a player gives it: 20 px off its centre.
    /// </summary>
    internal static void Tap(UIButton button)
    {
        Input.PressTouch(0, Camera.main.WorldToScreenPoint(button.transform.position) + new Vector3(20f, -20f, 0f));
        EngineLoop.Frame(FRAME);
        Input.ReleaseTouch(0);
        EngineLoop.Frame(FRAME);
    }

    /// <summary>
    /// Boots into the city selection and waits for its intro to end (the cities can be tapped).
    /// </summary>
    private DisasterManager BootCitySelection(int griffinRockMissionIndex = 0)
    {
        DisasterManager manager = BootMenu(true, griffinRockMissionIndex);
        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.DISASTER_MENU_STATE.Value, 2f));
        Run(3f);
        return manager;
    }

    /// <summary>
    /// Boots into Griffin Rock's bot selection, with the first bot bought (the store answers unpaid),
    /// and waits for its intro to end.
    /// </summary>
    private DisasterManager BootBotSelection()
    {
        DisasterManager manager = BootCitySelection();
        InAppStore.Instance.SetPurchased("HEATWAVE_PACK");
        Tap(MainMenuContext.Instance.DisasterLevelButtons[GRIFFIN_ROCK_INDEX]);
        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.CHARACTER_SELECTION_STATE.Value, 5f));
        Run(3f);
        return manager;
    }

    internal static CharacterSelectionButton FirstUnlockedBot()
    {
        foreach (CharacterSelectionButton button in UnityEngine.Object.FindObjectsOfType<CharacterSelectionButton>())
        {
            if (!button.IsLocked)
            {
                return button;
            }
        }
        return null;
    }

    #endregion

    #region Initial State

    [Fact]
    public void FirstRun_EntersFtuxMenuWithOneUnlockedHero()
    {
        DisasterManager manager = BootMenu(false);

        Assert.True(RunUntil(() => CurrentState != null, 2f));

        Assert.Equal(eMainMenuStateId.FTUX_DISASTER_MENU_STATE.Value, m_States[0]);
        Assert.Equal(GameEnums.eGameType.FTUX, manager.CurrentLevelData.GameType);
        Assert.Equal(GameEnums.eLevel.FTUX, manager.CurrentLevelData.CityType);
        Assert.Equal(new List<GameEnums.eCharacters> { GameEnums.eCharacters.HEATWAVE }, manager.CurrentLevelData.Characters);
    }

    [Fact]
    public void TutorialExit_SavesFtuxDoneThenPostFtuxLeadsToBotSelection()
    {
        DisasterManager manager = BootMenu(false);
        Assert.True(RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.Key == "FTUX_GAME_SCENE", 20f));

        // The tutorial's game context ends the tutorial this way.
        ((FTUXDisasterMenuState)MainMenuContext.Instance.GetState(eMainMenuStateId.FTUX_DISASTER_MENU_STATE.Value)).ExitTutorial();

        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.CHARACTER_SELECTION_STATE.Value, 40f));
        Assert.Equal(new List<string>
        {
            eMainMenuStateId.FTUX_DISASTER_MENU_STATE.Value,
            eMainMenuStateId.POST_FTUX_DISASTER_MENU_STATE.Value,
            eMainMenuStateId.CHARACTER_SELECTION_STATE.Value
        }, m_States);
        Assert.True(SaveManager.Instance.Load("FTUX_Completed", false));
        Assert.True(SaveManager.Instance.Load("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, false));
        Assert.Equal(GameEnums.eGameType.EVACUATE_CITY, manager.ForcedGameType);
        Assert.Equal(GameEnums.eLevel.GRIFFIN_ROCK, MainMenuContext.Instance.SelectedDisasterScene.CityType);
    }

    [Fact]
    public void AfterFtux_GoesThroughMarketingToCitySelection()
    {
        BootMenu(true);

        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.DISASTER_MENU_STATE.Value, 2f));

        Assert.Equal(new List<string> { eMainMenuStateId.MARKETING_STATE.Value, eMainMenuStateId.DISASTER_MENU_STATE.Value }, m_States);
    }

    [Fact]
    public void LaunchAfterFtux_CitySelectionWelcomesBackOnce()
    {
        BootCitySelection();
        AudioSource voiceSource = TelraTia.Voiceovers.VoiceoverManager.Instance.GetComponent<AudioSource>();

        Assert.Equal(VoiceOverDataUtils.GetWelcomeBackVO(), voiceSource.clip.name);
        Assert.False(SaveManager.Instance.Load("AppOpened", true));
    }

    [Fact]
    public void CityDueToUnlock_AlertsNewCityThenGoesToBotSelection()
    {
        // Griffin Rock past its fifth mission makes Seaweed Town due.
        BootMenu(true, 5);

        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.CHARACTER_SELECTION_STATE.Value, 15f));

        Assert.Equal(new List<string>
        {
            eMainMenuStateId.MARKETING_STATE.Value,
            eMainMenuStateId.NEW_DISASTER_STATE.Value,
            eMainMenuStateId.CHARACTER_SELECTION_STATE.Value
        }, m_States);
        Assert.True(SaveManager.Instance.Load("SeaweedTownUnlocked", false));
        Assert.Equal(GameEnums.eLevel.SEAWEED_TOWN, MainMenuContext.Instance.SelectedDisasterScene.CityType);
    }

    #endregion

    #region City Selection

    [Fact]
    public void PlayableCity_LeadsToBotSelection()
    {
        BootCitySelection();

        Tap(MainMenuContext.Instance.DisasterLevelButtons[GRIFFIN_ROCK_INDEX]);

        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.CHARACTER_SELECTION_STATE.Value, 5f));
        Assert.Equal(GameEnums.eLevel.GRIFFIN_ROCK, MainMenuContext.Instance.SelectedDisasterScene.CityType);
    }

    [Fact]
    public void LockedCity_PlaysItsRefusalAndStays()
    {
        BootCitySelection();
        AudioSource voiceSource = TelraTia.Voiceovers.VoiceoverManager.Instance.GetComponent<AudioSource>();

        Tap(MainMenuContext.Instance.DisasterLevelButtons[SEAWEED_TOWN_INDEX]);

        Assert.True(RunUntil(() => voiceSource.clip != null && voiceSource.clip.name == "CITY_NO_DANGER_YET", 1f));
        Run(3f);
        Assert.Equal(eMainMenuStateId.DISASTER_MENU_STATE.Value, CurrentState);
        Assert.Null(MainMenuContext.Instance.ActiveLightSpotConfiguration);
    }

    #endregion

    #region Bot Selection

    [Fact]
    public void FullTeam_CountsDownThenSavesLevelAndLaunchesGameThroughPortal()
    {
        DisasterManager manager = BootBotSelection();
        CountdownObserver countdown = new CountdownObserver();
        UnityEngine.Object.FindObjectOfType<CountdownScreen>().RegisterObserver(countdown);

        // The first mission needs one bot: the team is full with the first one placed.
        Tap(FirstUnlockedBot());
        Assert.True(RunUntil(() => GameSceneStandIn.LoadedParameters != null, 15f));

        Assert.Equal(new List<string> { CountdownScreen.COUNTDOWN_STARTED, CountdownScreen.COUNTDOWN_ENDED }, countdown.Keys.GetRange(0, 2));
        Assert.Equal("GO_TO_GAME_SCENE", FlowManager.Instance.PreviousActionKey);
        Assert.Equal(TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE, GameSceneStandIn.LoadedParameters["PortalObjective"]);
        Assert.Equal(new List<GameEnums.eCharacters> { GameEnums.eCharacters.HEATWAVE }, manager.CurrentLevelData.Characters);
        Assert.Equal(GameEnums.eLevel.GRIFFIN_ROCK, manager.CurrentLevelData.CityType);
        Assert.Equal(0, manager.CurrentLevelData.CurrentMissionIndex);
        Assert.Equal(GameEnums.eGameType.EVACUATE_CITY, manager.CurrentLevelData.GameType);
        Assert.Equal(new List<GameEnums.ePlayStateType> { GameEnums.ePlayStateType.MISSION }, manager.CurrentLevelData.PlayStateTypes);
    }

    [Fact]
    public void BackKeyAfterTheCountdownEnded_LaunchGoesOnWithTheTeam()
    {
        DisasterManager manager = BootBotSelection();
        CountdownObserver countdown = new CountdownObserver();
        UnityEngine.Object.FindObjectOfType<CountdownScreen>().RegisterObserver(countdown);
        Tap(FirstUnlockedBot());
        Assert.True(RunUntil(() => countdown.Keys.Contains(CountdownScreen.COUNTDOWN_ENDED), 10f));

        // The roll-out has begun: the back key changes nothing.
        string output = AudioTests.CaptureConsole(() =>
        {
            Run(0.3f);
            Input.PressKey(KeyCode.Escape);
            Assert.True(RunUntil(() => GameSceneStandIn.LoadedParameters != null, 15f));
        });

        Assert.DoesNotContain("Exception", output);
        Assert.Equal("GO_TO_GAME_SCENE", FlowManager.Instance.PreviousActionKey);
        Assert.Equal(new List<GameEnums.eCharacters> { GameEnums.eCharacters.HEATWAVE }, manager.CurrentLevelData.Characters);
    }

    [Fact]
    public void LockedBot_StopsAtTheStoreWithoutJoiningTheTeam()
    {
        BootBotSelection();

        CharacterSelectionButton locked = Array.Find(UnityEngine.Object.FindObjectsOfType<CharacterSelectionButton>(), button => button.IsLocked);
        Tap(locked);
        Run(1f);
        // The popup takes the touches: a bought bot under it joins no team.
        Tap(FirstUnlockedBot());
        Run(1f);

        Assert.Equal("GO_TO_BUY_BOT_POPUP", FlowManager.Instance.PreviousActionKey);
        Assert.False(locked.IsSelected);
        Assert.True(MainMenuContext.Instance.ActiveLightSpotConfiguration.HasFreeButtons);

        // The store answers unpaid; the back key closes the popup alone, back to the bot selection.
        Tap(FlowManager.Instance.CurrentView.transform.Find("BuyButton").GetComponent<UIButton>());
        Assert.True(locked.IsLocked);
        Input.PressKey(KeyCode.Escape);
        Run(1f);
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentView.Key);
        Assert.Equal(eMainMenuStateId.CHARACTER_SELECTION_STATE.Value, CurrentState);
    }

    #endregion

    #region Payoff

    [Fact]
    public void BackFromFinishedGame_PayoffCompletesMissionAndSavesNextIndex()
    {
        DisasterManager manager = WinGameAndGoBack(0, GameEnums.eGameType.EVACUATE_CITY);

        Assert.Equal(new List<string>
        {
            eMainMenuStateId.CHARACTER_PAYOFF_STATE.Value,
            eMainMenuStateId.DISASTER_PAYOFF_STATE.Value,
            eMainMenuStateId.MARKETING_STATE.Value,
            eMainMenuStateId.DISASTER_MENU_STATE.Value
        }, m_States);
        Assert.Equal(1, SaveManager.Instance.Load("GriffinRockCurrentMissionIndex", 0));
        Assert.Equal(1, manager.GetCityStatus(GameEnums.eLevel.GRIFFIN_ROCK).m_CurrentMissionIndex);
    }

    [Fact]
    public void BackFromWonRescue_StragglersOutroEndsQuietlyAfterTheDisasterSceneIsGone()
    {
        // The payoff moves on before the stragglers' 3 s outro ends; the city selection then
        // destroys the disaster scene that holds them.
        string output = AudioTests.CaptureConsole(() =>
        {
            WinGameAndGoBack(1, GameEnums.eGameType.RESCUE_STRAGGLERS);
            Run(5f);
        });

        Assert.DoesNotContain("Exception", output);
        Assert.Equal(2, SaveManager.Instance.Load("GriffinRockCurrentMissionIndex", 0));
    }

    /// <summary>
    /// Launches Griffin Rock's mission from the city selection, closes the game as won and runs
    /// until the city selection is back.
    /// </summary>
    private DisasterManager WinGameAndGoBack(int missionIndex, GameEnums.eGameType gameType)
    {
        DisasterManager manager = BootCitySelection(missionIndex);
        manager.CurrentLevelData.CityType = GameEnums.eLevel.GRIFFIN_ROCK;
        manager.CurrentLevelData.CurrentMissionIndex = missionIndex;
        manager.CurrentLevelData.GameType = gameType;
        manager.CurrentLevelData.Characters = new List<GameEnums.eCharacters> { GameEnums.eCharacters.HEATWAVE };
        FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE } });
        Assert.True(RunUntil(() => GameSceneStandIn.LoadedParameters != null, 10f));
        m_States.Clear();

        // A won game closes with no "Parameters" entry.
        FlowManager.Instance.TriggerAction("CLOSE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU } });

        Assert.True(RunUntil(() => CurrentState == eMainMenuStateId.DISASTER_MENU_STATE.Value, 20f));
        return manager;
    }

    #endregion
}
