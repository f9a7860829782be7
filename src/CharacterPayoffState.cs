/*
 * Runs the character payoff menu state as a timed chain of tweens and delayed callbacks. OnBegin
 * plays a non-looping stinger and fades a flash renderer in. At full opacity, the camera's
 * orthographic size is switched and the hero pose object is activated, after which the flash fades
 * out and is hidden. The pose plays 0.3 seconds after activation, and half a second after it
 * reports completion the characters are sent off screen and the state marks itself done, with
 * m_NextStateID set in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterPayoffState : MainMenuState {
    [Tooltip("Bots awesome pose")]
    [SerializeField]
    private CharacterPayoffHeroPoseController m_HeroPoseSequence;

    [SerializeField]
    protected Renderer m_ScreenFlash;

    protected const float ZOOM_OUT_DURATION = 1;

    protected Color m_InitialFlashColor;

    protected override void Awake() {
        base.Awake();

        m_NextStateID = eMainMenuStateId.DISASTER_PAYOFF_STATE;

        m_HeroPoseSequence.gameObject.SetActive(false);
        m_ScreenFlash.gameObject.SetActive(false);
    }

    public override void OnBegin() {
        base.OnBegin();

        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.PlayMusic(GameConstants.BACK_TO_BASE_STINGER);

        SetupCamera();

    }

    protected void SetupCamera() {
        // Size used while the flash fades in; it is replaced only once the flash is opaque.
        CameraManager.Instance.MainCamera.orthographicSize = 65.829f;

        m_ScreenFlash.gameObject.SetActive(true);
        m_InitialFlashColor = m_ScreenFlash.material.color;
        // Keeps the material's RGB but starts from zero alpha so the flash can fade in.
        m_ScreenFlash.material.color = new Color(m_InitialFlashColor.r, m_InitialFlashColor.g, m_InitialFlashColor.b, 0);

        // After a 0.5 second delay, fades to full over ZOOM_OUT_DURATION with InQuart, so most of
        // the change comes near the end.
        m_ScreenFlash.material.DOFade(1, ZOOM_OUT_DURATION).SetEase(Ease.InQuart).OnComplete(OnScreenFlashFadeToOne).SetDelay(0.5f);
    }

    protected void OnScreenFlashFadeToOne() {
        // The size change happens while the flash is at full opacity.
        CameraManager.Instance.MainCamera.orthographicSize = 384f;

        ActivateCharacterPoseSequence();


        // Fades out over 1.5 seconds after a 0.1 second delay, then OnScreenFlashCompleted hides
        // the renderer.
        m_ScreenFlash.material.DOFade(0, 1.5f).SetEase(Ease.InQuad).OnComplete(OnScreenFlashCompleted).SetDelay(0.1f);
    }
    protected void OnScreenFlashCompleted() {
        m_ScreenFlash.gameObject.SetActive(false);

    }
    private void ActivateCharacterPoseSequence() {
        m_HeroPoseSequence.gameObject.SetActive(true);
        
        CoroutineUtils.CoroutineRunner.DelayedInvokation(PlayCharacterPose, 0.3f);
    }

    private void PlayCharacterPose() {
        m_HeroPoseSequence.Play(OnCharacterPoseComplete);
    }

    private void OnCharacterPoseComplete()
    {
        CoroutineUtils.CoroutineRunner.DelayedInvokation(MoveCharactersOutside, 0.5f);
    }

    protected void MoveCharactersOutside()
    {
        m_HeroPoseSequence.m_OnCharacterOutsideScreen += OnCharacterOutsideScreen;
        m_HeroPoseSequence.MoveOutsideScreen();
        // The state is marked done as soon as the exit starts, not when the characters are outside
        // the screen.
        m_IsDone = true;
    }

    protected void OnCharacterOutsideScreen() {
        // Only unsubscribes, so this handler runs once per MoveCharactersOutside.
        m_HeroPoseSequence.m_OnCharacterOutsideScreen -= OnCharacterOutsideScreen;
    }
}
