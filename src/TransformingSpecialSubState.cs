/*
 * Plays the transformation into special mode without changing lanes. On begin it enables the
 * transforming collider, slows time to a quarter, ducks voice-over, swaps the music for the
 * transform clip, zooms in and plays a voice-over. On end it undoes these, restores time scale 1
 * and grants brief invincibility. The slowdown timer, ticked from Update, raises the speed
 * multiplier and shows the dino-bot UI when it fires. Subclasses disable steps by overriding the
 * virtual hooks.
 */
using UnityEngine;
using DG.Tweening;


public class TransformingSpecialSubState : TransformingSubState
{
    #region Attributes
    protected const float SLOW_DOWN_TIME = 0.8f;
    protected Vector3 m_InitialCameraPosition;

    [Header("PowerUp SFX")]
    [SerializeField]
    private AudioClip m_PowerUpAudioClip;

    #endregion

    #region Timers
    protected Timer m_TransformSlowDownTimer = new Timer(SLOW_DOWN_TIME);
    #endregion

    #region Strategy EditorShowOnly
    /// <summary>
    /// Captured in SlowDownTime; the VO volume is restored in OnEnd, and the music volume is used
    /// for the power-up clip in PlayMusic.
    /// </summary>
    protected float m_InitialMusicVolume = 1f;
    protected float m_InitialVOVolume = 1f;
    #endregion

    #region Properties
    protected virtual bool ShowVFX
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Unity API
    /// <summary>
    /// The slowdown timer is ticked from Unity's Update rather than from the state's own update.
    /// </summary>
    protected void Update()
    {
        if (m_TransformSlowDownTimer != null)
        {
            m_TransformSlowDownTimer.Update();
        }
    }

    public override void OnBegin()
    {
        base.OnBegin();

        ActivateSpecialCollider();
        Telemetry.Dino_Transformation(Character.CharacterId.ToString());

        SlowDownTime();
        ZoomIn();
        Character.QueuedSwipe = GameEnums.eSwipe.NONE;
        PlayVOs();

    }

    public override void OnEnd()
    {
        DeactivateSpecialCollider();
        Character.QueuedSwipe = GameEnums.eSwipe.NONE;
        AudioManager.Instance.VOSFXVolume = m_InitialVOVolume;
        base.OnEnd();
        AudioManager.Instance.StopUIMusic();

        PlayMusic();
        Time.timeScale = 1.0f;

        ZoomOut();

        Character.MakeInvincible(1.0f);
        Character.MakeVulnerable(0.7f);
    }

    #endregion

    #region InputState
    public override void OnActionPress()
    {
        SetSubState((eCharacterSubStateId)m_OnActionPress);
    }

    public override void OnSpecialPress()
    {
        SetSubState((eCharacterSubStateId)m_OnSpecialPress);
    }
    #endregion

    #region ChangingLaneSubState
    /// <summary>
    /// Keeps the current lane as the next lane, scales over the loop and end time, and runs the
    /// power-up VFX across start, loop and end; base.InitChangeLane is not called.
    /// </summary>
    protected override void InitChangeLane()
    {
        m_NextLane = GamePlayContext.Instance.CurrentLane;

        ScaleToLane(m_LoopAnimationTime + m_EndAnimationTime, (eCharacterStateId)m_OnChangeState);
        Character.PowerUpVFX.StartVFX(m_StartAnimationTime + m_LoopAnimationTime + m_EndAnimationTime, ShowVFX);
    }

    protected override void SetToNextLane()
    {
        //We are not changing lane, nothing to see here
    }
    #endregion

    #region ITransformingSpecialSubState
    protected virtual void ActivateSpecialCollider()
    {
        Character.TransformingToSpecialModeCollider.enabled = true;
    }

    protected virtual void DeactivateSpecialCollider()
    {
        Character.TransformingToSpecialModeCollider.enabled = false;
    }

    /// <summary>
    /// Stores the camera position for ZoomOut. It then zooms over 0.7 s, shifted 50 units left, to
    /// 765 on screens with a ratio of at most 1.5 once the saved FTUX_Completed flag is true, or to
    /// 595 otherwise; a ratio of 1.78, for example, takes the 595 branch.
    /// </summary>
    protected virtual void ZoomIn()
    {
        m_InitialCameraPosition = MiniGameCameraHandler.Instance.transform.position;
        if (HardwareManager.Instance.ScreenRatio <= 1.5f && SaveManager.Instance.Load("FTUX_Completed", false))
        {
            MiniGameCameraHandler.Instance.Zoom(765, m_InitialCameraPosition + new Vector3(-50f, 0f, 0f), 0.7f, true, 0.9f);
        }
        else
        {
            MiniGameCameraHandler.Instance.Zoom(595, m_InitialCameraPosition + new Vector3(-50f, 0f, 0f), 0.7f, true, 0.9f);
        }
    }

    /// <summary>
    /// Uses ZoomIn's screen test and returns to the stored position at 900 or 700.
    /// </summary>
    protected virtual void ZoomOut()
    {
        if (HardwareManager.Instance.ScreenRatio <= 1.5f && SaveManager.Instance.Load("FTUX_Completed", false))
        {
            MiniGameCameraHandler.Instance.Zoom(900, m_InitialCameraPosition, 0.7f);
        }
        else
        {
            MiniGameCameraHandler.Instance.Zoom(700, m_InitialCameraPosition, 0.7f);
        }
    }

    /// <summary>
    /// Volumes are read before VO is lowered to 0.15, so OnEnd restores the original value rather
    /// than the ducked one. This class sets time scale back to 1 only in OnEnd.
    /// </summary>
    protected virtual void SlowDownTime()
    {
        m_TransformSlowDownTimer.m_OnDone = SlowDownTimerDone;
        Character.IsTransformSlowDownActive = true;
        Time.timeScale = .25f;

        m_InitialMusicVolume = AudioManager.Instance.MusicVolume;
        m_InitialVOVolume = AudioManager.Instance.VOSFXVolume;

        AudioManager.Instance.VOSFXVolume = 0.15f;
        AudioManager.Instance.StopMusic();
        m_TransformSlowDownTimer.Start();
        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.PlayUIMusic(m_StartAudioClip);

        if (Character.CharacterId != GameEnums.eCharacters.QUICKSHADOW)// the quickshadow roar is already being called  in the animation.
        {
            AudioManager.Instance.PlayDelayedSfx("TRR_IG_SpecialRoar", 0.4f);
        }
    }

    /// <summary>
    /// Skipped for FTUX game types. Otherwise looping game music resumes and, when assigned, the
    /// power-up clip plays at the music volume captured in SlowDownTime.
    /// </summary>
    protected virtual void PlayMusic()
    {
        if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            AudioManager.Instance.SetMusicAsLooping(true);
            AudioManager.Instance.PlayMusic();

            if (m_PowerUpAudioClip != null)
                AudioManager.Instance.PlayMusic(m_PowerUpAudioClip, true, m_InitialMusicVolume, false, 0);
        }
    }

    protected virtual void PlayVOs()
    {
        VOController.PlayVoiceOver(VoiceOverDataUtils.GetBotPowerUpVO(GamePlayContext.Instance.CurrentCharacter.CharacterId));
    }

    /// <summary>
    /// Left empty, so obstacle hits have no effect during the transformation.
    /// </summary>
    public override void OnObstacleHitted()
    {
    }
    #endregion

    #region Utils
    /// <summary>
    /// Eases the speed multiplier to the special-mode speed over 5 with InOutQuad.
    /// </summary>
    private void SlowDownTimerDone()
    {
        Character.IsTransformSlowDownActive = false;
        SpeedController.Instance.SetSpeedMultiplier(Character.GetSpeed(eCharacterStateId.SPECIAL_MODE), 5f, Ease.InOutQuad, false);
        GameUI.Instance.ShowDinoBotUI();
    }
    #endregion
}
