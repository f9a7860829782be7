/*
 * Runs the payoff screen shown after a mission. It flashes the world map, projects the selected
 * disaster scene and moves a payoff arrow from the finished mission's anchor to the next one. It
 * then changes the city state, shows the planet beam, plays an unlocked city's intro video, or
 * scales back down and leaves. Control moves through callbacks: Cody's voice-over reports in
 * through one path and the arrow or scene outro animations through another, and the shared wait
 * timer starts only once both m_CodyVosAllDone and m_ArrowIndicatorMovementDone are set. Each step
 * reassigns m_WaitTimer.m_OnDone to choose what comes next, and m_VideoPlayed carries across an
 * intro video so OnFocusGain can resume at the planet beam.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameEnums;
using CoroutineUtils;
using Random = UnityEngine.Random;

public class DisasterPayoffState : MainMenuState
{
	#region const variables

	/// <summary>
	/// Duration passed to the disaster scene when the assets of a rescue-stragglers mission
	/// transition out.
	/// </summary>
	protected const float LAST_MISSION_TRANSITION_OUT_TIME = 1.5f;
	/// <summary>
	/// Duration of the payoff arrow move when the finished mission does not change the city state.
	/// </summary>
	protected const float NEXT_MISSION_TRANSITION_IN_TIME = 1.5f;
	/// <summary>
	/// Used both for the city state transition and for the arrow move that goes with it.
	/// </summary>
	protected const float CITY_STATE_TRANSITION_TIME = 1.5f;
	/// <summary>
	/// Delay the wait timer measures between one payoff step and the next.
	/// </summary>
	protected const float TIME_BETWEEN_TRANSITIONS = .75f;

	protected const string MOROCCO_ESCAPE_VIDEO_NAME = "MoroccoEscape";


	/// <summary>
	/// Fade length of the black screen before the escape video.
	/// </summary>
	protected const float FADE_IN_TIME = .35f;

	protected readonly Color TRANSPARENT_BLACK = new Color( 0, 0, 0, 0 );

	#endregion

	#region attributes

	[SerializeField]
	protected GameObject m_WorldMap;

	[SerializeField]
	[Header( "Payoff UI Assets" )]
	protected GameObject m_PayoffUIPanel;
	[SerializeField]
	protected GameObject m_PayoffIndicator;

	/// <summary>
	/// Indexed by mission index, so it needs an entry for every index that DisplayedCityStatus or
	/// CurrentCityStatus can report.
	/// </summary>
	[SerializeField]
	protected List<GameObject> m_PayoffAnchors = new List<GameObject>();

	/// <summary>
	/// Borrowed from the post-FTUX state the first time ShowBlackScreen runs. HideBlackScreen
	/// relies on it already being set.
	/// </summary>
	protected Renderer m_BlackScreen;
	protected GameObject m_TextGameObject;

	/// <summary>
	/// Kept so that a new arrow move can kill the previous tween first.
	/// </summary>
	protected Tweener m_Tweener = null;

	/// <summary>
	/// Set when an intro video is launched, so OnFocusGain can tell that the state is returning
	/// from that video.
	/// </summary>
	protected bool m_VideoPlayed = false;

	/// <summary>
	/// Shared gate for every step change. EndIntroSequence replaces it before any m_OnDone is
	/// assigned.
	/// </summary>
	private Timer m_WaitTimer = new Timer( TIME_BETWEEN_TRANSITIONS );

	protected GameEnums.eLevel m_NewCity;

	protected GameEnums.eGameType		m_CurrentGameType;
	protected GameEnums.eLevel		    m_CurrentCity;
	/// <summary>
	/// Both flags must be true before the wait timer starts, so whichever of the voice-over or the
	/// arrow and outro animations finishes last is the one that starts it.
	/// </summary>
	protected bool						m_CodyVosAllDone;
	protected bool						m_ArrowIndicatorMovementDone;

	#endregion

	#region main_menu_state implementation

	// Use this for initialization
	public override void OnBegin()
	{
		Resources.UnloadUnusedAssets();

		base.OnBegin();

		// Cleared on every entry so that a previous payoff's flags cannot start the wait timer
		// early.
		m_CodyVosAllDone = false;
		m_ArrowIndicatorMovementDone = false;

		StartIntroSequence();
	}

	#region event_handlers

	public override void OnFocusGain()
	{
		base.OnFocusGain();

		// True only when returning from an intro video. Music restarts and the planet beam step
		// runs again, and because the flag is still set, that step routes to the outro.
		if ( m_VideoPlayed )
		{
			AudioManager.Instance.SetMusicAsLooping( true );
			AudioManager.Instance.PlayMusic();
			AudioManager.Instance.PlayMusic( GameConstants.MAIN_MENU_MUSIC );

			ShowPlanetBeamUpdate();
		}
	}

	#endregion

	protected override void StartIntroSequence()
	{
		base.StartIntroSequence();

		// Read here, before EndIntroSequence calls CompleteCurrentLevel. The voice-over and
		// MORBOT_KING checks use these cached values.
		m_CurrentGameType = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType;
		m_CurrentCity = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType;

		// ANIMATION WORK BABY!!!!!!!
		ShowVisual();

		// MORBOT_KING skips Cody's intro voice-over, so the VO flag is set at once and
		// ShowPlanetBeamUpdate plays the mission-end line instead.
		if ( m_CurrentGameType != GameEnums.eGameType.MORBOT_KING )
		{
			m_CodyVosAllDone = false;
			CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.HAPPY, OnCodyInReadyForIntroSequence );
		}
		else
		{
			m_CodyVosAllDone = true;
		}
	}

	protected void OnCodyInReadyForIntroSequence()
	{
		// VOICEOVERS!!!!!!!
		string voName = VoiceOverDataUtils.GetMissionEndVO( m_CurrentGameType, m_CurrentCity );
		// The defuse line is kept only at mission index 7; any other index swaps it for
		// GAME_OVER_2.
		if ( voName == "MISSION_DONE_DEFUSE" )
		{
			if ( SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex != 7 )
			{
				voName = "GAME_OVER_2";
			}
		}

		// When this voice-over completes, OnMissionCompleteVODone runs, which is one of the two
		// conditions for starting the wait timer.
		VOController.PlayVoiceOver( voName, voiceoverResource =>
		{
			OnMissionCompleteVODone();
		} );
	}

	#endregion

	protected void ShowVisual()
	{
		CurrentMainMenuContext.SelectedDisasterScene.SetCameraStatus( true );

		AudioManager.Instance.PlaySFX( "TRR_PayOff_HazardPicDown" );
		CurrentMainMenuContext.SelectedDisasterScene.ActivateVisualElements( CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType );

		CurrentMainMenuContext.TransitionToDepthLevel( DepthLevelComponent.DepthLevel.LEVEL_3 );

		AudioManager.Instance.SetMusicAsLooping( true );
		AudioManager.Instance.PlayMusic();
		AudioManager.Instance.PlayMusic( GameConstants.MAIN_MENU_MUSIC, 1f );

		// FlashWorldMap ends by projecting the disaster screen, and that projection's
		// transition-in callback is EndIntroSequence, so this coroutine is what moves the intro
		// forward.
		StartCoroutine( FlashWorldMap() );
	}

	protected void OnMissionCompleteVODone()
	{
		m_CodyVosAllDone = true;

		GameEnums.eCityState currentCityState = CurrentMainMenuContext.SelectedDisasterScene.CurrentCityStatus.m_CityState;
		MainMenuContext.Instance.Cody.PlayOut( null );

		// EndIntroSequence plays this line only when the VO flag is already set, so this call
		// covers a city that is blue once Cody's voice-over ends.
		if ( currentCityState == GameEnums.eCityState.BLUE )
		{
			VOController.PlayVoiceOver( VoiceOverDataUtils.GetCityCompleteVO( CurrentMainMenuContext.SelectedDisasterScene.CityType ) );
		}

		// If the arrow or outro side has already reported in, this was the last condition, so the
		// timer starts here; otherwise StartWaitTimer starts it later.
		if ( m_ArrowIndicatorMovementDone )
		{
			m_WaitTimer.Start();
		}
	}

	// Use this for ending intro sequence
	protected override void EndIntroSequence()
	{
		base.EndIntroSequence();

		ActivatePayoffUIElements( true );

		// After this, the code reads DisplayedCityStatus for the finished mission and
		// CurrentCityStatus for the mission that follows it.
		SingletonComponent<DisasterManager>.Instance.CompleteCurrentLevel();
		CurrentMainMenuContext.SelectedDisasterScene.LoadCityStatus( false );

		GameEnums.eCityState currentCityState = CurrentMainMenuContext.SelectedDisasterScene.CurrentCityStatus.m_CityState;
		if ( ( currentCityState == GameEnums.eCityState.BLUE )
			&& m_CodyVosAllDone )
		{
			VOController.PlayVoiceOver( VoiceOverDataUtils.GetCityCompleteVO( CurrentMainMenuContext.SelectedDisasterScene.CityType ) );
		}

		// Fresh timer for this run, created before TransitionOutLastMissionAssets assigns its
		// m_OnDone.
		m_WaitTimer = new Timer( TIME_BETWEEN_TRANSITIONS );
		m_WaitTimer.IsHandlingPauseManager = true;

		TransitionOutLastMissionAssets();
	}

	protected void ShowPlanetBeamUpdate()
	{
		// MORBOT_KING had no Cody intro, so its mission-end line plays here instead.
		if ( m_CurrentGameType == GameEnums.eGameType.MORBOT_KING )
		{
			VOController.PlayVoiceOver( VoiceOverDataUtils.GetMissionEndVO( m_CurrentGameType, m_CurrentCity ) );
		}

		m_NewCity = SingletonComponent<DisasterManager>.Instance.CheckUnlockedStatus();

		// GRIFFIN_ROCK and NONE never get a video. On a return from a video that already played,
		// the else branch clears the flag and goes to the outro rather than replaying the video.
		if ( ( m_NewCity != GameEnums.eLevel.GRIFFIN_ROCK ) &&
			 ( m_NewCity != GameEnums.eLevel.NONE ) &&
			  !m_VideoPlayed )
		{
			CurrentMainMenuContext.PlanetViewer.m_OnPlanetBeamAnimationDone += PlayNewDisasterIntroVideo;
		}
		else
		{
			m_VideoPlayed = false;

			CurrentMainMenuContext.PlanetViewer.m_OnPlanetBeamAnimationDone += StartOutroSequence;
		}

		// The payoff UI is hidden and the planet viewer shown only once Cody has left. The handler
		// subscribed above runs when the beam animation finishes.
		CurrentMainMenuContext.Cody.PlayOut( () =>
		{
			ActivatePayoffUIElements( false );

			CurrentMainMenuContext.PlanetViewer.Show();
		} );
	}

	protected override void UpdateStateLogic()
	{
		base.UpdateStateLogic();

		// Nothing else in this state ticks the shared wait timer.
		m_WaitTimer.Update();
	}

	protected override void StartOutroSequence()
	{
		base.StartOutroSequence();
		// Either handler may have been subscribed by ShowPlanetBeamUpdate, so both are removed.
		// Removing a delegate that is not subscribed has no effect.
		CurrentMainMenuContext.PlanetViewer.m_OnPlanetBeamAnimationDone -= StartOutroSequence;
		CurrentMainMenuContext.PlanetViewer.m_OnPlanetBeamAnimationDone -= PlayNewDisasterIntroVideo;

		StartScaleDownDisasterProjection();

		// On world completion, the projection still scales down and EndOutroSequence picks
		// DISASTER_MENU_STATE, while the world-complete voice-over and escape video chain runs
		// alongside.
		if ( SingletonComponent<DisasterManager>.Instance.IsWorldComplete() == true )
		{
			bool isHardMode = SaveManager.Instance.Load( "HardModeActive", false );
			if ( isHardMode == true )
			{
				Telemetry.Entire_Game_Completed_NewGamePlus();
			}

			StartCoroutine( PlayWorldCompleteVO() );
		}
	}

	protected IEnumerator PlayWorldCompleteVO()
	{
		// The chain that follows is: 2.5 s wait, Cody in, voice-over, Cody out, 1 s wait, black
		// screen fade, then GoToMoroccoEscapeVideo.
		yield return new WaitForSeconds( 2.5f );
		CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.HAPPY, () =>
		{
			VOController.PlayVoiceOver( VoiceOverDataUtils.GetWorldCompleteVO(), voiceoverResource =>
			{
				StartCoroutine( ShowMoroccoEscapeVideo() );
			} );
		} );
	}

	protected IEnumerator ShowMoroccoEscapeVideo()
	{
		CurrentMainMenuContext.Cody.PlayOut( null );
		yield return new WaitForSeconds( 1f );

		StartCoroutine( ShowBlackScreen( FADE_IN_TIME, GoToMoroccoEscapeVideo ) );
	}

	protected void GoToMoroccoEscapeVideo()
	{
		ActivatePayoffUIElements( false );

		DisasterMenuState mainMenuState = CurrentMainMenuContext.GetState( eMainMenuStateId.DISASTER_MENU_STATE ) as DisasterMenuState;

		// The cast result is used unchecked, so the DISASTER_MENU_STATE entry must be a
		// DisasterMenuState.
		mainMenuState.MoroccoEscapeVideoPlayed = true;

		Dictionary<string, object> payload = new Dictionary<string, object>();
		payload.Add( "VIDEO_RESOURCE", MOROCCO_ESCAPE_VIDEO_NAME );

		FlowManager.Instance.TriggerAction( "PLAY_CATASTROPHE_INTROS", payload,
											null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
	}

	protected void StartScaleDownDisasterProjection()
	{
		ActivatePayoffUIElements( false );

		m_WorldMap.SetActive( false );

		// Its transition-out callback is EndOutroSequence, which picks the next state.
		ScaleDownDisasterProjection();

		CurrentMainMenuContext.SelectedDisasterScene.SetCameraStatus( false );
	}

	protected override void EndOutroSequence()
	{
		base.EndOutroSequence();

		// An unfinished world goes to the marketing state; a complete world goes to the disaster
		// menu.
		if ( !SingletonComponent<DisasterManager>.Instance.IsWorldComplete() )
		{
			m_NextStateID = eMainMenuStateId.MARKETING_STATE;
		}
		else
		{
			m_NextStateID = eMainMenuStateId.DISASTER_MENU_STATE;
		}

		if ( SingletonComponent<DisasterManager>.Instance.IsFreeGameCompleted() == true )
		{
			Telemetry.Free_Disasters_Completed();
		}
	}

	private void PlayNewDisasterIntroVideo()
	{
		ActivatePayoffUIElements( false );

		// Unsubscribes itself so that a later beam animation cannot launch the video again.
		CurrentMainMenuContext.PlanetViewer.m_OnPlanetBeamAnimationDone -= PlayNewDisasterIntroVideo;

		// show video for the last loaded scene
		m_VideoPlayed = true;

		Dictionary<string, object> payload = new Dictionary<string, object>();
		// ToString gives the enum member's name, so a city member named X gives the resource
		// X_INTRO.
		payload.Add( "VIDEO_RESOURCE", m_NewCity.ToString() + "_INTRO" );

		FlowManager.Instance.TriggerAction( "PLAY_CATASTROPHE_INTROS", payload,
											null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
	}

	private IEnumerator ShowBlackScreen( float time, System.Action onBlackScreenShown )
	{
		if ( m_BlackScreen == null )
		{
			PostFTUXDisasterMenuState ftuxCompleteState = CurrentContext.GetState( eMainMenuStateId.POST_FTUX_DISASTER_MENU_STATE ) as PostFTUXDisasterMenuState;

			m_BlackScreen = ftuxCompleteState.BlackScreen;
			m_TextGameObject = ftuxCompleteState.MeanWhileText;
		}

		float timer = 0f;
		m_BlackScreen.gameObject.SetActive( true );
		// Alpha ramps as timer/time. With time 0.35, a frame at timer 0.175 lerps halfway, giving
		// alpha 0.5.
		while ( timer < time )
		{
			m_BlackScreen.material.SetColor( "_Color", Color.Lerp( TRANSPARENT_BLACK, Color.black, timer / time ) );
			timer += Time.deltaTime;

			yield return null;
		}

		// After the fade, the text shows for 3.5 s with a voice-over before the callback runs, and
		// it is hidden only after the callback returns.
		m_TextGameObject.SetActive( true );
		VOController.PlayVoiceOver( "START_INTRO_VIDEO" );

		yield return new WaitForSeconds( 3.5f );

		if ( onBlackScreenShown != null )
		{
			onBlackScreenShown();
		}

		m_TextGameObject.SetActive( false );

		yield return null;
	}

	/// <summary>
	/// Reverses the fade. It assumes ShowBlackScreen has already set m_BlackScreen.
	/// </summary>
	public IEnumerator HideBlackScreen( float time )
	{
		float timer = 0f;
		while ( timer < time )
		{
			m_BlackScreen.material.SetColor( "_Color", Color.Lerp( Color.black, TRANSPARENT_BLACK, timer / time ) );
			timer += Time.deltaTime;

			yield return null;
		}

		m_BlackScreen.gameObject.SetActive( false );
	}

	private void TransitionOutLastMissionAssets()
	{
		// city assets
		int missionIndex = CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionIndex;
		bool updateCityState = false;
		// For index 7 or below, this mission's city state is compared with the next index's; a
		// higher index never changes the city state. The table must hold index+1, so it needs at
		// least nine entries.
		if ( missionIndex <= 7 )
		{
			updateCityState = GameConstants.CITY_STATE_PER_INDEX[ missionIndex ] != GameConstants.CITY_STATE_PER_INDEX[ missionIndex + 1 ];
		}

		if ( updateCityState == true )
		{
			// Dynamically change the callback before starting the timer in the update
			m_WaitTimer.m_OnDone = TransitionCityStates;
		}
		else
		{
			// With no state change, the arrow moves now without a completion callback, because the
			// outro animations below call StartWaitTimer themselves.
			UpdatePayoffUIIndicator( NEXT_MISSION_TRANSITION_IN_TIME, false );

			m_NewCity = SingletonComponent<DisasterManager>.Instance.CheckUnlockedStatus();
			if ( ( m_NewCity != GameEnums.eLevel.GRIFFIN_ROCK ) &&
				 ( m_NewCity != GameEnums.eLevel.NONE ) )
			{
				m_WaitTimer.m_OnDone = PlayNewDisasterIntroVideo;
			}
			else
			{
				m_WaitTimer.m_OnDone = StartOutroSequence;
			}
		}

		// Rescue-stragglers missions also transition out their assets. Both this call and the
		// outro below report to StartWaitTimer.
		if ( CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType == GameEnums.eGameType.RESCUE_STRAGGLERS )
		{
			CurrentMainMenuContext.SelectedDisasterScene.TransitionOutCurrentMissionAssets( LAST_MISSION_TRANSITION_OUT_TIME, StartWaitTimer );
		}

		CurrentMainMenuContext.SelectedDisasterScene.PlayAnimatedElementsOutroSequence(
			CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType, StartWaitTimer );
	}

	private void TransitionCityStates()
	{
		CurrentMainMenuContext.SelectedDisasterScene.TransitionNextCityState( CITY_STATE_TRANSITION_TIME );

		// A finished city waits once more and then shows the planet beam. The delayed action
		// refreshes the static disaster scenes later and then clears itself.
		if ( SingletonComponent<DisasterManager>.Instance.IsCurrentLevelCompleted() )
		{
			Telemetry.Disaster_Completed( SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType.ToString() );

			m_WaitTimer.m_OnDone = ShowPlanetBeamUpdate;

			CurrentMainMenuContext.PayoffDelayedAction = CompleteCityAction;
		}
		else
		{
			m_NewCity = SingletonComponent<DisasterManager>.Instance.CheckUnlockedStatus();
			if ( ( m_NewCity != GameEnums.eLevel.GRIFFIN_ROCK ) &&
				 ( m_NewCity != GameEnums.eLevel.NONE ) )
			{
				m_WaitTimer.m_OnDone = PlayNewDisasterIntroVideo;
			}
			else
			{
				m_WaitTimer.m_OnDone = StartOutroSequence;
			}
		}

		// payoff UI
		UpdatePayoffUIIndicator( CITY_STATE_TRANSITION_TIME, true );
	}

	private void ActivatePayoffUIElements( bool isActive )
	{
		m_PayoffUIPanel.SetActive( isActive );

		if ( isActive )
		{
			// Snaps the arrow to the finished mission's anchor, from where UpdatePayoffUIIndicator
			// later tweens it.
			m_PayoffIndicator.transform.position = m_PayoffAnchors[ CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionIndex ].transform.position;
		}
	}

	private void UpdatePayoffUIIndicator( float duration = 1f, bool callStartWaitTime = true )
	{
		// Kill(false) stops the previous move without completing it, so its OnComplete callback
		// does not fire.
		if ( m_Tweener != null )
		{
			m_Tweener.Kill( false );
		}

		// The target is CurrentCityStatus's mission index, while the starting anchor came from
		// DisplayedCityStatus.
		m_Tweener = m_PayoffIndicator.transform.DOMove( m_PayoffAnchors[ CurrentMainMenuContext.SelectedDisasterScene.CurrentCityStatus.m_CurrentMissionIndex ].transform.position, duration );
		if ( callStartWaitTime == true )
		{
			m_Tweener.OnComplete( StartWaitTimer );
		}

		AudioManager.Instance.PlaySFX( "TRR_PayOff_ArrowMove" );
	}

	private void StartWaitTimer()
	{
		// Records that the animation side is done. The timer starts only if Cody's voice-over has
		// also finished; otherwise OnMissionCompleteVODone starts it.
		m_ArrowIndicatorMovementDone = true;

		if ( m_CodyVosAllDone )
		{
			m_WaitTimer.Start();
		}
	}

	private void CompleteCityAction()
	{
		CurrentMainMenuContext.RefreshStaticDisasterScenes();
		CurrentMainMenuContext.PayoffDelayedAction = null;
	}

	private void TurnOffRenderCameraWithDelay( DisasterScene disasterScene )
	{
		CoroutineRunner.DelayedInvokation( ()=>
			{
				disasterScene.SetCameraStatus( false );
			}, 2 );
	}

	private IEnumerator FlashWorldMap()
	{
		// Toggles the map at random 0.05–0.15 s intervals, trimming the last wait to the time left
		// so the waits add up to one second. For example, with 0.04 s left, a roll of 0.09 waits
		// 0.04 and ends the loop.
		float timeLeft = 1;
		bool isFinished = false;

		while( isFinished == false )
		{
			m_WorldMap.SetActive( !m_WorldMap.activeSelf );
			float waitTime = Random.Range( .05f, .15f );
			if( timeLeft < waitTime )
			{
				isFinished = true;
				waitTime = timeLeft;
			}
			else
			{
				timeLeft -= waitTime;
			}
			
			yield return new WaitForSeconds( waitTime );
		}

		// The number of toggles is random, so the map is forced on before projecting.
		m_WorldMap.SetActive( true );
		SetupSelectedDisasterProjection();
	}

	public void SetupSelectedDisasterProjection()
	{
		CurrentMainMenuContext.SetupProjectionDisasterScreen();
		// The transition-in callback is EndIntroSequence, which starts the payoff steps.
		CurrentMainMenuContext.TransitionProjectorDisasterScreen( true, .2f, EndIntroSequence );
	}

	private void ScaleDownDisasterProjection()
	{
		CurrentMainMenuContext.TransitionProjectorDisasterScreen( false, .2f, EndOutroSequence );
	}
}
