/*
 * Drives the first-time tutorial menu. On entry it shows the interface, the disaster scenes faked
 * to the blue state, a settings panel and Cody. Cody's intro voice-over then leads to
 * LoadFtuxGame, which scales the menu down and, through the interface transition callback, loads
 * the tutorial game scene. m_FtuxLoadOccured makes that load run once and stops later focus
 * changes from rebuilding the menu. ExitTutorial saves the completion flags and hands over to the
 * post-FTUX state.
 */
using UnityEngine;
using System.Collections;
using GameEnums;

public class FTUXDisasterMenuState : BaseDisasterMenuState
{
	//=====================================
	// Public Attributes
	//=====================================

	[SerializeField] private GameObject m_MainMenuUI;
	[SerializeField] private ScrollingCarouselComponent m_ScrollingCarousel;

	[SerializeField] private AudioClip m_MainMenuMusic;

	//=====================================
	// Private Attributes
	//=====================================

	private bool m_FtuxLoadOccured;
	//=====================================
	// Public Methods
	//=====================================

	protected override void Awake()
	{
		// The carousel stays hidden until the interface transition or Cody's arrival turns it on.
		base.Awake();

		// turn off scrolling carousel
		m_ScrollingCarousel.gameObject.SetActive( false );
	}

	public override void OnBegin()
	{
		base.OnBegin();

		StartIntroSequence();
	}

	public void ExitTutorial()
	{
		m_MainMenuUI.SetActive( true );

		LoadingScreen loadingScreen = FlowManager.Instance.LoadingScreen;

		if ( loadingScreen != null )
		{
			loadingScreen.gameObject.SetActive( true );
		}

		// save FTUX_Completed flag
		SaveManager.Instance.Save( "FTUX_Completed", true );

		SaveManager.Instance.IsFreeLoopCompleted = true;
		// The key is the prefix plus the enum member's name, which gives
		// PlanetBeamStatusGRIFFIN_ROCK.
		SaveManager.Instance.Save ( "PlanetBeamStatus" + eLevel.GRIFFIN_ROCK, true );

		SingletonComponent<DisasterManager>.Instance.ForcedGameType = eGameType.EVACUATE_CITY;

		FlowManager.Instance.TriggerAction( "CLOSE" );

		CurrentMainMenuContext.SetCurrentState( eMainMenuStateId.POST_FTUX_DISASTER_MENU_STATE );

		SingletonComponent<TimeScaleController>.Instance.SetTimeScale( 1f, 0f );
	}

	//=====================================
	// Event Handlers
	//=====================================

	public override void OnFocusGain()
	{
		base.OnFocusGain();

		// Before the tutorial game loads, regaining focus rebuilds the intro visuals and brings
		// Cody back; after the load, focus changes leave the menu alone.
		if ( m_FtuxLoadOccured == false )
		{
			StartCoroutine( ShowSettingUIPanel() );

			ShowInterface( () =>
			{
				m_ScrollingCarousel.gameObject.SetActive( true );
			} );

			ShowDisasterScenesInBlueState();

			CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.HAPPY, OnCodyIn );
		}
	}

	public override void OnFocusLost()
	{
		base.OnFocusLost();

		if ( m_FtuxLoadOccured == false )
		{
			m_ScrollingCarousel.gameObject.SetActive( false );
			CurrentMainMenuContext.TransitionInterface( false );
		}
	}

	//=====================================
	// Private Methods
	//=====================================

	protected override void StartIntroSequence()
	{
		base.StartIntroSequence();

		SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;

		StartCoroutine( ShowSettingUIPanel() );

		ShowInterface( () =>
		{
			m_ScrollingCarousel.gameObject.SetActive( true );
		} );

		ShowDisasterScenesInBlueState();

		CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.HAPPY, OnCodyIn );

		// The disaster levels are shrunk to zero scale and deactivated once the intro setup is
		// done.
		for ( int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; ++i )
		{
			CurrentMainMenuContext.DisasterLevels[ i ].transform.localScale = Vector3.zero;
			CurrentMainMenuContext.DisasterLevels[ i ].SetActive( false );
		}
	}

	protected override void EndIntroSequence()
	{
		base.EndIntroSequence();

		m_MainMenuUI.SetActive( false );

		LoadingScreen loadingScreen = FlowManager.Instance.GetComponentInChildren<LoadingScreen>();

		if ( loadingScreen != null )
		{
			loadingScreen.gameObject.SetActive( false );
		}
	}

	protected void ShowDisasterScenesInBlueState()
	{
		FakeCityStateToBlue( GameEnums.eCityState.BLUE, true, disableCameraAfterAFrame: true );

		ScaleUpDisasterScenes();
	}

	protected override void ScaleDownInterface()
	{
		CurrentMainMenuContext.TransitionInterface( false, false, ShowFtuxGame );
	}

	protected void OnSettingPanelHidden( bool isHidden )
	{
		// One-shot handler that removes itself the first time the panel animation completes.
		CurrentMainMenuContext.SettingPanel.PanelAnimationComplete -= OnSettingPanelHidden;
	}

	protected override void ScaleDownDisasterScenes()
	{
		for ( int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; ++i )
		{
			TurnOffDisasterScreen( CurrentMainMenuContext.DisasterLevels[ i ], false );
		}
	}

	protected IEnumerator ShowSettingUIPanel()
	{
		yield return new WaitForSeconds( 1.5f );
		// The panel shows only when voice-over is enabled. The auto-hide is started by name so
		// that OnSettingButtonFired can stop it with StopCoroutine(string).
		if ( AudioManager.Instance.IsVOEnabled )
		{
			CurrentMainMenuContext.SettingPanel.Show( true, true );
			CurrentMainMenuContext.SettingPanel.m_OnButtonFired += OnSettingButtonFired;
			StartCoroutine( "HideSettingPanel" );
		}
	}

	protected IEnumerator HideSettingPanel()
	{
		// Hides the panel after 10 s unless a settings button was pressed first.
		yield return new WaitForSeconds( 10f );
		CurrentMainMenuContext.SettingPanel.PanelAnimationComplete += OnSettingPanelHidden;
		CurrentMainMenuContext.SettingPanel.Hide( true, true );
		CurrentMainMenuContext.SettingPanel.m_OnButtonFired -= OnSettingButtonFired;
	}

	protected void OnSettingButtonFired()
	{
		StopCoroutine( "HideSettingPanel" );

		// remove listeners
		CurrentMainMenuContext.SettingPanel.m_OnButtonFired -= OnSettingButtonFired;

		// Before the game load, a settings button press stops Cody, all voice-overs and the
		// carousel scrolling.
		if ( m_FtuxLoadOccured == false )
		{
			// stop body and VO
			CurrentMainMenuContext.Cody.PlayOut( null );
			VOController.StopAllVoiceOvers();
			m_ScrollingCarousel.StopScrolling ();
		}
	}

	private void OnCodyIn()
	{
		// turn on scrolling carousel
		if( !m_ScrollingCarousel.gameObject.activeSelf )
		{
			m_ScrollingCarousel.gameObject.SetActive( true );
		}
		

		// start scrollingCarousel
		m_ScrollingCarousel.StartScrolling();

		// Completion of the intro voice-over is what loads the tutorial game.
		VOController.PlayVoiceOver( VoiceOverDataUtils.GetFTUXIntroVO(), voiceover =>
		{
			LoadFtuxGame();
		} );
	}

	private void LoadFtuxGame()
	{
		// Guard so that repeated calls start the scene change only once.
		if ( m_FtuxLoadOccured == true )
		{
			return;
		}

		m_FtuxLoadOccured = true;

		// ScaleDownInterface ends in ShowFtuxGame, which triggers the scene change and then calls
		// EndIntroSequence.
		ScaleDownInterface();
		ScaleDownDisasterScenes();

		m_ScrollingCarousel.gameObject.SetActive( false );

		// STOP Music
		AudioManager.Instance.StopMusic();

		AudioManager.Instance.SetMusicAsLooping( true );
		AudioManager.Instance.PlayMusic();

		// play music until the FTUX has been loaded
		if ( m_MainMenuMusic != null )
		{
			// Main menu music is played with 0.5 passed while the tutorial loads, but only if a
			// clip is assigned.
			AudioManager.Instance.PlayMusic( m_MainMenuMusic, .5f );
		}
	}

	private void ShowFtuxGame()
	{
		FlowManager.Instance.TriggerAction( "GO_TO_GAME_SCENE_FTUX", null, () =>
		{
			EndIntroSequence();
		} );	
	}
}
