/*
 * Runs the main-menu world map where the player picks a city disaster, as one state in a
 * state-machine flow. OnBegin sets up the back button, beam flags, music and reachability
 * callback, then either plays the Griffin Rock intro video or starts the intro sequence. The intro
 * sequence finishes through OnScaleUpDisasterScenesCompleted, which calls EndIntroSequence; that
 * registers the disaster buttons, shows the panels and starts a repeating hint timer. A button
 * fire leads to LevelSelected, which punches the chosen projection and starts the outro when the
 * tween ends. Focus changes, the more-apps menu and the settings panel each unregister and
 * re-register the buttons around their own screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class DisasterMenuState : BaseDisasterMenuState
{
	/// <summary>
	/// Holds the current selection punch tween, so a later selection can kill it before starting a
	/// new one.
	/// </summary>
	protected Tweener m_Tweener = null;
	/// <summary>
	/// Set from outside through the property; OnFocusGain consumes and clears it, and
	/// EndIntroSequence skips the New Game Plus popup while it is set.
	/// </summary>
	protected bool m_MoroccoEscapeVideoPlayed = false;
	/// <summary>
	/// Set by PlayGriffinRockIntro; when focus returns after the video, OnFocusGain clears it and
	/// runs the intro sequence and music that OnBegin skipped.
	/// </summary>
	protected bool m_GriffinRockIntroPlayed = false;
	/// <summary>
	/// True between OnMoreAppsButtonFired and the first return callback; both return handlers
	/// restore the menu only while it is set.
	/// </summary>
	protected bool m_InMoreAppsMenu = false;
	/// <summary>
	/// Set when the settings panel fires a button; OnFocusGain clears it.
	/// </summary>
	protected bool m_SettingButtonFired;
	/// <summary>
	/// Kept so that the same delegate instance registered in OnBegin can be unregistered in OnEnd
	/// or OnDestroy.
	/// </summary>
	protected LandanoInternetReachability.OnReacheabiltyChanged m_InternetReachabilityCallback;

	[SerializeField]
	private AudioClip m_MainMenuMusic;

	/// <summary>
	/// Static, so it outlives instances of this state; the launch interstitial is requested at most
	/// once while it stays true.
	/// </summary>
	private static bool m_FirstLaunch = true;

	#region Properties

	public bool MoroccoEscapeVideoPlayed
	{
		get
		{
			return m_MoroccoEscapeVideoPlayed;
		}

		set
		{
			m_MoroccoEscapeVideoPlayed = value;
		}
	}

	#endregion

	#region BaseState override

	protected override void Awake()
	{
		base.Awake();
		m_NextStateID = (TypeSafeEnum)eMainMenuStateId.CHARACTER_SELECTION_STATE;
	}

	protected override void OnDestroy()
	{
		// Touches MoreAppsManager only when its instance exists, since HideMoreAppsButton goes
		// through MoreAppsManager.Instance.
		if(!MoreAppsManager.IsInstanceNull)
		{
			HideMoreAppsButton();
		}

		// Non-null only if OnEnd has not already unregistered and cleared it.
		if(m_InternetReachabilityCallback != null)
		{
			LandanoInternetReachability.Instance.UnRegisterCallback(m_InternetReachabilityCallback);
			m_InternetReachabilityCallback = null;
		}

		base.OnDestroy();
	}

	public override void OnBegin()
	{
		FlowManager.Instance.OnBackButtonPressed += ExitToHomeScreen;
		Resources.UnloadUnusedAssets();
		base.OnBegin();
		FixDisasterBeamStatus();
		CurrentMainMenuContext.DestroySelectedDisasterScene();

		// The flag is cleared before the video plays, so the intro is shown once per unlock. On
		// this path the intro sequence and music wait for OnFocusGain.
		if(SaveManager.Instance.Load<bool>("NewGamePlusNewlyUnlocked", false))
		{
			SaveManager.Instance.Save("NewGamePlusNewlyUnlocked", false);
			PlayGriffinRockIntro();
		}
		else
		{
			StartIntroSequence();

			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic();

			// The looping music is started first; the serialized clip, if one is assigned, is then
			// passed to PlayMusic.
			if(m_MainMenuMusic != null)
			{
				AudioManager.Instance.PlayMusic(m_MainMenuMusic);
			}
		}

		m_InternetReachabilityCallback = new LandanoInternetReachability.OnReacheabiltyChanged(OnInternetStatusChanged);
		LandanoInternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);
	}

	protected void FixDisasterBeamStatus()
	{
		// For each of four cities, the saved key "PlanetBeamStatus" plus the city name becomes
		// true when the city is unlocked with a mission index below 7, or false when the city is
		// completed; otherwise the key is left unchanged. For example, an unlocked city at index 3
		// gets true, while an unfinished city at index 7 keeps its old value.
		CityStatus cityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.GRIFFIN_ROCK, true);

		if(cityStatus.m_IsUnlocked && cityStatus.m_CurrentMissionIndex < 7)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, true);
		}
		else if(cityStatus.IsCompleted)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, false);
		}

		cityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.SEAWEED_TOWN, true);

		if(cityStatus.m_IsUnlocked && cityStatus.m_CurrentMissionIndex < 7)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.SEAWEED_TOWN, true);
		}
		else if(cityStatus.IsCompleted)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.SEAWEED_TOWN, false);
		}

		cityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.FROSTBURG, true);

		if(cityStatus.m_IsUnlocked && cityStatus.m_CurrentMissionIndex < 7)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.FROSTBURG, true);
		}
		else if(cityStatus.IsCompleted)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.FROSTBURG, false);
		}

		cityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.TECHNOPOLIS, true);

		if(cityStatus.m_IsUnlocked && cityStatus.m_CurrentMissionIndex < 7)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.TECHNOPOLIS, true);
		}
		else if(cityStatus.IsCompleted)
		{
			SaveManager.Instance.Save<bool>("PlanetBeamStatus" + GameEnums.eLevel.TECHNOPOLIS, false);
		}
	}

	public override void OnEnd()
	{
		// Assigning null clears every back-button handler, not only ExitToHomeScreen.
		FlowManager.Instance.OnBackButtonPressed = null;
		base.OnEnd();
		LandanoInternetReachability.Instance.UnRegisterCallback(m_InternetReachabilityCallback);
		m_InternetReachabilityCallback = null;
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Fire selects the level, Down stops every hint except the pressed button's own, and
		// Cancel restarts the hint timer. Both Fire and Down stop the timer so that no hint fires
		// during interaction.
		if(subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire)
		{
			StopAllHints();

			if(m_HintTimer != null)
			{
				m_HintTimer.Stop();
			}

			// The button's position in DisasterLevelButtons is the index that LevelSelected maps
			// to a city.
			m_SelectedDisasterIndex = CurrentMainMenuContext.DisasterLevelButtons.IndexOf(subject as UIButton);
			LevelSelected();
		}
		else if(subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonDown)
		{
			StopAllHints((subject as UIButton).gameObject);

			if(m_HintTimer != null)
			{
				m_HintTimer.Stop();
			}
		}
		else if(subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonCancel)
		{
			if(m_HintTimer != null)
			{
				m_HintTimer.Start();
			}
		}
	}

	public override void OnFocusGain()
	{
		base.OnFocusGain();
		FlowManager.Instance.OnBackButtonPressed += ExitToHomeScreen;

		// Three cases: return from the Morocco video, return from the Griffin Rock intro, or a
		// plain return from an overlay such as settings. Only the last case re-registers the
		// buttons here.
		if(m_MoroccoEscapeVideoPlayed)
		{
			m_MoroccoEscapeVideoPlayed = false;
			StartCoroutine(OnComingBackFromMoroccoEscapeVideo());
		}
		else if(m_GriffinRockIntroPlayed)
		{
			m_GriffinRockIntroPlayed = false;
			StartIntroSequence();
			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic();
			AudioManager.Instance.PlayMusic(GameConstants.MAIN_MENU_MUSIC, 1f);
		}
		else
		{
			if(m_SettingButtonFired)
			{
				m_SettingButtonFired = false;
			}

			// Started by name so that HideMoreAppsButton can stop it with StopCoroutine by name.
			StartCoroutine("ShowMoreAppsButton");

			RegisterButtons();
			// Panel display is delayed by 0.5 s in ShowSettingUIPanel, which also re-subscribes
			// OnSettingButtonFired.
			if(CurrentMainMenuContext.SettingPanel.IsHidden)
			{
				StartCoroutine("ShowSettingUIPanel");
			}

			CurrentMainMenuContext.Cody.PlayIn(CodyController.eCodyState.HAPPY, delegate()
			{
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetWelcomeBackVO());
			});
		}

		if(m_HintTimer != null)
		{
			m_HintTimer.Start();
		}
	}

	public override void OnFocusLost()
	{
		base.OnFocusLost();
		FlowManager.Instance.OnBackButtonPressed = null;
	}

	protected void OnSettingButtonFired()
	{
		m_SettingButtonFired = true;
		// Unsubscribes itself, so one panel press is handled once; ShowSettingUIPanel subscribes
		// again.
		CurrentMainMenuContext.SettingPanel.m_OnButtonFired -= OnSettingButtonFired;
		HideMoreAppsButton();
		UnregisterButtons();
		
		if(m_HintTimer != null)
		{
			m_HintTimer.Stop();
		}

		CurrentMainMenuContext.Cody.PlayOut();
		VOController.StopAllVoiceOvers();
	}

	protected IEnumerator OnComingBackFromMoroccoEscapeVideo()
	{
		AudioManager.Instance.SetMusicAsLooping(true);
		AudioManager.Instance.PlayMusic();
		AudioManager.Instance.PlayMusic(GameConstants.MAIN_MENU_MUSIC);

		// Gets the payoff state so its black screen fades out over 0.35 s before the New Game Plus
		// popup is triggered.
		DisasterPayoffState lState = CurrentContext.GetState((TypeSafeEnum)eMainMenuStateId.DISASTER_PAYOFF_STATE) as DisasterPayoffState;

		yield return StartCoroutine(lState.HideBlackScreen(0.35f));

		ShowNewGamePlusPopup();
	}

	protected void OnInternetStatusChanged(bool reacheable)
	{
		// Shows the more-apps button only when the connection comes back while the current view
		// key is "MainMenu".
		if(reacheable && FlowManager.Instance.CurrentView.Key == "MainMenu")
		{
			StartCoroutine("ShowMoreAppsButton");
		}
	}

	protected void PlayGriffinRockIntro()
	{
		m_GriffinRockIntroPlayed = true;

		Dictionary<string, object> lParams = new Dictionary<string, object>();
		// The video resource name is the city enum name followed by "_INTRO".
		lParams.Add("VIDEO_RESOURCE", GameEnums.eLevel.GRIFFIN_ROCK + "_INTRO");
		FlowManager.Instance.TriggerAction(
			"PLAY_CATASTROPHE_INTROS",
			lParams,
			null,
			LoadSceneMode.Additive
		);
	}

	protected override void StartIntroSequence()
	{
		base.StartIntroSequence();

		// Turns the selected disaster scene's camera on only when a payoff action is pending and
		// the scene exists.
		if(CurrentMainMenuContext.PayoffDelayedAction != null && CurrentMainMenuContext.SelectedDisasterScene != null)
		{
			CurrentMainMenuContext.SelectedDisasterScene.SetCameraStatus(true);
		}

		MoveUpTable();
		StartCoroutine(FlashWorldMap());
		CurrentMainMenuContext.UpdateDisasterSceneButtons();
		
		// Static scenes are refreshed only when no payoff action is waiting to run.
		if(CurrentMainMenuContext.PayoffDelayedAction == null)
		{
			CurrentMainMenuContext.RefreshStaticDisasterScenes();
		}
	}

	protected override void EndIntroSequence()
	{
		// The pending payoff action runs before the base end sequence.
		if(CurrentMainMenuContext.PayoffDelayedAction != null)
		{
			CurrentMainMenuContext.PayoffDelayedAction();
		}

		base.EndIntroSequence();
		
		// Interaction is set up only when the world is not complete and the game is not paused.
		// The hint timer fires after 2 s, and OnHintTimerEnded restarts it, giving a repeating
		// hint cycle.
		if(!SingletonComponent<DisasterManager>.Instance.IsWorldComplete() && !PauseManager.Instance.IsPaused)
		{
			StartCoroutine("ShowMoreAppsButton");
			RegisterButtons();
			m_HintTimer = new Timer(2f);
			m_HintTimer.IsHandlingPauseManager = true;
			m_HintTimer.m_OnDone += OnHintTimerEnded;
			m_HintTimer.Start();
			InitializeHints();
			StartCoroutine("ShowSettingUIPanel");
		}

		// After a fresh app open, Cody plays the welcome-back line once and the flag is cleared.
		// Otherwise Cody simply enters if absent; on a completed world, the New Game Plus popup
		// shows unless the Morocco video flag is set or the previous state was the payoff state.
		if(SaveManager.Instance.Load<bool>("AppOpened") && !SingletonComponent<DisasterManager>.Instance.IsWorldComplete())
		{
			CurrentMainMenuContext.Cody.PlayIn(CodyController.eCodyState.HAPPY, delegate()
			{
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetWelcomeBackVO());
			});
			SaveManager.Instance.Save("AppOpened", false);
		}
		else if(!SingletonComponent<DisasterManager>.Instance.IsWorldComplete())
		{
			if(!CurrentMainMenuContext.Cody.IsCodyIn)
			{
				CurrentMainMenuContext.Cody.PlayIn(CodyController.eCodyState.HAPPY);
			}
		}
		else if(!m_MoroccoEscapeVideoPlayed && m_CurrentContext.PreviousStateId != (TypeSafeEnum)eMainMenuStateId.DISASTER_PAYOFF_STATE)
		{
			ShowNewGamePlusPopup();
		}

		// Requires all three: the first time through this code, a current level of catastrophe
		// type, and a saved FTUX completion flag.
		if(m_FirstLaunch && SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.CATASTROPHE && SaveManager.Instance.Load<bool>("FTUX_Completed"))
		{
			AdvertisementHelper.ShowInterstitial("Launch", string.Empty);
			m_FirstLaunch = false;
		}
	}

	protected override void StartOutroSequence()
	{
		base.StartOutroSequence();
		HideSettingUIPanel();
		HideMoreAppsButton();
		UnregisterButtons();
		ScaleDownDisasterScenes();

		if(m_HintTimer != null)
		{
			// Detaching the done handler ends the hint cycle, because only OnHintTimerEnded
			// restarts the timer.
			m_HintTimer.m_OnDone -= OnHintTimerEnded;
		}

		m_WorldMap.SetActive(false);
		CurrentMainMenuContext.ActiveLightSpotConfiguration.EnableAllSpotButtons();
	}

	protected override void UpdateStateLogic()
	{
		base.UpdateStateLogic();

		if(m_HintTimer != null)
		{
			// The hint timer is advanced from this state's update.
			m_HintTimer.Update();
		}
	}

	protected override void OnScaleUpDisasterScenesCompleted()
	{
		base.OnScaleUpDisasterScenesCompleted();
		// The intro ends only after the disaster scenes finish scaling up.
		EndIntroSequence();
	}

	protected void ShowNewGamePlusPopup()
	{
		FlowManager.Instance.TriggerAction("GO_TO_NEW_GAME_PLUS_POPUP", null, null, LoadSceneMode.Additive);
	}

	#endregion
	
	#region Disaster Buttons

	private void RegisterButtons()
	{
		for(int i = 0; i < CurrentMainMenuContext.DisasterLevelButtons.Count; ++i)
		{
			CityStatus lCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(CurrentMainMenuContext.GetCityTypeBasedOnDisasterLevelIndex(i));

			// A button is active only while its city's mission index is below
			// CITY_STATE_PER_INDEX.Count - 1. For example, with a count of 8, indices 0 to 6 are
			// selectable and index 7 is disabled and not observed.
			if(lCityStatus.m_CurrentMissionIndex < GameConstants.CITY_STATE_PER_INDEX.Count - 1)
			{
				CurrentMainMenuContext.DisasterLevelButtons[i].SetEnabled(true);
				CurrentMainMenuContext.DisasterLevelButtons[i].GetComponent<Collider>().enabled = true;
				CurrentMainMenuContext.DisasterLevelButtons[i].RegisterObserver(this);
			}
			else
			{
				CurrentMainMenuContext.DisasterLevelButtons[i].SetEnabled(false);
				CurrentMainMenuContext.DisasterLevelButtons[i].GetComponent<Collider>().enabled = false;
			}
		}
	}

	private void UnregisterButtons()
	{
		for(int i = 0; i < CurrentMainMenuContext.DisasterLevelButtons.Count; ++i)
		{
			// Every button is unregistered and disabled, including ones that were never
			// registered.
			CurrentMainMenuContext.DisasterLevelButtons[i].UnregisterObserver(this);
			CurrentMainMenuContext.DisasterLevelButtons[i].SetEnabled(false);
		}
	}

	private void LevelSelected()
	{
		CityStatus lCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(CurrentMainMenuContext.GetCityTypeBasedOnDisasterLevelIndex(m_SelectedDisasterIndex));

		// A BLUE city is ignored and a locked city plays a voice-over; both restart the hint timer
		// and leave the buttons registered. Only an unlocked, non-blue city commits the selection.
		if(lCityStatus.m_CityState == GameEnums.eCityState.BLUE)
		{
			if(m_HintTimer != null)
			{
				m_HintTimer.Start();
			}
			return;
		}

		if(!lCityStatus.m_IsUnlocked)
		{
			VOController.PlayVoiceOver("CITY_NO_DANGER_YET");

			if(m_HintTimer != null)
			{
				m_HintTimer.Start();
			}

			return;
		}

		UnregisterButtons();
		HideSettingUIPanel();
		HideMoreAppsButton();
		
		if(m_HintTimer != null)
		{
			m_HintTimer.m_OnDone -= OnHintTimerEnded;
		}

		// Sets up the selected scene before PlayVOMission, which reads its city type and current
		// mission index.
		CurrentMainMenuContext.SetupSelectedDisasterScene(lCityStatus.m_CityType);
		CurrentMainMenuContext.SetupBotSpaces();
		VOController.StopAllVoiceOvers();
		CurrentMainMenuContext.Cody.PlayOut();
		PlayVOMission();

		// The punch tween's completion starts the outro, so the transition comes one second after
		// the selection.
		PunchSelectedLevel(CurrentMainMenuContext.DisasterLevelButtons[m_SelectedDisasterIndex].gameObject);

		Telemetry.Disaster_Selected(CurrentMainMenuContext.SelectedDisasterScene.CityType.ToString());
	}

	private void PlayVOMission()
	{
		string lVOTag = string.Empty;
		GameEnums.eLevel lCityType = CurrentMainMenuContext.SelectedDisasterScene.CityType;
		// The mission type is looked up by city and then by current mission index. Types with no
		// mapped tag skip straight to OnMissionVODone.
		GameEnums.eGameType lMissionType = GameConstants.MISION_TYPES_PER_CITY[lCityType][CurrentMainMenuContext.SelectedDisasterScene.CurrentMissionIndex];

		if(lMissionType == GameEnums.eGameType.RESCUE_STRAGGLERS)
		{
			lVOTag = VoiceOverDataUtils.DISASTER_TYPE_BY_CITY[lCityType];
		}
		else if(lMissionType == GameEnums.eGameType.EVACUATE_CITY)
		{
			lVOTag = VoiceOverDataUtils.RESCUE_TYPE_BY_CITY[lCityType];
		}
		else if(lMissionType == GameEnums.eGameType.CATCH_BADDIES)
		{
			lVOTag = "CHOOSE_BOT_MORBOT";
		}
		else if(lMissionType == GameEnums.eGameType.MORBOT_KING)
		{
			lVOTag = "CHOOSE_BOT_KING_RANDOM";
		}
		else if(lMissionType == GameEnums.eGameType.DISASTER_MACHINE)
		{
			lVOTag = "CHOOSE_BOT_MACHINE";
		}

		if(!string.IsNullOrEmpty(lVOTag))
		{
			VOController.PlayVoiceOver(lVOTag, delegate(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voiceoverResource)
			{
				OnMissionVODone();
			});
		}
		else
		{
			OnMissionVODone();
		}
	}

	protected void OnMissionVODone()
	{
		GameEnums.eLevel lCityType = CurrentMainMenuContext.SelectedDisasterScene.CityType;
		// Plays the locked-progression line when the mission needs more bots than are available,
		// otherwise the choose-bot line.
		if(GenericFunctions.GetNumberOfBotsPerMission(lCityType, CurrentMainMenuContext.SelectedDisasterScene.CurrentMissionIndex) > GenericFunctions.GetNumberOfBotsAvailable())
		{
			VOController.PlayVoiceOver("LOCKED_PROGRESSION_RANDOM");
		}
		else
		{
			VOController.PlayVoiceOver("CHOOSE_BOT_RANDOM");
		}
	}

	private void OnHintTimerEnded()
	{
		if(SingletonComponent<DisasterManager>.Instance.IsWorldComplete())
		{
			return;
		}

		// Counts each 2 s timer expiry. Expiry 1 starts looping hints on cities that are unlocked
		// and unfinished, and expiry 4 plays a world hint. Every multiple of 15 also plays one, so
		// hints play at 4, 15, 30 and so on. Case 3 does nothing.
		m_NumberOfHints++;

		switch(m_NumberOfHints)
		{
			case 1:
				for(int i = 0; i < m_DisasterDisplayHints.Count; ++i)
				{
					CityStatus lCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(CurrentMainMenuContext.GetCityTypeBasedOnDisasterLevelIndex(i));

					if(lCityStatus.m_IsUnlocked && lCityStatus.m_CurrentMissionIndex < GameConstants.CITY_STATE_PER_INDEX.Count - 1)
					{
						m_DisasterDisplayHints[i].IsInfiniteLooping = m_DisasterDisplayHints[i].IsLooping = true;
						m_DisasterDisplayHints[i].StartHint();
					}
				}
				break;

			case 3:
				break;

			case 4:
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetWorldHintVO());
				break;
		}

		if(m_NumberOfHints % 15 == 0)
		{
			VOController.PlayVoiceOver(VoiceOverDataUtils.GetWorldHintVO());
		}

		if(m_HintTimer != null)
		{
			m_HintTimer.Start();
		}
	}

	private void InitializeHints()
	{
		// Builds one PulseHint per disaster level in list order, so hint i lines up with the city
		// from GetCityTypeBasedOnDisasterLevelIndex(i).
		m_DisasterDisplayHints.Clear();
	
		for(int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; ++i)
		{
			PulseHint lHints = CurrentMainMenuContext.DisasterLevels[i].GetComponentInChildren<PulseHint>();
			lHints.InitialScale = MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE;
			m_DisasterDisplayHints.Add(lHints);
		}
	}

	private void StopAllHints(GameObject m_hintObject = null)
	{
		for(int i = 0; i < m_DisasterDisplayHints.Count; ++i)
		{
			// With the default null, every hint stops; otherwise the hint on the given object
			// keeps running.
			if(m_DisasterDisplayHints[i].gameObject != m_hintObject)
			{
				m_DisasterDisplayHints[i].StopHint();
			}
		}
	}

	private void PunchSelectedLevel(GameObject disasterProjection)
	{
		if(m_Tweener != null)
		{
			// Kill(false) stops the tween without completing it, so the old OnComplete does not
			// start a second outro.
			m_Tweener.Kill(false);
		}

		// Punch scale over 1 s with vibrato 5 and elasticity 1.
		m_Tweener = disasterProjection.transform.DOPunchScale(MainMenuContext.SELECTED_DISASTER_PROJECTION_PUNCH_SCALE, 1.0f, 5, 1.0f).OnComplete(StartOutroSequence);
	}

	#endregion
	
	#region more apps

	protected void OnMoreAppsButtonFired()
	{
		// The Chartboost path listens for its close event and hides the button at once. The other
		// path waits for MoreAppsManager's finished callback.
		if(CBWrapper.IsChartboostMoreAppsEnabled)
		{
			ChartboostSDK.Chartboost.didCloseMoreApps += OnBackFromChartboostMoreAppsMenu;

			MoreAppsManager.Instance.HideMoreAppsButtonImmediately();
		}
		else
		{
			MoreAppsManager.Instance.moreAppsFinishedCallback += OnBackFromLandanoMoreAppsMenu;
		}
		
		// Sets the flag first, so that a return callback restores the menu once.
		m_InMoreAppsMenu = true;
		UnregisterButtons();
		HideSettingUIPanel();
		VOController.StopAllVoiceOvers();
		CurrentMainMenuContext.Cody.HideImmediatly();
		SingletonComponent<TouchManager>.Instance.CancelAllTouches();
	}

	protected void OnBackFromChartboostMoreAppsMenu(ChartboostSDK.CBLocation cbLocation)
	{
		// Each return handler unsubscribes itself, making the subscription one-shot per open.
		ChartboostSDK.Chartboost.didCloseMoreApps -= OnBackFromChartboostMoreAppsMenu;

		if(m_InMoreAppsMenu)
		{
			m_InMoreAppsMenu = false;
			StartCoroutine("ShowMoreAppsButton");
			RegisterButtons();
			StartCoroutine("ShowSettingUIPanel");
			// Pause and voice-overs are resumed, and all voice-overs are then stopped, so the
			// welcome-back line plays after Cody enters.
			PauseManager.Instance.Resume();
			VOController.ResumeVOs();
			VOController.StopAllVoiceOvers();

			CurrentMainMenuContext.Cody.PlayIn(CodyController.eCodyState.HAPPY, delegate()
			{
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetWelcomeBackVO());
			});
		}
	}

	protected void OnBackFromLandanoMoreAppsMenu()
	{
		// Unlike the Chartboost return, this path does not start the more-apps button coroutine.
		MoreAppsManager.Instance.moreAppsFinishedCallback -= OnBackFromLandanoMoreAppsMenu;

		if(m_InMoreAppsMenu)
		{
			m_InMoreAppsMenu = false;
			RegisterButtons();
			StartCoroutine("ShowSettingUIPanel");
			PauseManager.Instance.Resume();
			VOController.ResumeVOs();
			VOController.StopAllVoiceOvers();

			CurrentMainMenuContext.Cody.PlayIn(CodyController.eCodyState.HAPPY, delegate()
			{
				VOController.PlayVoiceOver(VoiceOverDataUtils.GetWelcomeBackVO());
			});
		}
	}

	protected IEnumerator ShowMoreAppsButton()
	{
		// Waits 0.5 s; a hide call within that window stops the coroutine before the button
		// appears.
		yield return new WaitForSeconds(0.5f);

		MoreAppsManager.Instance.ShowMoreAppsButton("MainMenu", "Prefabs/MoreApps/MainMenu_MoreAppsAnchor");
		// Subscribes on each show; HideMoreAppsButton removes it.
		MoreAppsManager.Instance.moreAppsTappedCallback += OnMoreAppsButtonFired;
	}

	protected void HideMoreAppsButton()
	{
		StopCoroutine("ShowMoreAppsButton");

		MoreAppsManager.Instance.HideMoreAppsButton();
		MoreAppsManager.Instance.moreAppsTappedCallback -= OnMoreAppsButtonFired;
	}

	#endregion

	#region setting UI Panel

	protected IEnumerator ShowSettingUIPanel()
	{
		// Same 0.5 s delay; HideSettingUIPanel can stop it by name before the panel shows.
		yield return new WaitForSeconds(0.5f);

		CurrentMainMenuContext.SettingPanel.Show();
		CurrentMainMenuContext.SettingPanel.m_OnButtonFired += OnSettingButtonFired;
	}

	protected void HideSettingUIPanel()
	{
		StopCoroutine("ShowSettingUIPanel");

		CurrentMainMenuContext.SettingPanel.Hide();
		CurrentMainMenuContext.SettingPanel.m_OnButtonFired -= OnSettingButtonFired;
	}

	#endregion

	#region Navigation

	/// <summary>
	/// To be called when the back button has been pressed.
	/// </summary>
	private void ExitToHomeScreen()
	{
		// Uses the Android Java bridge to call moveTaskToBack on the current Unity activity,
		// sending the app to the background without quitting.
		AndroidJavaClass  UnityPlayer   = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call<bool>("moveTaskToBack", false);
	}
	
	#endregion
}
