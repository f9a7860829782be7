/*
 * Runs a button-pressing minigame on a machine. Initialize reads the difficulty table, prepares
 * the buttons, door, darkening quad and glow, then StartGameFlow opens the door, which shows the
 * first pattern. Each round, ButtonPattern opens a random set of buttons. Pressing all of them
 * calls OnSequenceSuccess, which advances the round counter and plays voice lines and shakes, then
 * shows the next pattern after a short delay. The door's failure callback, OnSequenceFailed, sends
 * the game back to round one. After the last round, EndMiniGame closes the door, plays the
 * explosion and moves the machine away, and CleanUp fades the darkening quad out before calling
 * the success callback. A hint timer replays a hint voice line whenever the player waits too long.
 */
using System;
using System.Collections.Generic;
using TelraTia.Voiceovers;
using CoroutineUtils;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class SimonGameController : MonoBehaviour
{
    #region Support Structs And Classes

    /// <summary>
    /// Per-difficulty values: the upper bound on buttons opened per round, the number of rounds,
    /// and the duration given to the door timer.
    /// </summary>
    protected class DifficultySetting
    {
        public DifficultySetting(int maximumButtonsPerRound, int numberOfRounds, float timerDuration)
        {
            m_MaximumButtonsPerRound = maximumButtonsPerRound;
            m_NumberOfRounds = numberOfRounds;
            m_TimerDuration = timerDuration;
        }

        public int m_MaximumButtonsPerRound;

        public int m_NumberOfRounds;
        public float m_TimerDuration;
    }

    /// <summary>
    /// Holds the state of one round's pattern; the controller creates a single instance and reuses
    /// it for every round.
    /// </summary>
    protected class ButtonPattern
    {
        public ButtonPattern(Action onSequenceSuccess, Action onFirstButtonPressed, Action onButtonPressed)
        {
            m_OnFirstButtonPressed = onFirstButtonPressed;
            m_OnButtonPressed = onButtonPressed;
            m_OnSequenceSuccess = onSequenceSuccess;
        }

        ~ButtonPattern()
        {
            m_OnSequenceSuccess = null;
            m_OnFirstButtonPressed = null;
            m_OnButtonPressed = null;
        }

        public void ShowPattern(List<SimonButton> buttons, int maxActiveButtons)
        {
            // m_AllButtons is a private copy, so removing picked buttons leaves the caller's list
            // untouched.
            if (m_AllButtons != null)
            {
                m_AllButtons.Clear();
            }

            m_AllButtons = new List<SimonButton>();
            m_AllButtons.AddRange(buttons);

            // Unity's integer Random.Range excludes its upper bound, so the count runs from 1 to
            // maxActiveButtons; with a maximum of 4, a round opens 1 to 4 buttons.
            int count = UnityEngine.Random.Range(1, maxActiveButtons + 1);
            m_Count = count;
            m_CurrentCount = 0;
            for (int i = 0; i < count; ++i)
            {
                int index = UnityEngine.Random.Range(0, m_AllButtons.Count);
                var selectedButton = m_AllButtons[index];
                m_ActiveButtons.Add(selectedButton);
                // Removing each pick from the copy keeps the buttons chosen in one round distinct.
                m_AllButtons.Remove(selectedButton);
                // The handler is assigned rather than added, so an opened button reports only to
                // this pattern.
                selectedButton.m_OnSimonButtonFired = OnButtonFired;
                selectedButton.PlayShutterOpenAnimation();
            }
        }

        public void CancelSequence()
        {
            // Closes the shutter and disables the collider of every button collected in
            // m_ActiveButtons.
            for (int i = 0; i < m_ActiveButtons.Count; ++i)
            {
                var selectedButton = m_ActiveButtons[i];
                selectedButton.Collider.enabled = false;
                selectedButton.PlayShutterCloseAnimation();
            }
        }

        /// <summary>
        /// Buttons can be pressed in any order. With m_Count 3, the first press fires the
        /// first-button and per-press callbacks, the second fires only the per-press callback, and
        /// the third also fires the success callback.
        /// </summary>
        protected void OnButtonFired(SimonButton button)
        {
            // Clearing the handler and the collider makes each button count at most once per
            // pattern.
            button.m_OnSimonButtonFired = null;
            button.Collider.enabled = false;
            button.PlayShutterCloseAnimation();

            if (m_CurrentCount == 0)
            {
                m_OnFirstButtonPressed.SafeInvoke();
            }

            m_OnButtonPressed.SafeInvoke();

            ++m_CurrentCount;
            if (m_CurrentCount >= m_Count)
            {
                m_OnSequenceSuccess.SafeInvoke();
            }
        }

        protected List<SimonButton> m_AllButtons;
        protected Action m_OnSequenceSuccess;
        protected Action m_OnFirstButtonPressed;
        protected Action m_OnButtonPressed;
        protected int m_CurrentCount;
        protected int m_Count;
        protected List<SimonButton> m_ActiveButtons = new List<SimonButton>();
    }

    #endregion

    /// <summary>
    /// Shake strengths: a vertical shake after a round won, a horizontal one after a failure and
    /// during the final loop.
    /// </summary>
    protected readonly Vector3 WIN_SHAKE_AMOUNT = new Vector3(0.0f, 20.0f, 0.0f);
    protected readonly Vector3 FAIL_SHAKE_AMOUNT = new Vector3(20.0f, 0.0f, 0.0f);
    /// <summary>
    /// Hint delays in seconds: FIRST_TIMER_HINT is the short wait after the intro, and TIMER_HINT
    /// is the wait between later hints.
    /// </summary>
    protected const float FIRST_TIMER_HINT = 2.0f;
    protected const float TIMER_HINT = 8.0f;

    private const float DELAY_BETWEEN_ROUNDS = .3f;
    private readonly Vector3 SEQUENCE_SUCCEED_SHAKE_AMOUNT = new Vector3(55.0f, 0.0f, 0.0f);
    private const float SEQUENCE_SUCCEED_SHAKE_DURATION = 2.0f;

    /// <summary>
    /// When the current mission index equals this value, the machine is the REAL type; any other
    /// index makes it a DECOY.
    /// </summary>
    private const int MISSION_INDEX_AT_REAL_DISASTER_MACHINE = 7;

    /// <summary>
    /// Completion ratios at which the two warning voice lines become due; see OnSequenceSuccess for
    /// how the ratio is computed.
    /// </summary>
    private const float FIRST_MOROCCO_WARNING_COMPLETION_RATIO = .33f;
    private const float SECOND_MOROCCO_WARNING_COMPLETION_RATIO = .66f;

    #region Anchors

    [Header("Anchors")]
    [SerializeField] protected Transform m_PositionningAnchor;
    [SerializeField] protected Transform m_InAnchor;
    [SerializeField] protected Transform m_GameAnchor;
    [SerializeField] protected Transform m_OutAnchor;

    #endregion

    #region VFX

    [Header("VFX")]
    [SerializeField] protected Transform m_MachineAnchor;
    [SerializeField] protected Renderer m_DarkeningQuad;
    [SerializeField] protected Color m_DarkenedColor;
    [SerializeField] protected ParticleSystem m_FinalExplosion;
    [SerializeField] protected Renderer m_ElectricGlow;

    [SerializeField] protected List<ParticleSystem> m_Sparks;
    [SerializeField] private ParticleSystem m_SequenceCompleteParticles;
    [SerializeField] private Renderer m_LightOrbRenderer;

    #endregion

    #region GamePlay

    [Header("GamePlay")]
    [SerializeField] protected List<SimonButton> m_Buttons = new List<SimonButton>();
    [SerializeField] protected SimonDoor m_SimonDoor;

    #endregion

    #region Morocco Panel

    [Header("Morocco Panel")]
    [SerializeField] protected Renderer m_DarkeningQuad2;
    [SerializeField] protected AlriLix m_PanelMorocco;
    /// <summary>
    /// The panel's position as placed in the scene, captured before InitPanels moves it aside.
    /// </summary>
    protected Vector3 m_PanelMoroccoShownPosition;

    #endregion

    #region MemberVariables

    private int m_NumberOfRounds = 0;
    private int m_MaxButtonsPerRound = 0;
    private float m_RoundDuration = 0;
    private ButtonPattern m_ButtonPattern;

    /// <summary>
    /// The endpoints that OnDarkeningTimerUpdate interpolates between while the darkening timer
    /// runs.
    /// </summary>
    private Color m_NextDarkeningColor = Color.white;
    private Color m_CurrentDarkeningColor = Color.white;

    /// <summary>
    /// Starts at 1 and is set back to 1 on failure, so a game with N rounds ends after N−1
    /// consecutive successes.
    /// </summary>
    private int m_CurrentSequence = 1;
    private Timer m_DarkeningTimer = new Timer(.5f);
    private Action m_OnSimonMiniGameSuccess;

    private Timer m_HintTimer = new Timer(0.0f);

    private Tweener m_GlowTween;
    private Tweener m_FinalShakeTween;

    private bool m_FirstMoroccoWarningPlayed;
    private bool m_SecondMoroccoWarningPlayed;

    /// <summary>
    /// Each entry gives (max buttons per round, rounds, door timer duration). AVERAGE, for example,
    /// opens up to 4 buttons over 7 rounds with an 11 s timer. Initialize indexes this dictionary
    /// directly, so a difficulty missing from it throws KeyNotFoundException.
    /// </summary>
    private Dictionary<GameEnums.eDifficulty, DifficultySetting> m_DifficultySettings = new Dictionary<GameEnums.eDifficulty, DifficultySetting>
    {
        {GameEnums.eDifficulty.BABY_EASY, new DifficultySetting(3, 5, 15.0f)},
        {GameEnums.eDifficulty.VERY_EASY, new DifficultySetting(3, 5, 13.0f)},
        {GameEnums.eDifficulty.EASY, new DifficultySetting(4, 5, 11.0f)},
        {GameEnums.eDifficulty.AVERAGE, new DifficultySetting(4, 7, 11.0f)},
        {GameEnums.eDifficulty.HARD, new DifficultySetting(4, 8, 10.0f)},
        {GameEnums.eDifficulty.VERY_HARD, new DifficultySetting(4, 10, 9.0f)},
    };

    private Tweener m_SequenceCompleteShakeTween;
    /// <summary>
    /// Counts successful rounds since the last big shake, so every second success in a row plays
    /// SequenceCompleteShake; a failure resets it.
    /// </summary>
    private int m_SequenceCompleteCounter;

    private Material m_LightOrbMaterial;
    /// <summary>
    /// Defaults to REAL until UpdateDisasterMachineColor sets the type from the mission index.
    /// </summary>
    private DisasterMachineController.DisasterMachineType m_DisasterMachineType = DisasterMachineController.DisasterMachineType.REAL;

    #endregion

    #region Constants

    /// <summary>
    /// Horizontal distance in world units by which the panel is parked away from its shown position
    /// while hidden.
    /// </summary>
    protected const float PANEL_OFFSET = 1000;

    #endregion

    #region UnityCallback

    /// <summary>
    /// Both timers advance only through these per-frame calls.
    /// </summary>
    protected void Update()
    {
        if (m_DarkeningTimer != null)
        {
            m_DarkeningTimer.Update();
        }

        m_HintTimer.Update();
    }

    private void OnDestroy()
    {
        m_OnSimonMiniGameSuccess = null;
    }

    #endregion

    #region SetupGame

    public void Initialize(Action onMiniGameSuccess, GameEnums.eDifficulty difficulty = GameEnums.eDifficulty.AVERAGE)
    {
        // Copies the difficulty values into fields, since later rounds read only
        // m_MaxButtonsPerRound, m_NumberOfRounds and m_RoundDuration.
        var diffSettings = m_DifficultySettings[difficulty];
        m_NumberOfRounds = diffSettings.m_NumberOfRounds;
        m_MaxButtonsPerRound = diffSettings.m_MaximumButtonsPerRound;

        m_RoundDuration = diffSettings.m_TimerDuration;

        InitializeButtons();

        m_SimonDoor.Initialize(OnSequenceFailed, m_Buttons);
        m_OnSimonMiniGameSuccess = onMiniGameSuccess;
        m_DarkeningTimer.m_OnUpdate = OnDarkeningTimerUpdate;
        // Gives the quad its own material instance, so the colour writes during darkening touch
        // only this quad.
        m_DarkeningQuad.material = new Material(m_DarkeningQuad.material);

        StartDarkening();

        for (int i = 0; i < m_Buttons.Count; ++i)
        {
            m_Buttons[i].PlayShutterCloseAnimation();
        }

        // The light orb material has to exist before UpdateDisasterMachineColor writes its colour.
        m_LightOrbMaterial = new Material(m_LightOrbRenderer.material);
        m_LightOrbRenderer.material = m_LightOrbMaterial;

        UpdateDisasterMachineColor();

        // The glow shares the orb's material, so the endless yoyo fade to 0.6 alpha pulses both
        // renderers; OnKill clears the field so OnEndDoorClosed can tell the tween is gone.
        m_ElectricGlow.material = m_LightOrbMaterial;
        m_GlowTween = m_ElectricGlow.material.DOFade(.6f, DELAY_BETWEEN_ROUNDS)
            .SetEase(Ease.InOutQuad)
            .SetLoops(-1, LoopType.Yoyo)
            .OnKill(() => m_GlowTween = null);

        m_PositionningAnchor.transform.position = m_InAnchor.position;
        m_PositionningAnchor.transform.localScale = m_InAnchor.localScale;

        // Assigned only when empty, so a repeated Initialize does not overwrite the callback;
        // EndMiniGame later sets it to null to silence hints.
        if (m_HintTimer.m_OnDone == null)
        {
            m_HintTimer.m_OnDone = OnHintTimerDone;
        }

        m_SequenceCompleteCounter = 0;

        // The pattern must exist before StartGameFlow, because opening the door leads to
        // DisplayNextPattern, which uses it.
        m_ButtonPattern = new ButtonPattern(OnSequenceSuccess, OnFirstButtonPressed, OnButtonPressed);
        InitPanels();
        StartGameFlow();
    }

    #endregion //SetupGame

    #region GamePlay

    public void StartDarkening()
    {
        // Fades from whatever colour the quad has now to m_DarkenedColor over the timer's 0.5 s.
        m_CurrentDarkeningColor = m_DarkeningQuad.material.color;
        m_NextDarkeningColor = m_DarkenedColor;
        m_DarkeningTimer.Start();
    }

    public void StartGameFlow()
    {
        // This alarm loop is stopped in OnSequenceSuccess on the final round.
        AudioManager.Instance.PlayLoopingSFX("Alarm", "TRR_WMG_Alarm_LOOP", 1.0f);

        // OnIntroVoDone starts the timer again with the same 2 s once the intro line finishes.
        m_HintTimer.Start(FIRST_TIMER_HINT);

        m_PositionningAnchor.localScale = m_GameAnchor.localScale;
        m_PositionningAnchor.position = m_GameAnchor.position;

        VOController.PlayVoiceOver("INTRO_DEFUSE_DECOY", OnIntroVoDone);
        // The door's open callback shows the first pattern.
        m_SimonDoor.OpenDoor(DisplayNextPattern);
    }

    protected void InitializeButtons()
    {
        for (int i = 0; i < m_Buttons.Count; ++i)
        {
            m_Buttons[i].InitializeSimonButton();
        }
    }

    protected void OnDarkeningTimerUpdate()
    {
        m_DarkeningQuad.material.color = Color.Lerp(m_CurrentDarkeningColor, m_NextDarkeningColor, m_DarkeningTimer.Ratio);
    }

    protected void DisplayNextPattern()
    {
        // A hint countdown that is already running is left alone, so showing a new pattern does
        // not postpone a due hint.
        if (!m_HintTimer.IsStarted)
        {
            m_HintTimer.Start(TIMER_HINT);
        }

        m_ButtonPattern.ShowPattern(m_Buttons, m_MaxButtonsPerRound);
    }

    protected void OnFirstButtonPressed()
    {
        // The door timer is started only when the door is not already activated, using the
        // difficulty's round duration, and the hatch loop sound starts with it.
        if (!m_SimonDoor.IsDoorActivated)
        {
            m_SimonDoor.StartTimer(m_RoundDuration);
            AudioManager.Instance.PlayLoopingSFX("HatchLoop", "TRR_WMG_HatchLOOP_START", "TRR_WMG_HatchLOOP", "TRR_WMG_HatchLOOP_END");
        }

        m_HintTimer.Restart();
    }

    protected void OnButtonPressed()
    {
        // Setting StartTime makes this restart, and any later ones, count down TIMER_HINT even if
        // the timer was last started with FIRST_TIMER_HINT.
        m_HintTimer.StartTime = TIMER_HINT;
        m_HintTimer.Restart();
    }

    protected void OnHintTimerDone()
    {
        // When the voice line ends, OnHintVoDone starts the timer again, so hints repeat every
        // TIMER_HINT seconds while the player stays idle.
        VOController.PlayVoiceOver("MISSION_HINT_DEFUSE", OnHintVoDone);
    }

    protected virtual void OnHintVoDone(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource vo)
    {
        m_HintTimer.Start(TIMER_HINT);
    }

    protected void OnIntroVoDone(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource vo)
    {
        m_HintTimer.Start(FIRST_TIMER_HINT);
    }

    protected void OnSequenceSuccess()
    {
        m_HintTimer.Stop();

        // With 7 rounds, the counter goes from 1 to 7 over six successes, and the sixth success
        // ends the game.
        ++m_CurrentSequence;

        if (m_CurrentSequence >= m_NumberOfRounds)
        {
            // The closing voice line depends on the machine type chosen from the mission index.
            if (m_DisasterMachineType == DisasterMachineController.DisasterMachineType.REAL)
            {
                VOController.PlayVoiceOver("DISASTER_MACHINE_SUCCESS");
            }
            else
            {
                VOController.PlayVoiceOver("OUTRO_DEFUSE_DECOY");
            }
            
            EndMiniGame();
            AudioManager.Instance.StopLoopingSFX("Alarm");
        }
        else
        {
            // The ratio counts finished rounds against the total. With 7 rounds, the third success
            // gives 3/7 ≈ 0.43 and plays the first warning; the fifth gives 5/7 ≈ 0.71 and plays
            // the second. The else-if allows at most one warning per success, and the flags are
            // never reset, so each warning plays once per game.
            float completionRatio = (m_CurrentSequence - 1) / (float)m_NumberOfRounds;

            if (!m_FirstMoroccoWarningPlayed && completionRatio >= FIRST_MOROCCO_WARNING_COMPLETION_RATIO)
            {
                VOController.PlayVoiceOver("DEFUSE_DECOY_33");
                m_FirstMoroccoWarningPlayed = true;
            }
            else if (!m_SecondMoroccoWarningPlayed && completionRatio >= SECOND_MOROCCO_WARNING_COMPLETION_RATIO)
            {
                VOController.PlayVoiceOver("DEFUSE_DECOY");
                m_SecondMoroccoWarningPlayed = true;
            }

            PlaySuccessAnimation();
        }
    }

    protected void OnSequenceFailed()
    {
        m_HintTimer.Stop();

        // A failure also breaks the run of successes counted for the big shake.
        m_SequenceCompleteCounter = 0;
        VOController.PlayVoiceOver("MISSION_HINT_DEFUSE_REPAIR");

        m_MachineAnchor.DOShakePosition(1.0f, FAIL_SHAKE_AMOUNT)
        .OnComplete(() =>
        {
            // The round counter is reset only after the 1 s fail shake completes, and then the
            // door reopens to show a fresh pattern.
            m_CurrentSequence = 1;
            m_SimonDoor.OpenDoor(DisplayNextPattern);
        });
    }

    protected void PlaySuccessAnimation()
    {
        ++m_SequenceCompleteCounter;

        // With the counter at 2, the big shake with particles plays and the counter restarts;
        // otherwise a small vertical shake plays.
        if (m_SequenceCompleteCounter >= 2)
        {
            SequenceCompleteShake();
            m_SequenceCompleteCounter = 0;
        }
        else
        {
            m_MachineAnchor.DOShakePosition(1.0f, WIN_SHAKE_AMOUNT);
        }

        // The next pattern appears after 0.3 s, regardless of which shake was played.
        CoroutineRunner.DelayedInvokation(DisplayNextPattern, DELAY_BETWEEN_ROUNDS);
    }

    protected void EndMiniGame()
    {
        // Clearing the callback stops further hint voice lines during the ending sequence.
        m_HintTimer.m_OnDone = null;

        m_SimonDoor.Stop();
        // The final shake loops until CleanUp kills it; OnKill clears the field.
        m_FinalShakeTween = m_MachineAnchor.DOShakePosition(30f, FAIL_SHAKE_AMOUNT)
            .SetLoops(-1, LoopType.Restart).OnKill(() => m_FinalShakeTween = null);
        m_SimonDoor.CloseDoor(OnEndDoorClosed);
    }

    protected void OnEndDoorClosed()
    {
        // The endless glow pulse is killed before the glow colour is overwritten.
        if (m_GlowTween != null)
        {
            m_GlowTween.Kill();
        }

        #region Audio

        AudioManager.Instance.StopMusic();
        AudioManager.Instance.StopAllLoopingSFX();

        #endregion

        m_FinalExplosion.Play();
        AudioManager.Instance.PlaySFX("TRR_WMG_Explosion");

        m_ElectricGlow.material.color = Color.white;
        // Five yoyo loops of 0.1 s blink the glow for 0.5 s; the odd loop count leaves it faded
        // out before the machine moves.
        m_ElectricGlow.material.DOFade(0.0f, .1f).SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(MoveMachineOutOfScreen);
    }

    protected void MoveMachineOutOfScreen()
    {
        TweenCallback OnCompletDestrucktionAction = CleanUp;
        // With voiceovers enabled on a decoy machine, the panel's slide-out calls CleanUp, so the
        // move gets a null completion callback to avoid running CleanUp twice.
        if (AudioManager.Instance.IsVOEnabled && m_DisasterMachineType != DisasterMachineController.DisasterMachineType.REAL)
        {
            SlidePanelsIn();
            OnCompletDestrucktionAction = null;
        }

        // The machine waits 1 s, then slides to the out anchor over 3.5 s.
        CoroutineRunner.DelayedInvokation(() =>
        {
            m_PositionningAnchor.DOMove(m_OutAnchor.position, 3.5f, false)
                .OnComplete(OnCompletDestrucktionAction)
                .SetEase(Ease.Linear);
        }, 1.0f);
    }

    protected void CleanUp()
    {
        // The done callback is set before the timer starts, so the success callback fires when the
        // final fade finishes.
        m_DarkeningTimer.m_OnDone = () =>
        {
            if (m_OnSimonMiniGameSuccess != null)
            {
                m_OnSimonMiniGameSuccess();
            }
        };

        if (m_FinalShakeTween != null)
        {
            m_FinalShakeTween.Kill();
        }

        m_FinalExplosion.Stop();
        // Fades the quad from the darkened colour to fully transparent black.
        m_CurrentDarkeningColor = m_DarkenedColor;
        m_NextDarkeningColor = Color.black;
        m_NextDarkeningColor.a = 0.0f;
        m_DarkeningTimer.Start();
    }

    #endregion

    #region Animation

    protected void InitPanels()
    {
        // The shown position has to be recorded before the panel is offset.
        m_PanelMoroccoShownPosition = m_PanelMorocco.transform.position;
        m_DarkeningQuad2.material = new Material(m_DarkeningQuad2.material);
        // Makes the second darkening quad fully transparent until SlidePanelsIn fades it to 0.5
        // alpha.
        m_DarkeningQuad2.material.color = new Color(0, 0, 0, 0);
        m_PanelMorocco.transform.position += new Vector3(PANEL_OFFSET, 0, 0);
    }

    protected void SlidePanelsIn()
    {                
        // The quad starts fading at once, while the panel starts moving after a 1 s delay.
        m_DarkeningQuad2.material.DOFade(0.5f, 1.0f);
        m_PanelMorocco.transform.DOMove(m_PanelMoroccoShownPosition, 1.0f)
        .SetDelay(1.0f)
        .SetEase(Ease.InOutQuad)
        .OnComplete(OnEndSlideInAnimation);
    }

    protected void OnEndSlideInAnimation()
    {
        // The panel stays visible for 5 s before sliding out.
        CoroutineRunner.DelayedInvokation(SlidePanelsOut, 5.0f);
    }

    protected void SlidePanelsOut()
    {
        // The chained assignment also overwrites m_PanelMoroccoShownPosition with the hidden
        // position.
        Vector3 finalPos = m_PanelMoroccoShownPosition = m_PanelMoroccoShownPosition + new Vector3(PANEL_OFFSET, 0, 0);
        m_DarkeningQuad2.material.DOFade(0.0f, 0.7f);
        m_PanelMorocco.transform.DOMove(finalPos, 0.7f)
        .SetEase(Ease.InOutQuad)
        .OnComplete(CleanUp);        
    }

    #endregion

    #region Sequence Success Victory Dance

    private void SequenceCompleteShake()
    {
        // Killing the previous tween first fires its OnKill, which stops the particles before they
        // are started again.
        if (m_SequenceCompleteShakeTween != null)
        {
            m_SequenceCompleteShakeTween.Kill();
        }

        m_SequenceCompleteParticles.Play(true);

        // With DOTween's default auto-kill, OnKill fires both when the shake completes and when it
        // is killed, so the particles always stop with the tween.
        m_SequenceCompleteShakeTween = m_MachineAnchor.DOShakePosition(SEQUENCE_SUCCEED_SHAKE_DURATION, SEQUENCE_SUCCEED_SHAKE_AMOUNT)
        .OnKill(() =>
        {
            m_SequenceCompleteParticles.Stop(true);
            m_SequenceCompleteShakeTween = null;
        });
    }

    #endregion

    #region Disaster Machine Type Utils

    private void UpdateDisasterMachineColor()
    {
        // Reads the current mission index from the DisasterManager singleton; the REAL or DECOY
        // result later selects voice lines and the panel path.
        var missionIndex = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex;

        if (missionIndex == MISSION_INDEX_AT_REAL_DISASTER_MACHINE)
        {
            m_LightOrbMaterial.color = Color.white;
            m_DisasterMachineType = DisasterMachineController.DisasterMachineType.REAL;
        }
        else
        {
            m_LightOrbMaterial.color = Color.red;
            m_DisasterMachineType = DisasterMachineController.DisasterMachineType.DECOY;
        }
    }

    #endregion
}
