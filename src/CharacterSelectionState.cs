/*
 * Runs the main-menu step where the player puts bots onto light spots before a mission launches.
 * StartIntroSequence sorts and lays out the character buttons and moves the menu to depth level 2.
 * On arrival it projects the disaster scene and scales the buttons up one after another, and the
 * last button's tween calls EndIntroSequence, which registers this state as observer and starts
 * the hint timer. OnNotify then routes taps: an unlocked character fills the next free light spot,
 * a selected character or filled spot is removed, and a locked one opens the buy popup. When no
 * spot is free the countdown panel slides in and the back key is rebound to drop the oldest bot.
 * The countdown's end starts the outro, which plays the rollouts, zooms the camera, saves level
 * data and loads the game scene, while the back button sets m_GoingBack so OnEnd resets everything
 * instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Voiceovers;
using DG.Tweening;

public class CharacterSelectionState : MainMenuState
{
    /// <summary>
    /// Extra factor on the final button scale for every screen ratio except iPad_4_3, applied in
    /// ScaleUpCharacterSelectionButton.
    /// </summary>
    private const float BUTTON_DEVICE_SCALE_RATIO = 1.15f;
    /// <summary>
    /// Tie-break order used by CompareCharacterButtons among buttons with the same lock state;
    /// lower values sort further left. A character type absent from this table throws
    /// KeyNotFoundException when it reaches the comparison.
    /// </summary>
    private readonly Dictionary<GameEnums.eCharacters,int> CHARACTER_SORT_VALUES =
        new Dictionary<GameEnums.eCharacters, int>
        {
            {GameEnums.eCharacters.HEATWAVE, 1},
            {GameEnums.eCharacters.CHASE, 2},
            {GameEnums.eCharacters.BOULDER, 3},
            {GameEnums.eCharacters.BLADES, 4},
            {GameEnums.eCharacters.OPTIMUS_PRIME, 5},
            {GameEnums.eCharacters.BUMBLEBEE, 6},
            {GameEnums.eCharacters.QUICKSHADOW, 7},
        };

    // constants
    private const float ZOOM_ORTHO = 75f;
    private const float ZOOM_DELAY = 0.5f;
    /// <summary>
    /// Used both for the light spots' offscreen transition and the camera zoom tween; the zoom
    /// targets ZOOM_ORTHO + 8, that is 83.
    /// </summary>
    private const float ZOOM_DURATION = 1.5f;

    // serialized fields
    [SerializeField]
    protected List<CharacterSelectionButton> m_CharacterSelectionButtons = new List<CharacterSelectionButton>();
    [SerializeField]
    protected GameObject m_CountdownPanel;
    [SerializeField]
    protected CountdownScreen m_CountdownScreen;
    [SerializeField]
    protected UIButtonPanel m_BackButtonPanel;
    [SerializeField]
    protected AudioClip m_ShowCheckMarkPanelSound;
    [SerializeField]
    protected AudioClip m_CharacterSelectSound;
    [SerializeField]
    protected AudioClip m_BotIconSound;
    [SerializeField]
    protected AudioClip m_DisasterProjectorSound;

    // protected fields
    protected bool m_IsCountdownShown;
    /// <summary>
    /// Light spots that currently hold a bot, in the order they were filled; index 0 is the oldest
    /// and is the one evicted when all spots are full or when the back key is pressed during the
    /// countdown.
    /// </summary>
    protected List<CharacterLightSpotButton> m_OrderedLightSpotButtons = new List<CharacterLightSpotButton>();
    /// <summary>
    /// Starts at 2.5 s; after the first hint OnHintTimerEnded replaces it with a 5 s timer, which
    /// is then used for every later hint.
    /// </summary>
    protected Timer m_HintTimer;
    /// <summary>
    /// -1 means no button is currently hinted; GetNextCharacterButtonHintIndex moves it forward
    /// from here.
    /// </summary>
    protected int m_CurrentCharacterButtonHintIndex = -1;
    /// <summary>
    /// Set only by the back button; OnEnd reads it to decide on ResetState and EndOutroSequence
    /// reads it to skip loading the game scene.
    /// </summary>
    protected bool m_GoingBack;
    protected CharacterSelectionButton m_LastCharacterButtonSelected;
    protected int m_NumberOfHints;
    /// <summary>
    /// The countdown panel's move tween, killed before each new show or hide so two moves never run
    /// on the panel at once.
    /// </summary>
    protected Tweener m_Tweener;

    // private fields
    private bool m_ShowDebugGUI;
    /// <summary>
    /// Captured at intro start; OnEnd uses it to turn the scene's visual elements off again.
    /// </summary>
    private DisasterScene m_SelectedDisasterScene;
    /// <summary>
    /// Captured once in Awake and put back by OnLoadingScreenShown after the portal zoom has
    /// changed it.
    /// </summary>
    private float m_OriginalOrthoSize;
    /// <summary>
    /// Bots the selected mission needs; only compared with the bots available, to report a paywall
    /// hit.
    /// </summary>
    private int m_NumberBots = 1;
    
    #region monobehaviour methods

    protected override void Awake()
    {
        base.Awake();

        // Default next state; BackButtonToDisasterSelectState overwrites it with
        // DISASTER_MENU_STATE.
        m_NextStateID = eMainMenuStateId.FTUX_DISASTER_MENU_STATE;
        m_HintTimer = new Timer(2.5f);
        m_HintTimer.IsHandlingPauseManager = true;
        m_NumberOfHints = 0;
        m_OriginalOrthoSize = CameraManager.Instance.MainCamera.orthographicSize;

        // m_ShowDebugGUI defaults to false here; EndOutroSequence reads UseForcedValues to choose
        // which level data to save.
        DisasterManager.Instance.UseForcedValues = m_ShowDebugGUI;
    }

    public override void OnFocusGain()
    {
        base.OnFocusGain();

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; ++iCount)
        {
            // Lock state is refreshed on every focus gain so a purchase made while the state was
            // unfocused shows at once.
            CustomLockableItem customLockableItem = m_CharacterSelectionButtons[iCount].GetComponent<CustomLockableItem>() as CustomLockableItem;
            customLockableItem.UpdateLock();
        }
    }

    public override void OnFocusLost()
    {
        base.OnFocusLost();
        // Empties every filled light spot and clears its portrait, so the state regains focus with
        // no bots placed and the countdown stopped.
        for (int iCount = 0; iCount < m_OrderedLightSpotButtons.Count; ++iCount)
        {
            CharacterLightSpotButton lightSpotButton = m_OrderedLightSpotButtons[iCount];
            GetCharacterSelectionButtonByType(lightSpotButton.CharacterType).SetCharacterPortrait(false);
            lightSpotButton.RemoveBot();
        }

        m_OrderedLightSpotButtons.Clear();
        m_CountdownScreen.StopCountdown();
        m_IsCountdownShown = false;
        HideCountdownPanel();
    }

    protected void OnGUI()
    {
        if (!GameConstants.DEBUG_BUTTONS_ENABLED)
        {
            return;
        }
    }
    #endregion

    #region helper methods

    /// <summary>
    /// Collects the names of all character enum values the store reports as locked, leaving out
    /// NONE; the result holds strings, not enum values.
    /// </summary>
    protected List<string> GetLockedCharacters()
    {
        List<string> lockedCharactersList = new List<string>();

        Array characterTypes = Enum.GetValues(typeof(GameEnums.eCharacters));
        foreach (GameEnums.eCharacters characterT in characterTypes)
        {
            string character = characterT.ToString();
            if (GenericFunctions.IsItemLockedInStore(character) && character != GameEnums.eCharacters.NONE.ToString())
            {
                lockedCharactersList.Add(character);
            }
        }

        return lockedCharactersList;
    }

    /// <summary>
    /// Builds a 125 x 45 rect 50 pixels above the bottom of the screen (scWidth holds
    /// Screen.height). Horizontally, each counter step moves 150 right, so counter 2 gives x = 300;
    /// vertically, each step moves 60 up, so with a 768-pixel screen counter 2 gives y = 718 - 120
    /// = 598.
    /// </summary>
    protected Rect GetGUIButtonRect(int counter, bool horizontal = true)
    {
        int scWidth = Screen.height;
        int heights = 45;

        int posY = scWidth - (heights + 5);
        int width = 125;

        int offset = width + 25;
        if (horizontal)
        {
            int posX = offset * (counter);
            return new Rect(posX, posY, width, heights);
        }
        else
        {
            int posY2 = posY - (counter * (heights + 15));
            return new Rect(0, posY2, width, heights);
        }
    }
    #endregion

    #region public methods

    public override void OnBegin()
    {
        base.OnBegin();
        // The back key starts out returning to disaster selection; UpdateCheckMarkPanelStatus
        // swaps this handler while the countdown is shown.
        FlowManager.Instance.OnBackButtonPressed += BackButtonToDisasterSelectState;

        StartIntroSequence();
    }

    public override void OnEnd()
    {     
        // Assigning null drops every subscriber of the back event, not only this state's.
        FlowManager.Instance.OnBackButtonPressed = null;   
        base.OnEnd();

        // m_GoingBack tells the disaster scene whether the menu is leaving backwards or on to the
        // game.
        m_SelectedDisasterScene.DeactivateVisualElements(m_SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType, m_GoingBack);
        if (m_GoingBack)
        {  
            // Only a backward exit resets buttons, light spots and depth level; the flag is
            // cleared so the next pass starts forward.
            ResetState();
            m_GoingBack = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        FlowManager.Instance.OnBackButtonPressed = null;

        // The purchase handler is added in OnNotify when a locked bot is tapped, so it is removed
        // here if the store still exists.
        if (!InAppStore.IsInstanceNull)
        {
		    InAppStore.Instance.m_PurchaseSucceeded -= UpdateBotSelectionButtons;
        }
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);;

        // Every branch acts only on the ButtonFire state; other button state changes reach this
        // method and are ignored.
        if (subject is CharacterSelectionButton && (subject as CharacterSelectionButton).State == ButtonComponent.ButtonState.ButtonFire)
        {
            if (!(subject as CharacterSelectionButton).IsLocked)
            {
                // IsSelected means the bot already stands on a light spot, so tapping it again
                // takes it off.
                if (!(subject as CharacterSelectionButton).IsSelected)
                {
                    (subject as CharacterSelectionButton).SetCharacterPortrait(true);
                    OnCharacterButtonTapped(subject as CharacterSelectionButton);
                }
                else
                {
                    OnLightButtonTapped(subject as CharacterSelectionButton);
                }

                // Any successful tap stops all glows and restarts the hint timer, so hints only
                // return after the player has been idle.
                StopAllHints();
                m_HintTimer.Start();
            }
            else
            {
                VOController.StopAllVoiceOvers();

                GenericFunctions.ShowBuyBotPopup((subject as CharacterSelectionButton).CharacterType);
                // After a successful purchase UpdateBotSelectionButtons re-sorts and relocks the
                // buttons, so the bought bot moves in among the unlocked ones.
                InAppStore.Instance.m_PurchaseSucceeded += UpdateBotSelectionButtons;
            }
        }
        else if (subject is CharacterLightSpotButton && (subject as CharacterLightSpotButton).State == ButtonComponent.ButtonState.ButtonFire)
        {
            OnLightButtonTapped(subject as CharacterLightSpotButton);
            StopAllHints();
            m_HintTimer.Start();
        }
        else if (subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire)
        {
            // Compared by reference against the back panel's own button; other UIButtons that
            // notify this state do nothing.
            if ((UIButton)subject == m_BackButtonPanel.UIButton)
            {
                BackButtonToDisasterSelectState();
            }
        }
        else if (subject is CountdownScreen)
        {
            // The countdown sends an sNotification; only its COUNTDOWN_ENDED key launches. The
            // hint timer is stopped rather than restarted because the outro follows.
            if (((sNotification)args).Key == "COUNTDOWN_ENDED")
            {
                VOController.PlayVoiceOver(VoiceOverDataUtils.GetCodyRollOut());
                StopAllHints();
                m_HintTimer.Stop();
                StartOutroSequence();

                Telemetry.StartCheckmark_Tapped();
            }
        }
    }

    /// <summary>
    /// Refreshes portraits, sorts unlocked buttons before locked ones, then spreads them evenly
    /// across the GUI camera's width. That width (named cameraHeight) is orthoSize * 2 * aspect,
    /// cut to 80% except on iPad_4_3 and iPhone_3_2. Button i is centred at width/n * (i + 0.5) -
    /// width/2; with width 1000 and 7 buttons the first sits at about -428.6 and the last at about
    /// 428.6.
    /// </summary>
    protected void UpdateBotSelectionButtons(string purchaseString = "")
    {
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; ++iCount)
        {
            m_CharacterSelectionButtons[iCount].SetCharacterPortrait(m_CharacterSelectionButtons[iCount].IsSelected);
        }

        m_CharacterSelectionButtons.Sort(CompareCharacterButtons);

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; ++iCount)
        {
            Vector3 position = m_CharacterSelectionButtons[iCount].transform.localPosition;

            float screenAspect = CameraManager.Instance.GUICamera.aspect;
            float cameraHeight = CameraManager.Instance.GUICamera.orthographicSize * 2.0f * screenAspect;

            cameraHeight *= (ScaleToDevice.ScreenRatio == ScaleToDevice.eScreenRatio.iPad_4_3) ? 1f : 
                            (ScaleToDevice.ScreenRatio == ScaleToDevice.eScreenRatio.iPhone_3_2) ? 1f : 0.8f;

            position.x = (cameraHeight / m_CharacterSelectionButtons.Count) * (iCount + 0.5f) - (cameraHeight / 2);

            // Every ratio except iPad_4_3 lifts the buttons 15 units.
            position.y += (ScaleToDevice.ScreenRatio == ScaleToDevice.eScreenRatio.iPad_4_3) ? 0f : 15f;


            m_CharacterSelectionButtons[iCount].transform.localPosition = position;

            CustomLockableItem customLockableItem = m_CharacterSelectionButtons[iCount].GetComponent<CustomLockableItem>() as CustomLockableItem;
            customLockableItem.UpdateLock();
        }
    }

    /// <summary>
    /// Buttons are laid out before the base intro runs. The depth-level transition calls
    /// SetupDisasterProjection on arrival, which leads through the scale-up to EndIntroSequence;
    /// until then the buttons stay non-interactive.
    /// </summary>
    protected override void StartIntroSequence()
    {
        UpdateBotSelectionButtons();

        base.StartIntroSequence();

        m_OrderedLightSpotButtons.Clear();

        m_SelectedDisasterScene = CurrentMainMenuContext.SelectedDisasterScene;
        CurrentMainMenuContext.ActiveLightSpotConfiguration.EnableAllSpotButtons();
        CurrentMainMenuContext.TransitionToDepthLevel(DepthLevelComponent.DepthLevel.LEVEL_2, SetupDisasterProjection);

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].UpdateButtonStatus(false);
        }

        m_NumberBots = GenericFunctions.GetNumberOfBotsPerMission(m_SelectedDisasterScene.CityType, m_SelectedDisasterScene.CurrentMissionIndex);

        // Only reported to telemetry; the player can still continue on this screen.
        if (m_NumberBots > GenericFunctions.GetNumberOfBotsAvailable())
        {
            Telemetry.Paywall_Reached();
        }
    }

    /// <summary>
    /// Reached from the last button's scale tween. Observers are registered only now, so taps made
    /// during the scale-up are not seen by OnNotify.
    /// </summary>
    protected override void EndIntroSequence()
    {
        base.EndIntroSequence();

        m_HintTimer.Start();
        m_HintTimer.m_OnDone += OnHintTimerEnded;

        RegisterButtons();
    
        m_BackButtonPanel.Show(true, true);
        
        m_CurrentCharacterButtonHintIndex = -1;
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].UpdateButtonStatus(true);
        }

    }

    /// <summary>
    /// Entered when the countdown ends. Touches are cancelled and buttons unregistered (which also
    /// deactivates the character buttons) so nothing changes the selection during launch; the
    /// rollout animations then call ZoomIntoPortal.
    /// </summary>
    protected override void StartOutroSequence()
    {
        TouchManager.Instance.CancelAllTouches();
        // Once the countdown has ended the launch goes on: the back key no longer removes a bot.
        FlowManager.Instance.OnBackButtonPressed = null;

        base.StartOutroSequence();

        UnregisterButtons();
        HideCountdownPanel();

        CurrentMainMenuContext.ActiveLightSpotConfiguration.PlayRolloutAnimations(ZoomIntoPortal);

        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.PlayMusic(GameConstants.ROLL_OUT_STINGER);

        // Unhooked so a hint timer that finishes during the outro does not make the buttons glow
        // again.
        m_HintTimer.m_OnDone -= OnHintTimerEnded;

        m_BackButtonPanel.Hide(true, true);

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].UpdateButtonStatus(false);
        }
    }

    /// <summary>
    /// Called when the zoom tween finishes. The forward branch saves level data, unloads voiceovers
    /// and loads the game scene additively; the disaster camera and looping sounds are stopped on
    /// both paths.
    /// </summary>
    protected override void EndOutroSequence()
    {
        base.EndOutroSequence();

        if (!m_GoingBack)
        {
            // A run forced to Morocco's escape gets its own fixed level data (the pod, no bots).
            if (DisasterManager.Instance.UseForcedValues && DisasterManager.Instance.ForcedGameType == GameEnums.eGameType.MOROCCO_ESCAPE)
            {
                CurrentMainMenuContext.SaveCurrentLevelDataMorocco();
            }
            else
            {
                CurrentMainMenuContext.SaveCurrentLevelData();
            }
        
            VoiceoverManager.Instance.UnloadAllVoiceovers(false);

            FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object>()
            {
                { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE }
            }, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);

            // m_IsDone is cleared after the load has been triggered.
            m_IsDone = false;
        }

        m_SelectedDisasterScene.SetCameraStatus(false);

        AudioManager.Instance.StopAllLoopingSFX();
    }

    protected override void UpdateStateLogic()
    {
        base.UpdateStateLogic();
        // The hint timer is ticked by hand here each update; without this call it never fires.
        m_HintTimer.Update();
    }
    #endregion

    #region private methods

    /// <summary>
    /// Subscribes this state to every character button, all light spots and the back button, so
    /// their taps arrive in OnNotify.
    /// </summary>
    private void RegisterButtons()
    {
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].RegisterObserver(this);
        }

        CurrentMainMenuContext.ActiveLightSpotConfiguration.RegisterObserverToButtons(this);

        m_BackButtonPanel.UIButton.RegisterObserver(this);
    }

    private void UnregisterButtons()
    {
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].UnregisterObserver(this);
        }

        CurrentMainMenuContext.ActiveLightSpotConfiguration.UnregisterObserverFromButtons(this);

        // Besides unregistering, this hides the character buttons;
        // ScaleUpCharacterSelectionButtons shows them again.
        ActivateCharacterButtons(false);

        m_BackButtonPanel.UIButton.UnregisterObserver(this);
    }

    /// <summary>
    /// Places the tapped bot on the next free spot, or on the oldest spot when all are full. For
    /// example, with two spots holding A then B, tapping C removes A and leaves the list as B, C. A
    /// running countdown restarts from the beginning on each such swap.
    /// </summary>
    private void OnCharacterButtonTapped(CharacterSelectionButton characterButton)
    {
        if (m_IsCountdownShown)
        {
            m_CountdownScreen.StopCountdown();
            m_CountdownScreen.StartCountdown();
        }

        CharacterLightSpotButton nextFreeLightSpotButton = CurrentMainMenuContext.ActiveLightSpotConfiguration.GetNextFreeLightSpotButton();

        // No free spot is left, which is also the case whenever the countdown is shown; the oldest
        // entry is evicted first-in-first-out.
        if (nextFreeLightSpotButton == null)
        {
            nextFreeLightSpotButton = m_OrderedLightSpotButtons[0];
            GetCharacterSelectionButtonByType(nextFreeLightSpotButton.CharacterType).SetCharacterPortrait(false);

            nextFreeLightSpotButton.RemoveBot();
            m_OrderedLightSpotButtons.Remove(nextFreeLightSpotButton);
        }

        nextFreeLightSpotButton.AddBot(characterButton.CharacterType);
        m_OrderedLightSpotButtons.Add(nextFreeLightSpotButton);

        AudioManager.Instance.PlaySFX(m_CharacterSelectSound);

        VOController.StopAllVoiceOvers();


        // Shows the countdown panel when this placement filled the last spot.
        UpdateCheckMarkPanelStatus();
        //  Play Voice Over
        VOController.PlayVoiceOver(VoiceOverDataUtils.GetBotSelectionVO(characterButton.CharacterType));
    }

    /// <summary>
    /// Clears the tapped spot, updates its character's portrait and drops the spot from the ordered
    /// list; Remove matches by reference and keeps the order of the remaining spots.
    /// </summary>
    private void OnLightButtonTapped(CharacterLightSpotButton lightSpotButton)
    {
        GetCharacterSelectionButtonByType(lightSpotButton.CharacterType).SetCharacterPortrait(false);

        lightSpotButton.RemoveBot();

        // Last bot leaves the light button, so make sure to remove the video for that light stop from the projector
        m_OrderedLightSpotButtons[m_OrderedLightSpotButtons.Count - 1].DeactivateMission();

        m_OrderedLightSpotButtons.Remove(lightSpotButton);
        // Freeing a spot while the countdown shows hides the panel again.
        UpdateCheckMarkPanelStatus();
    }

    /// <summary>
    /// Handles a tap on an already selected character button by finding the first light spot
    /// holding that character type and clearing it, like the light-spot overload.
    /// </summary>
    private void OnLightButtonTapped(CharacterSelectionButton characterSelectionButton)
    {
        CharacterLightSpotButton lightSpotButton = null;
        for (int index = 0; index < m_OrderedLightSpotButtons.Count; ++index)
        {
            if (m_OrderedLightSpotButtons[index].CharacterType == characterSelectionButton.CharacterType)
            {
                lightSpotButton = m_OrderedLightSpotButtons[index];
                break;
            }
        }

        characterSelectionButton.SetCharacterPortrait(false);

        lightSpotButton.RemoveBot();

        // Last bot leaves the light button, so make sure to remove the video for that light stop from the projector
        m_OrderedLightSpotButtons[m_OrderedLightSpotButtons.Count - 1].DeactivateMission();

        m_OrderedLightSpotButtons.Remove(lightSpotButton);
        UpdateCheckMarkPanelStatus();
    }

    /// <summary>
    /// Acts only when the panel state must change, using m_IsCountdownShown to avoid repeats. It
    /// also rebinds the back key: during the countdown it drops the oldest bot, otherwise it
    /// returns to disaster selection. Assigning null before += leaves exactly one handler
    /// subscribed.
    /// </summary>
    private void UpdateCheckMarkPanelStatus()
    {
        if (!CurrentMainMenuContext.ActiveLightSpotConfiguration.HasFreeButtons)
        {
            if (!m_IsCountdownShown)
            {
                FlowManager.Instance.OnBackButtonPressed = null;
                FlowManager.Instance.OnBackButtonPressed += BackButtonDuringCountdown;
                ShowCountdownPanel();
            }
        }
        else
        {
            if (m_IsCountdownShown)
            {
                FlowManager.Instance.OnBackButtonPressed = null;
                FlowManager.Instance.OnBackButtonPressed += BackButtonToDisasterSelectState;
                HideCountdownPanel();
            }
        }
    }

    private void ActivateCharacterButtons(bool isActivated)
    {
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; ++iCount)
        {
            m_CharacterSelectionButtons[iCount].gameObject.SetActive(isActivated);
        }
    }

    /// <summary>
    /// Linear search by character type; returns null when no button has that type, and callers call
    /// into the result directly.
    /// </summary>
    private CharacterSelectionButton GetCharacterSelectionButtonByType(GameEnums.eCharacters characterType)
    {
        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; ++iCount)
        {
            if (m_CharacterSelectionButtons[iCount].CharacterType == characterType)
            {
                return m_CharacterSelectionButtons[iCount];
            }
        }

        return null;
    }

    /// <summary>
    /// Registers for the countdown's notification before starting it, so COUNTDOWN_ENDED reaches
    /// OnNotify. The panel slides in over 0.75 s and the back panel hides, while the back key still
    /// works through FlowManager.
    /// </summary>
    private void ShowCountdownPanel()
    {
        m_IsCountdownShown = true;
        UpdateCountdownObserving(true);

        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        m_Tweener = m_CountdownPanel.transform.DOMove(MainMenuContext.CHECK_MARK_PANEL_SHOW_POSITION, 0.75f);
        m_CountdownScreen.StartCountdown();
        m_BackButtonPanel.Hide(true, true);
        AudioManager.Instance.PlaySFX(m_ShowCheckMarkPanelSound);
    }

    /// <summary>
    /// Reverses ShowCountdownPanel: it stops listening, stops the countdown, shows the back panel
    /// and slides the panel out over 0.75 s.
    /// </summary>
    private void HideCountdownPanel()
    {
        UpdateCountdownObserving(false);
        m_CountdownScreen.StopCountdown();
        m_BackButtonPanel.Show(true, true);

        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        m_Tweener = m_CountdownPanel.transform.DOMove(MainMenuContext.CHECK_MARK_PANEL_HIDE_POSITION, 0.75f);
    }

    /// <summary>
    /// Keeps observer registration and m_IsCountdownShown in step; both show and hide go through
    /// here.
    /// </summary>
    private void UpdateCountdownObserving(bool readyToRegister)
    {
        if (readyToRegister)
        {
            m_CountdownScreen.RegisterObserver(this);
        }
        else
        {
            m_CountdownScreen.UnregisterObserver(this);
        }

        m_IsCountdownShown = readyToRegister;
    }

    /// <summary>
    /// While the countdown is shown, it only resets the hint index. Otherwise it makes every
    /// unselected, unlocked button glow in a loop. After the first hint the 2.5 s timer is replaced
    /// by a 5 s one, and a voice hint plays when the count is 2, 6, 10 and so on. The timer
    /// restarts in both cases.
    /// </summary>
    private void OnHintTimerEnded()
    {
        if (m_IsCountdownShown)
        {
            m_CurrentCharacterButtonHintIndex = -1;
        }
        else
        {
            m_NumberOfHints++;

            for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
            {
                if (!m_CharacterSelectionButtons[iCount].IsSelected && !m_CharacterSelectionButtons[iCount].IsLocked)
                {
                    m_CharacterSelectionButtons[iCount].GlowHint.IsLooping = true;
                    m_CharacterSelectionButtons[iCount].GlowHint.StartHint();
                }
            }

            if (m_NumberOfHints == 1)
            {
                // The new timer needs its own subscription; Start below then runs this new timer.
                m_HintTimer = new Timer(5.0f);
                m_HintTimer.IsHandlingPauseManager = true;
                m_HintTimer.m_OnDone += OnHintTimerEnded;
            }

            if ((m_NumberOfHints % 4) == 2)
            {
                VOController.PlayVoiceOver(VoiceOverDataUtils.GetBotSelectionHintVO());
            }
        }

        m_HintTimer.Start();
    }

    private void StopAllHints()
    {
        foreach (CharacterSelectionButton characterSelectionButton in m_CharacterSelectionButtons)
        {
            characterSelectionButton.GlowHint.StopHint();
        }
    }

    /// <summary>
    /// Moves the hint index forward, wrapping to 0 past the end, until it lands on an unselected
    /// button. For example, with 7 buttons, index 5, and buttons 6 and 0 selected, it stops at 1.
    /// After more than 25 selected buttons have been skipped it logs an error and stops at the last
    /// index tried.
    /// </summary>
    private void GetNextCharacterButtonHintIndex(bool isResettingIndex)
    {
        if (isResettingIndex)
        {
            m_CurrentCharacterButtonHintIndex = -1;
        }

        bool hasFoundNextHint = false;
        int numIterations = 0;

        while (!hasFoundNextHint)
        {
            m_CurrentCharacterButtonHintIndex++;

            if (m_CurrentCharacterButtonHintIndex >= m_CharacterSelectionButtons.Count)
            {
                m_CurrentCharacterButtonHintIndex = 0;
            }

            if (!m_CharacterSelectionButtons[m_CurrentCharacterButtonHintIndex].IsSelected)
            {
                hasFoundNextHint = true;
            }
            else
            {
                numIterations++;

                if (numIterations > 25)
                {
                    Debug.LogError("Infinite Loop! Can't get next available character button!");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Undoes the intro for a backward exit: buttons get scale 0 so the next intro's scale-up
    /// starts from nothing, the panel jumps to its hidden position without a tween, bots are
    /// removed and the menu returns to depth level 1.
    /// </summary>
    private void ResetState()
    {
        UnregisterButtons();

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            m_CharacterSelectionButtons[iCount].gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
            m_CharacterSelectionButtons[iCount].SetCharacterPortrait(false);
        }

        m_CountdownPanel.transform.position = MainMenuContext.CHECK_MARK_PANEL_HIDE_POSITION;
        m_CountdownScreen.StopCountdown();
        m_IsCountdownShown = false;

        CurrentMainMenuContext.ActiveLightSpotConfiguration.RemoveAllBots();
        CurrentMainMenuContext.ActiveLightSpotConfiguration.DisableAllSpotButtons();

        m_HintTimer.m_OnDone -= OnHintTimerEnded;
        m_HintTimer.Stop();

        m_BackButtonPanel.Hide(true, true);

        CurrentMainMenuContext.TransitionToDepthLevel(DepthLevelComponent.DepthLevel.LEVEL_1, null);
        CurrentMainMenuContext.ActiveLightSpotConfiguration.DisableAllSpotButtons();
    }

    /// <summary>
    /// Null buttons sort first, then unlocked before locked, then by CHARACTER_SORT_VALUES. For
    /// example, a locked HEATWAVE against an unlocked QUICKSHADOW gives 1 compared with 0, so
    /// QUICKSHADOW comes first despite its sort value 7.
    /// </summary>
    private int CompareCharacterButtons(CharacterSelectionButton buttonA, CharacterSelectionButton buttonB)
    {
        if (buttonA == null)
        {
            if (buttonB == null)
            {
                return 0;
            }

            return -1;
        }

        if (buttonB == null)
        {
            return 1;
        }

        int intA = buttonA.IsLocked ? 1 : 0, intB = buttonB.IsLocked ? 1 : 0;
        int compareValue = intA.CompareTo(intB);
        if (compareValue != 0)
        {
            return compareValue;
        }

        return CHARACTER_SORT_VALUES[buttonA.CharacterType].CompareTo(CHARACTER_SORT_VALUES[buttonB.CharacterType]);
    }

    /// <summary>
    /// Runs when depth level 2 is reached. It turns on the disaster camera and scene elements, and
    /// once the projector transition finishes the staggered button scale-up begins.
    /// </summary>
    private void SetupDisasterProjection()
    {
        m_SelectedDisasterScene.SetCameraStatus(true);

        CurrentMainMenuContext.SetupProjectionDisasterScreen();
        CurrentMainMenuContext.SelectedDisasterScene.ActivateVisualElements(CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType);
        CurrentMainMenuContext.SelectedDisasterScene.PlayAnimatedElementsIntroSequence(CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType);
        CurrentMainMenuContext.TransitionProjectorDisasterScreen(true, 0.2f, delegate()
        {
            StartCoroutine(ScaleUpCharacterSelectionButtons());
        });

        AudioManager.Instance.PlaySFX(m_DisasterProjectorSound);
    }

    /// <summary>
    /// Shows all buttons, then starts one scale tween every 0.15 s; only the last tween carries
    /// EndIntroSequence. With 7 buttons the last starts at 0.9 s and finishes about 0.5 s later.
    /// With no buttons no tween carries the callback, so EndIntroSequence is not reached from here.
    /// </summary>
    private IEnumerator ScaleUpCharacterSelectionButtons()
    {
        ActivateCharacterButtons(true);
        AudioManager.Instance.PlaySFX(m_BotIconSound);

        for (int iCount = 0; iCount < m_CharacterSelectionButtons.Count; iCount++)
        {
            if (iCount == m_CharacterSelectionButtons.Count - 1)
            {
                ScaleUpCharacterSelectionButton(m_CharacterSelectionButtons[iCount].gameObject, true);
            }
            else
            {
                ScaleUpCharacterSelectionButton(m_CharacterSelectionButtons[iCount].gameObject);
            }

            yield return new WaitForSeconds(0.15f);
        }
    }

    private void ScaleUpCharacterSelectionButton(GameObject button, bool isLastButton = false)
    {
        // Tweens to the shared final scale over 0.5 s with a bounce, enlarged by 1.15 on every
        // ratio except iPad_4_3.
        Tweener tweener = button.transform.DOScale(MainMenuContext.CHARACTER_SELECTION_BUTTON_FINAL_SCALE * ((ScaleToDevice.ScreenRatio == ScaleToDevice.eScreenRatio.iPad_4_3) ? 1f : BUTTON_DEVICE_SCALE_RATIO),
                                                  0.5f).SetEase(Ease.OutBounce);

        if (isLastButton)
        {
            tweener.OnComplete(EndIntroSequence);
        }
    }

    /// <summary>
    /// Runs after the rollout animations. It closes the projector, moves the light spots offscreen
    /// and zooms the main camera to ortho size 83 over 1.5 s after a 0.5 s delay.
    /// </summary>
    private void ZoomIntoPortal()
    {
        AudioClip zoomIn = AudioManager.Instance.GetSFXClip("TRR_MM_ZoomIN");
        AudioManager.Instance.PlaySFX(zoomIn, 0.5f);

        CurrentMainMenuContext.TransitionProjectorDisasterScreen(false, 0.2f);
        CurrentMainMenuContext.SelectedDisasterScene.StopAnimatedElementsIntroSequence(CurrentMainMenuContext.SelectedDisasterScene.DisplayedCityStatus.m_CurrentMissionType);
        CurrentMainMenuContext.ActiveLightSpotConfiguration.TransitionOffscreen(ZOOM_DURATION, 0.5f, Ease.InQuart);

        CameraManager.Instance.MainCamera.DOOrthoSize(ZOOM_ORTHO + 8.0f, ZOOM_DURATION).SetEase(Ease.InQuart).SetDelay(0.5f).OnComplete(() =>
        {
            // Subscribed before EndOutroSequence triggers the scene load, so the loading-screen
            // event that follows is not missed.
            FlowManager.Instance.OnLoadingScreenShown += OnLoadingScreenShown;
            EndOutroSequence();
        });
    }

    /// <summary>
    /// One-shot handler: it unsubscribes itself, then restores the camera size saved in Awake so
    /// the menu camera is back to normal behind the loading screen.
    /// </summary>
    private void OnLoadingScreenShown()
    {
        FlowManager.Instance.OnLoadingScreenShown -= OnLoadingScreenShown;
        CameraManager.Instance.MainCamera.orthographicSize = m_OriginalOrthoSize;
    }

    /// <summary>
    /// Marks a backward exit and retargets the next state. m_IsDone is set only when the projector
    /// has closed, and OnEnd then sees m_GoingBack and runs ResetState.
    /// </summary>
    private void BackButtonToDisasterSelectState()
    {
        m_GoingBack = true;
        m_NextStateID = eMainMenuStateId.DISASTER_MENU_STATE;

        StopAllHints();
        m_HintTimer.Stop();

        CurrentMainMenuContext.TransitionProjectorDisasterScreen(false, 0.2f, delegate()
        {
            m_IsDone = true;
        });

        VOController.StopAllVoiceOvers();

        // Unbinding the back key prevents a second press from running this again while the
        // projector closes.
        FlowManager.Instance.OnBackButtonPressed = null;
    }

    /// <summary>
    /// Bound only while the countdown shows: it removes the oldest placed bot, freeing a spot, so
    /// UpdateCheckMarkPanelStatus hides the countdown and rebinds the back key to disaster
    /// selection.
    /// </summary>
    private void BackButtonDuringCountdown()
    {
        CharacterLightSpotButton lightSpotButton = m_OrderedLightSpotButtons[0];

        if (lightSpotButton != null)
        {
            GetCharacterSelectionButtonByType(lightSpotButton.CharacterType).SetCharacterPortrait(false);

            lightSpotButton.RemoveBot();

            // Last bot leaves the light button, so make sure to remove the video for that light stop from the projector
            m_OrderedLightSpotButtons[m_OrderedLightSpotButtons.Count - 1].DeactivateMission();

            m_OrderedLightSpotButtons.Remove(lightSpotButton);
        }

        UpdateCheckMarkPanelStatus();
    }
    #endregion
}
