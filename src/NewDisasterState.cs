/*
 * Plays a disaster alert on the main menu and then hands off to character selection.
 * PlayIntroSequence flashes the world map, then grows the alert bar and icon. After that the icon
 * pulses and the bar texture scrolls, and EndIntroSequence starts a 3 s idle timer. When the timer
 * expires, the alert shrinks and the camera zooms to depth level 3. The projector screen then
 * shows, and the same timer restarts with StartOutroSequence as its callback. The OnKill callbacks
 * reset m_AlertScaleSequence and m_AlertIconTweener to null, so a non-null field means a live
 * tween.
 */
using UnityEngine;
using DG.Tweening;
using TelraTia.Extensions;
using System.Collections;
using System.Collections.Generic;
using GameEnums;

/// <summary>
/// New disaster state.
/// </summary>
public class NewDisasterState : MainMenuState
{
  // Animation - Intro sequence.
  private const float ALERT_BAR_FADE_IN_TIME = 0.35f;
  /// <summary>
  /// Zero height, so the bar starts collapsed and grows vertically to 250 when scaled to the final
  /// scale.
  /// </summary>
  private static readonly Vector3 ALERT_BAR_INITIAL_SCALE = new Vector3(1380.0f, 0.0f, 1.0f);
  private static readonly Vector3 ALERT_BAR_FINAL_SCALE = new Vector3(1383.0f, 250.0f, 1.0f);
  private const float ALERT_ICON_FADE_IN_TIME = 0.5f;
  private static readonly Vector3 ALERT_ICON_INITIAL_SCALE = new Vector3(0.0f, 0.0f, 0.0f);
  private static readonly Vector3 ALERT_ICON_FINAL_SCALE = new Vector3(525.0f, 525.0f, 1.0f);
  /// <summary>
  /// The looping pulse yoyos the icon between 525 and this scale.
  /// </summary>
  private static readonly Vector3 ALERT_ICON_PUNCH_UP_SCALE = new Vector3(650.0f, 650.0f, 1.0f);
  /// <summary>
  /// Seconds; the same duration is used for both idle phases, before the zoom and before the outro.
  /// </summary>
  private const float ALERT_IDLE_TIME = 3.0f;
  // Projector Screen.
  [SerializeField]
  protected GameObject m_WorldMap = null;
  [SerializeField]
  protected GameObject m_AlertBackground = null;
  [SerializeField]
  protected GameObject m_AlertBar = null;
  [SerializeField]
  protected GameObject m_AlertIcon = null;
  [SerializeField]
  protected List<MapLocationPulse> m_MapLocationPulses = null;
  protected Tweener m_AlertIconTweener = null;
  private Sequence m_AlertScaleSequence = null;
  // Timer.
  private Timer m_AlertIdleTimer = null;
  private StoppableCoroutine m_AlertIdleCoroutine = null;
  // Disaster Scene.
  DisasterScene m_SelectedDisasterScene = null;
  GameEnums.eLevel m_NewCity;

  #region Init.
  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    m_NextStateID = eMainMenuStateId.CHARACTER_SELECTION_STATE;
  }
  #endregion

  #region State Methods.
  /// <summary>
  /// Called when state has began.
  /// </summary>
  public override void OnBegin()
  {
    base.OnBegin();
    StartIntroSequence();
  }

  /// <summary>
  /// Called to start the intro sequence.
  /// </summary>
  protected override void StartIntroSequence()
  {
    base.StartIntroSequence();
    PlayIntroSequence();
  }

  /// <summary>
  /// Called to end the intro sequence.
  /// </summary>
  protected override void EndIntroSequence()
  {
    base.EndIntroSequence();
    // The timer calls OnAlertIdleTimerDone once it has run for ALERT_IDLE_TIME, and it only
    // advances when UpdateStateLogic ticks it.
    m_AlertIdleTimer = new Timer( ALERT_IDLE_TIME );
    m_AlertIdleTimer.IsHandlingPauseManager = true;
    m_AlertIdleTimer.m_OnDone = OnAlertIdleTimerDone;
    m_AlertIdleTimer.Start();

    // This must run before SelectedDisasterScene is read, because it sets up the selected scene.
    SetupSelectedDisasterProjection();
    m_SelectedDisasterScene = CurrentMainMenuContext.SelectedDisasterScene;
    m_SelectedDisasterScene.SetCameraStatus( true );

    for ( int i = 0; i < m_MapLocationPulses.Count; i++ )
    {
      m_MapLocationPulses[ i ].ActivateMapLocation( false );
    }
  }

  /// <summary>
  /// Update the state logic.
  /// </summary>
  protected override void UpdateStateLogic()
  {
    base.UpdateStateLogic();
    m_AlertIdleTimer.Update();
  }

  /// <summary>
  /// Start the outro sequence.
  /// </summary>
  protected override void StartOutroSequence()
  {
    base.StartOutroSequence();
    // EndOutroSequence runs only after the camera reaches depth level 2.
    CurrentMainMenuContext.TransitionToDepthLevel( DepthLevelComponent.DepthLevel.LEVEL_2, EndOutroSequence );
    CurrentMainMenuContext.ActiveLightSpotConfiguration.EnableAllSpotButtons();
    m_SelectedDisasterScene.LoadCityStatus( false );
    MainMenuContext.Instance.Cody.PlayOut( OnCodyOut );
  }

  /// <summary>
  /// After cody says he's going to hand over to player.
  /// </summary>
  protected void OnCodyOut()
  {
    MainMenuContext.Instance.Cody.StopTalk();
  }
  #endregion

  #region Intro Sequence.
  /// <summary>
  /// Resets the assets.
  /// </summary>
  void ResetAssets()
  {
    Color currColor = m_AlertBackground.GetComponent<Renderer>().material.color;
    currColor.a = 0;
    m_AlertBackground.GetComponent<Renderer>().material.color = currColor;
    m_AlertBar.transform.localScale = ALERT_BAR_INITIAL_SCALE;
    m_AlertIcon.transform.localScale = ALERT_ICON_INITIAL_SCALE;
  }

  void OnAlertIdleTimerDone()
  {
    AudioManager.Instance.PlaySFX( "TRR_PayOff_HazardPicDown", false, 0.0f, 1.0f );
    // Stops the texture scroll and the endless icon pulse before the shrink tween takes over the
    // icon scale. The shrink's completion then starts ZoomIn.
    m_AlertIdleCoroutine.Stop();
    if ( m_AlertIconTweener != null )
    {
      m_AlertIconTweener.Kill( false );
    }
    ScaleDownAppearAlertBarAndIcon();
    VOController.PlayVoiceOver( VoiceOverDataUtils.GetCityAlertVO( CurrentMainMenuContext.SelectedDisasterScene.CityType ), delegate ( TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voiceoverResource ) 
    {
      // Runs when the city voice-over finishes; Cody is sent out only if he is still in.
      if(CurrentMainMenuContext.Cody.IsCodyIn)
      {
        CurrentMainMenuContext.Cody.PlayOut( null );
      }
    } );
  }

  /// <summary>
  /// Scales up the alert bar and icon.
  /// </summary>
  void ScaleUpAppearAlertBarAndIcon()
  {
    // Killing the old sequence fires its OnKill, which nulls the field, so the new sequence must
    // be assigned afterwards.
    if ( m_AlertScaleSequence != null )
    {
      m_AlertScaleSequence.Kill( false );
    }

    m_AlertScaleSequence = DOTween.Sequence();
    // Join runs both scales in parallel, so the sequence lasts 0.5 s, the longer of the two
    // durations, before UpdateAlertSigns fires.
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
  /// Scales down the alert bar and icon.
  /// </summary>
  void ScaleDownAppearAlertBarAndIcon()
  {
    if ( m_AlertScaleSequence != null )
    {
      m_AlertScaleSequence.Kill( false );
    }

    m_AlertScaleSequence = DOTween.Sequence();
    // Reverses the scale-up back to the collapsed scales; completion chains into ZoomIn.
    m_AlertScaleSequence
      .Append( m_AlertBar.transform.DOScale( ALERT_BAR_INITIAL_SCALE, ALERT_BAR_FADE_IN_TIME ).SetEase( Ease.InQuad ) )
      .Join( m_AlertIcon.transform.DOScale( ALERT_ICON_INITIAL_SCALE, ALERT_ICON_FADE_IN_TIME ).SetEase( Ease.InQuad ) ).OnComplete( ZoomIn )
      .OnKill( () =>
      {
        m_AlertScaleSequence = null;
      } );
  }

  private void SetupSelectedDisasterProjection()
  {
    // This local hides the field of the same name, so the field is not set here. The value comes
    // from the unlock check and drives every later setup call.
    eLevel m_NewCity = DisasterManager.Instance.CheckUnlockedStatus(); // Check if theres an unlocked disaster.
    DisasterManager.Instance.UnlockCity( m_NewCity ); // Unlocks this disaster for other menu states to appear.
    DisasterManager.Instance.InitCityStatuses(); // Random set of rooms.
    CurrentMainMenuContext.SetupSelectedDisasterScene(m_NewCity); // Equips new disaster.
    CurrentMainMenuContext.SetupBotSpaces(); // Sets up glows.
    CurrentMainMenuContext.SetupProjectionDisasterScreen(); // Projects the new disaster in bootup animation.
    CurrentMainMenuContext.TransitionProjectorDisasterScreen(false,0.1f, null); // Tracks current disaster in main menu to the boot up animation. 
  }

  private void ZoomIn()
  {
    // Chain: hide the projector, hide the alert interface over 0.5 s, zoom to level 3, show the
    // projector, then restart the idle timer.
    CurrentMainMenuContext.TransitionProjectorDisasterScreen(false, 0.1f, null);
    CurrentMainMenuContext.TransitionAlertInterface( false, 0.5f, () =>
    {
      CurrentMainMenuContext.TransitionToDepthLevel( DepthLevelComponent.DepthLevel.LEVEL_3, ShowProjectorScreen ); //Zooms camera into the disaster.
    } );
  }

    /// <summary>
    /// Shows the projector screen.
    /// </summary>
  private void ShowProjectorScreen()
    {
        CurrentMainMenuContext.TransitionProjectorDisasterScreen( true, 0.5f, ResetartIdleTimer );
    }

  public void ResetartIdleTimer()
  {
    // Swapping the callback makes the timer's second expiry start the outro instead of repeating
    // the alert teardown.
    m_AlertIdleTimer.m_OnDone = StartOutroSequence;
    m_AlertIdleTimer.Start();
  }

    /// <summary>
    /// Flashs the world map.
    /// </summary>
    /// <returns>The world map.</returns>
  private IEnumerator FlashWorldMap()
  {
    // Toggles the map at random 0.05–0.15 s intervals. The last wait is clipped to the remaining
    // time, so the flashing lasts exactly 1 s. Example: with 0.08 left and a draw of 0.12, it
    // waits 0.08 and stops. Whether the map ends up shown depends on how many toggles happened.
    float timeLeft = 1.0f;
    bool isFinished = false;
    while ( !isFinished )
    {
      m_WorldMap.SetActive( !m_WorldMap.activeSelf );
      float waitTime = Random.Range( 0.05f, 0.15f );
      if ( timeLeft < waitTime )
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
    ScaleUpAppearAlertBarAndIcon();
  }

  /// <summary>
  /// Sets alert signs.
  /// </summary>
  void UpdateAlertSigns()
  {
    PunchUpAlertIcon();
    // The handle is kept so OnAlertIdleTimerDone can stop the endless scroll. EndIntroSequence
    // then starts the idle timer.
    m_AlertIdleCoroutine = this.StartStoppableCoroutine( UpdateAlertBarOffset(), true );
    EndIntroSequence();
  }

  /// <summary>
  /// Scrolls the alert bar texture.
  /// </summary>
  private IEnumerator UpdateAlertBarOffset()
  {
    while ( true )
    {
      Vector2 textureOffset = m_AlertBar.GetComponent<Renderer>().material.mainTextureOffset;
      // Scrolls one texture unit per second of frame time; the offset grows without bound.
      textureOffset.x += Time.deltaTime;
      m_AlertBar.GetComponent<Renderer>().material.mainTextureOffset = textureOffset;

      yield return null;
    }
  }

  private void PunchUpAlertIcon()
  {
    if ( m_AlertIconTweener != null )
    {
      m_AlertIconTweener.Kill( false );
    }
    // A loop count of -1 makes the pulse repeat until it is killed in OnAlertIdleTimerDone.
    m_AlertIconTweener = m_AlertIcon.transform.DOScale( ALERT_ICON_PUNCH_UP_SCALE, 0.75f ).
      SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo ).OnKill( () =>
      {
        m_AlertIconTweener = null;
      } );
  }
  #endregion

  #region Cutscene Changes
  void PlayIntroSequence()
  {
    // The depth transition and the map flash run concurrently; the alert interface appears only
    // after level 1 is reached.
    CurrentMainMenuContext.TransitionToDepthLevel( DepthLevelComponent.DepthLevel.LEVEL_1, () => CurrentMainMenuContext.TransitionAlertInterface( true, 0.5f, null ) );
    StartCoroutine( FlashWorldMap() );

    if ( CurrentMainMenuContext.PayoffDelayedAction != null )
    {
      CurrentMainMenuContext.PayoffDelayedAction.Invoke();
    }

    // Cody plays in stressed if absent, otherwise he switches to the stressed state in place.
    if( !CurrentMainMenuContext.Cody.IsCodyIn )
    {
      CurrentMainMenuContext.Cody.PlayIn( CodyController.eCodyState.STRESSED, null );
    }
    else
    {
      CurrentMainMenuContext.Cody.ChangeState( CodyController.eCodyState.STRESSED, null );
    }
  }
  #endregion
}
