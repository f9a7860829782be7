using UnityEngine;
using System.Collections;
using DG.Tweening;
using TelraTia.Extensions;
using System.Collections.Generic;

/// <summary>
/// Post FTUX disaster menu state.
/// </summary>
public class PostFTUXDisasterMenuState : BaseDisasterMenuState
{
  /// <summary>
  /// Static, so the "Meanwhile" black screen plays once per app session across all instances of
  /// this state.
  /// </summary>
  private static bool m_HasPlayedMeanWhile = false;
  private const float FADE_IN_TIME = 0.35f;

  // Animation - Intro sequence.
  private const float ALERT_BAR_FADE_IN_TIME = 0.35f;
  private static readonly Vector3 ALERT_BAR_INITIAL_SCALE = new Vector3(1380.0f, 0.0f, 1.0f);
  private static readonly Vector3 ALERT_BAR_FINAL_SCALE = new Vector3(1383.0f, 250.0f, 1.0f);
  private const float ALERT_ICON_FADE_IN_TIME = 0.5f;
  private static readonly Vector3 ALERT_ICON_INITIAL_SCALE = new Vector3(0.0f, 0.0f, 0.0f);
  private static readonly Vector3 ALERT_ICON_FINAL_SCALE = new Vector3(525.0f, 525.0f, 1.0f);
  private static readonly Vector3 ALERT_ICON_PUNCH_UP_SCALE = new Vector3(650.0f, 650.0f, 1.0f);
  /// <summary>
  /// Unused by the timed sequence below, which uses its own waits.
  /// </summary>
  private const float ALERT_IDLE_TIME = 5.0f;

  // Array of room renderers.
  [SerializeField]
  [Header( "Visual FX Components" )]
  private Renderer[] m_RoomRenderers = null;
  // The black screen over the rooms.
  [SerializeField]
  private Renderer m_BlackScreen = null;
  // The "Meanwhile" text in the black screen
  [SerializeField]
  private GameObject m_TextGameObject = null;
  // The reference to the true color of the rooms.
  private readonly Color DARK_COLOR = new Color( 0.1254902f, 0.14509805f, 0.15294118f, 1.0f );
  // The transparent black value.
  private readonly Color TRANSPARENT_BLACK = new Color( 0.0f, 0.0f, 0.0f, 0.0f );

  // The SFX for the earthquakae
  [SerializeField]
  [Header( "Audio Components" )]
  private AudioClip EarthquakeLoopStart = null;
  [SerializeField]
  private AudioClip EarthquakeLoop = null;
  [SerializeField]
  private AudioClip EarthquakeLoopEnd = null;

  // Alert sign display components.
  [SerializeField]
  [Header( "Alert Interface Components" )]
  private GameObject m_AlertBar = null;
  [SerializeField]
  private GameObject m_AlertIcon = null;
  private Tweener m_AlertIconTweener = null;
  private Sequence m_AlertScaleSequence = null;
  private StoppableCoroutine m_AlertIdleCoroutine = null;

  private Coroutine m_PlayDisasterSequenceCoroutine = null;

  // The cameras to shake
  private GUICamera m_GUICamera = null;
  private GUICamera m_MainCameraShakeComponent = null;

  //For disabling cody
  private bool m_CodyIntroPlayed = false;
  private DisasterScene m_SelectedDisasterScene;
  
  /// <summary>
  /// Gets the black screen.
  /// </summary>
  /// <value>The black screen.</value>
  public Renderer BlackScreen { get { return m_BlackScreen; } }

  /// <summary>
  /// Gets the 'Meanwhile...' text game object.
  /// </summary>
  public GameObject MeanWhileText { get { return m_TextGameObject; } }

  #region Init
  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    // A 0.01 second fade clears the black screen colour to transparent; the object is disabled
    // immediately after, and the coroutine disables it again when done.
    StartCoroutine( HideBlackScreen( 0.01f ) );
    m_BlackScreen.gameObject.SetActive( false );
    m_TextGameObject.SetActive( false );

    // Both cameras are expected to carry a GUICamera component in their children; shaking fails
    // with null otherwise.
    m_GUICamera = CameraManager.Instance.GUICamera.GetComponentInChildren<GUICamera>();
    m_MainCameraShakeComponent = CameraManager.Instance.MainCamera.GetComponentInChildren<GUICamera>();
  }

  #endregion

  #region State Methods

  /// <summary>
  /// Called when state has began.
  /// </summary>
  public override void OnBegin()
  {
    base.OnBegin();

    for ( int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; ++i )
    {
      // Levels start at zero scale and active so ScaleUpDisasterScenes can grow them in later.
      CurrentMainMenuContext.DisasterLevels[ i ].transform.localScale = Vector3.zero;
      CurrentMainMenuContext.DisasterLevels[ i ].SetActive( true );
    }

    StartIntroSequence();
  }

  /// <summary>
  /// Called when the state is about to finish.
  /// </summary>
  public override void OnEnd()
  {
    base.OnEnd();
    // Stopping the sequence on exit keeps its later steps from acting on the next state.
    if ( m_PlayDisasterSequenceCoroutine != null )
    {
      StopCoroutine( m_PlayDisasterSequenceCoroutine );
      m_PlayDisasterSequenceCoroutine = null;
    }
  }

  /// <summary>
  /// Called when state gains focus.
  /// </summary>
  public override void OnFocusGain()
  {
    base.OnFocusGain();
    // The disaster sequence starts only when focus returns after the intro video, since the flag
    // is set only in StartIntroSequence.
    if ( m_CodyIntroPlayed )
    {
      m_CodyIntroPlayed = false;
      if ( m_PlayDisasterSequenceCoroutine != null )
      {
        StopCoroutine( m_PlayDisasterSequenceCoroutine );
      }
      m_PlayDisasterSequenceCoroutine = StartCoroutine( PlayDisasterSequence() );
      // Static screen is set before the projection setup so the refreshed scenes show the red
      // state.
      SetDisasterSceneToStaticScreen(); // Keeps disaster scene on static.

      SetupSelectedDisasterProjection();
      m_SelectedDisasterScene = CurrentMainMenuContext.SelectedDisasterScene;
      m_SelectedDisasterScene.SetCameraStatus( true );
    }
  }

  /// <summary>
  /// Called to start the intro sequence.
  /// </summary>
  protected override void StartIntroSequence()
  {
    base.StartIntroSequence();

    // Set before the video is triggered, so the focus regained after the video starts the disaster
    // sequence.
    m_CodyIntroPlayed = true;
    if ( CurrentMainMenuContext.Cody.IsCodyIn )
    {
      CurrentMainMenuContext.Cody.PlayOut( null );
    }
    if ( !m_HasPlayedMeanWhile )
    {
      // The first time shows the black screen and "Meanwhile" text for 3.5 seconds before the
      // video; later runs start the video at once.
      StartCoroutine( ShowBlackScreen( 0.35f, PlayGriffinRockIntroVideo ) );
      m_HasPlayedMeanWhile = true;
    }
    else
    {
      PlayGriffinRockIntroVideo();
    }
  }

  /// <summary>
  /// Called to end the intro sequence.
  /// </summary>
  protected override void EndIntroSequence()
  {
    base.EndIntroSequence();

    if ( CurrentMainMenuContext.Cody.IsCodyIn )
    {
      CurrentMainMenuContext.Cody.PlayOut( null );
    }

    // Switches straight to character selection instead of going through an outro.
    CurrentMainMenuContext.SetCurrentState( eMainMenuStateId.CHARACTER_SELECTION_STATE );
  }
  #endregion

  #region Public Methods

  /// <summary>
  /// Scales the disaster scenes down.
  /// </summary>
  protected override void ScaleDownDisasterScenes()
  {
    for ( int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; ++i )
    {
      TurnOffDisasterScreen( CurrentMainMenuContext.DisasterLevels[ i ], false );
    }
  }

  #endregion

  #region Private Methods

  /// <summary>
  /// Plays the intro to the Griffin Rock video.
  /// </summary>
  private void PlayGriffinRockIntroVideo()
  {
    Dictionary<string, object> costumes = new Dictionary<string, object>();
    costumes.Add( "VIDEO_RESOURCE", "GRIFFIN_ROCK_INTRO" );
    FlowManager.Instance.TriggerAction( "PLAY_CATASTROPHE_INTROS", costumes );
  }

  /// <summary>
  /// Plays the disaster sequence.
  /// </summary>
  private IEnumerator PlayDisasterSequence()
  {
    // Order of the sequence: fade in, alert, 5 seconds of earthquake, music, alert out, scenes
    // shown, two voice-overs, scenes hidden, zoom to projector, which finally ends the intro.
    yield return StartCoroutine( HideBlackScreen( FADE_IN_TIME ) );
    CurrentMainMenuContext.TransitionAlertInterface( true, MainMenuContext.ALERT_INTERFACE_APPEARRING_TIME );
    yield return new WaitForSeconds( 0.55f );

    ScaleUpAppearAlertBarAndIcon();
    if ( !CurrentMainMenuContext.Cody.IsCodyIn )
    {
      CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.STRESSED, delegate
      {
        VOController.PlayVoiceOver( "INTRO_VIDEO_3" );
      } );
    }
    else
    {
      CurrentMainMenuContext.Cody.ChangeState( CodyController.eCodyState.STRESSED );
      VOController.PlayVoiceOver( "INTRO_VIDEO_3" );
    }
    float waitingEarthquakeTime = 5.0f;
    // The 10 passed to both shakes exceeds the 5 second wait; the shake is stopped explicitly
    // after the wait.
    m_GUICamera.ShakeCamera( 10.0f );
    m_MainCameraShakeComponent.ShakeCamera( 10.0f );
    AudioManager.Instance.PlayLoopingSFX( "EARTHQUAKE_LOOP", EarthquakeLoopStart, EarthquakeLoop, EarthquakeLoopEnd );

    yield return new WaitForSeconds( waitingEarthquakeTime );
    AudioManager.Instance.StopLoopingSFX( "EARTHQUAKE_LOOP", false );
    m_GUICamera.StopShakeCamera();
    m_MainCameraShakeComponent.StopShakeCamera();

    AudioManager.Instance.SetMusicAsLooping( true );
    AudioManager.Instance.PlayMusic();
    AudioManager.Instance.PlayMusic( GameConstants.MAIN_MENU_MUSIC );

    yield return new WaitForSeconds( 2.5f );
    StopAlertBarAndIcon();
    yield return new WaitForSeconds( 1.0f );
    CurrentMainMenuContext.TransitionAlertInterface( false, MainMenuContext.ALERT_INTERFACE_APPEARRING_TIME );
    yield return new WaitForSeconds( 0.15f );
    CurrentMainMenuContext.TransitionInterface( true );
    yield return new WaitForSeconds( 0.5f );
    CurrentMainMenuContext.SelectedDisasterScene.ActivateUIElements( true );
    CurrentMainMenuContext.RefreshStaticDisasterScenes();
    ScaleUpDisasterScenes();
    yield return new WaitForSeconds( 0.5f );
    VOController.PlayVoiceOver( "INTRO_VIDEO_4" );
    // Shorter waits when voice-over is disabled, since there is no speech to wait for.
    float waitingTime = AudioManager.Instance.IsVOEnabled ? 3.5f : 1.0f;

    yield return new WaitForSeconds( waitingTime );

    VOController.PlayVoiceOver( "INTRO_MAIN_MENU", delegate ( TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource resource )
    {
      if ( CurrentMainMenuContext.Cody.IsCodyIn )
      {
        CurrentMainMenuContext.Cody.PlayOut( null );
      }
    } );

    waitingTime = AudioManager.Instance.IsVOEnabled ? 4.5f : 2.0f;
    yield return new WaitForSeconds( waitingTime );
    CurrentMainMenuContext.TransitionInterface( false );
    ScaleDownDisasterScenes();
    yield return new WaitForSeconds( 0.25f );
    CurrentMainMenuContext.SelectedDisasterScene.ActivateUIElements( false );
    CurrentMainMenuContext.TransitionToDepthLevel( DepthLevelComponent.DepthLevel.LEVEL_2, ShowProjectorScreen );
    // m_SelectedDisasterScene is set in OnFocusGain just after this coroutine is started; it is in
    // place by this point because the coroutine first yields on the fade.
    m_SelectedDisasterScene.LoadCityStatus( false );
  }

  private void OnDisasterSequenceEnded()
  {
    EndIntroSequence();
  }

  /// <summary>
  /// Shows the black screen.
  /// </summary>
  /// <returns>The black screen.</returns>
  /// <param name="time">Time.</param>
  /// <param name="onBlackScreenShown">On black screen shown.</param>
  private IEnumerator ShowBlackScreen( float time, System.Action onBlackScreenShown )
  {
    float timer = 0.0f;
    m_BlackScreen.gameObject.SetActive( true );
    while ( timer < time )
    {
      // The loop can exit below full opacity, e.g. timer at 0.34 of 0.35; the screen is not set to
      // pure black afterwards.
      m_BlackScreen.material.SetColor( "_Color", Color.Lerp( TRANSPARENT_BLACK, Color.black, timer / time ) );
      timer += Time.deltaTime;

      yield return null;
    }
    m_TextGameObject.SetActive( true );

    VOController.PlayVoiceOver( "START_INTRO_VIDEO" );
    yield return new WaitForSeconds( 3.5f );
    if ( onBlackScreenShown != null )
    {
      // The callback runs while the text is still shown, and the text is hidden only after it
      // returns.
      onBlackScreenShown();
    }
    m_TextGameObject.SetActive( false );

    yield return null;
  }

  /// <summary>
  /// Hides the black screen.
  /// </summary>
  /// <returns>The black screen.</returns>
  /// <param name="time">Time.</param>
  private IEnumerator HideBlackScreen( float time )
  {
    float timer = 0.0f;

    while ( timer < time )
    {
      m_BlackScreen.material.SetColor( "_Color", Color.Lerp( Color.black, TRANSPARENT_BLACK, timer / time ) );
      timer += Time.deltaTime;

      yield return null;
    }
    // Forces the final transparent colour, since the loop exits before reaching t equal to 1.
    m_BlackScreen.material.SetColor( "_Color", TRANSPARENT_BLACK );
    m_BlackScreen.gameObject.SetActive( false );
  }

  /// <summary>
  /// Sets the room to dark.
  /// </summary>
  /// <returns>The room to dark.</returns>
  /// <param name="time">Time.</param>
  private IEnumerator SetRoomDark( float time )
  {
    float timer = 0.0f;
    int i = 0;
    int roomRenderersCount = m_RoomRenderers.Length;

    while ( timer < time )
    {
      i = 0;
      while ( i < roomRenderersCount )
      {
        // Each renderer's material is instanced on access, so rooms get their own material copies.
        m_RoomRenderers[ i ].material.SetColor( "_Color", Color.Lerp( Color.white, DARK_COLOR, timer / time ) );
        i++;
      }
      timer += Time.deltaTime;

      yield return null;
    }
  }

  /// <summary>
  /// Sets the room to lit.
  /// </summary>
  /// <returns>The room lit.</returns>
  /// <param name="time">Time.</param>
  private IEnumerator SetRoomLit( float time )
  {
    float timer = 0.0f;
    int i = 0;
    int roomRenderersCount = m_RoomRenderers.Length;

    while ( timer < time )
    {
      i = 0;
      while ( i < roomRenderersCount )
      {
        m_RoomRenderers[ i ].material.SetColor( "_Color", Color.Lerp( DARK_COLOR, Color.white, timer / time ) );
        i++;
      }
      timer += Time.deltaTime;

      yield return null;
    }
  }

  /// <summary>
  /// Shows the disaster scenes in blue state.
  /// </summary>
  private void ShowDisasterScenesInBlueState()
  {
    FakeCityStateToBlue( GameEnums.eCityState.BLUE, true, true );
    ScaleUpDisasterScenes();
  }

  /// <summary>
  /// Sets the disaster scene to static screen.
  /// </summary>
  private void SetDisasterSceneToStaticScreen()
  {
    FakeCityStateToBlue( GameEnums.eCityState.RED, false, false );
    CurrentMainMenuContext.RefreshStaticDisasterScenes();
  }

  /// <summary>
  /// Scales up the alert bar and icon.
  /// </summary>
  void ScaleUpAppearAlertBarAndIcon()
  {
    if ( m_AlertScaleSequence != null )
    {
      m_AlertScaleSequence.Kill( false );
    }

    m_AlertScaleSequence = DOTween.Sequence();
    m_AlertScaleSequence
      .Append( m_AlertBar.transform.DOScale( ALERT_BAR_FINAL_SCALE, ALERT_BAR_FADE_IN_TIME ).SetEase( Ease.Linear ) )
      .Join( m_AlertIcon.transform.DOScale( ALERT_ICON_FINAL_SCALE, ALERT_ICON_FADE_IN_TIME ).SetEase( Ease.InQuad ) )
      .OnComplete( UpdateAlertSigns )
      .OnKill( () =>
      {
        m_AlertScaleSequence = null;
      } );
  }

  /// <summary>
  /// Sets alert signs.
  /// </summary>
  void UpdateAlertSigns()
  {
    PunchUpAlertIcon();
    // Unlike NewDisasterState, this does not end the intro; PlayDisasterSequence drives timing
    // itself.
    m_AlertIdleCoroutine = this.StartStoppableCoroutine( UpdateAlertBarOffset(), true );
  }

  /// <summary>
  /// Punches the up alert icon.
  /// </summary>
  private void PunchUpAlertIcon()
  {
    if ( m_AlertIconTweener != null )
    {
      m_AlertIconTweener.Kill( false );
    }
    m_AlertIconTweener = m_AlertIcon.transform.DOScale( ALERT_ICON_PUNCH_UP_SCALE, 0.75f ).
      SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo ).OnKill( () =>
      {
        m_AlertIconTweener = null;
      } );
  }

  /// <summary>
  /// Scrolls the alert bar texture.
  /// </summary>
  private IEnumerator UpdateAlertBarOffset()
  {
    while ( true )
    {
      Vector2 textureOffset = m_AlertBar.GetComponent<Renderer>().material.mainTextureOffset;
      textureOffset.x += Time.deltaTime;
      m_AlertBar.GetComponent<Renderer>().material.mainTextureOffset = textureOffset;

      yield return null;
    }
  }

  /// <summary>
  /// Stops the alert bar and icon from moving.
  /// </summary>
  private void StopAlertBarAndIcon()
  {
    AudioManager.Instance.PlaySFX( "TRR_PayOff_HazardPicDown", false, 0.0f, 1.0f );
    // Assumes the scale-up has completed; the sequence waits well over the 0.5 second scale-up
    // before calling this.
    m_AlertIdleCoroutine.Stop();
    if ( m_AlertIconTweener != null )
    {
      m_AlertIconTweener.Kill( false );
    }
    ScaleDownAppearAlertBarAndIcon();

  }

  /// <summary>
  /// Scales down the alert bar and icon.
  /// </summary>
  void ScaleDownAppearAlertBarAndIcon()
  {
    if ( m_AlertScaleSequence != null )
    {
      m_AlertScaleSequence.Kill( false );
    }

    m_AlertScaleSequence = DOTween.Sequence();
    m_AlertScaleSequence
      .Append( m_AlertBar.transform.DOScale( ALERT_BAR_INITIAL_SCALE, ALERT_BAR_FADE_IN_TIME ).SetEase( Ease.InQuad ) )
      .Join( m_AlertIcon.transform.DOScale( ALERT_ICON_INITIAL_SCALE, ALERT_ICON_FADE_IN_TIME ).SetEase( Ease.InQuad ) )
      .OnKill( () =>
      {
        m_AlertScaleSequence = null;
      } );
  }

  /// <summary>
  /// Shows the projector screen.
  /// </summary>
  private void ShowProjectorScreen()
  {
    // Only after the projector screen shows does the intro end and character selection open.
    CurrentMainMenuContext.TransitionProjectorDisasterScreen( true, 0.5f, OnDisasterSequenceEnded );
  }

  /// <summary>
  /// Flashs the dots.
  /// </summary>
  /// <returns>The dots.</returns>
  private IEnumerator FlashDots()
  {
    WaitForSeconds waitForPulseDelay = new WaitForSeconds( 0.2f );

    int i = 0;
    int mapLocationsCount = m_MapLocationPulses.Count;
    while ( i < mapLocationsCount )
    {
      m_MapLocationPulses[ i ].ActivateMapLocation( true );
      yield return waitForPulseDelay;
      i++;
    }
    // Holds the last dot for one more 0.2 second step, then turns all off together.
    yield return waitForPulseDelay;

    i = 0;
    while ( i < mapLocationsCount )
    {
      m_MapLocationPulses[ i ].DeactivateMapLocation();
      i++;
    }

    yield return null;
  }

  private void SetupSelectedDisasterProjection()
  {
    // Always unlocks Griffin Rock, unlike NewDisasterState which asks DisasterManager which city
    // is newly unlocked.
    GameEnums.eLevel m_NewCity = GameEnums.eLevel.GRIFFIN_ROCK;
    DisasterManager.Instance.UnlockCity( m_NewCity ); // Unlocks this disaster for other menu states to appear.
    DisasterManager.Instance.InitCityStatuses(); // Random set of rooms.
    CurrentMainMenuContext.SetupSelectedDisasterScene( m_NewCity ); // Equips new disaster.
    CurrentMainMenuContext.SetupBotSpaces();//sets up glows.
    CurrentMainMenuContext.SetupProjectionDisasterScreen(); // Projects the new disaster in bootup animation.
    CurrentMainMenuContext.TransitionProjectorDisasterScreen( false, 0.1f, null ); // Tracks current disaster in main menu to the boot up animation. 
  }

  #endregion
}
