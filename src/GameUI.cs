/*
 * Lazily created singleton HUD that owns the life, mission, pause and power meter panels, the
 * touch controller and the on-hit effects. Initialize must run first: it builds the mission panel
 * and its pool, sets panel durations, and fills the key-to-panel dictionary that ShowPanel, Shake
 * and SwitchMissionPanels read. It also wires the current character's swipes and meter-full
 * callback. Switching between robot and special layouts goes through a CLOSED/ROBOT/SPECIAL state
 * and a timer whose completion, OnPanelGroupClosed, returns to CLOSED and runs one queued
 * continuation. A life loss plays lightning, shakes visible panels and fades a hurt underlay in
 * and out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// The layout the HUD is in. CLOSED is the state reached when the switch timer finishes, and
    /// the robot or special layout is applied only from CLOSED.
    /// </summary>
    public enum eGameUIState
    {
        CLOSED,
        ROBOT,
        SPECIAL
    }

    #region Delegates
    public delegate void OnGameUIShowed();

    public OnGameUIShowed m_OnGameUIShowed;

    public delegate void OnGameUIHidden();

    public OnGameUIHidden m_OnGameUIHidden;

    #endregion

    #region Constants
    /// <summary>
    /// The hurt underlay fades from 0 to 0.45 alpha in 0.1 seconds and back in another 0.1, 0.2
    /// seconds in all.
    /// </summary>
    protected const float HURT_QUAD_MIN_ALPHA = 0.0f;
    protected const float HURT_QUAD_MAX_ALPHA = 0.45f;
    protected const float HURT_QUAD_DURATION = 0.1f;

    // Building
    protected const string PREFAB_PATH = "Prefabs/UI/InGameUI/GameUI";

    /// <summary>
    /// Shared by each panel's animation and by m_AnimationTimer, so the switch timer lasts as long
    /// as a panel animation.
    /// </summary>
    protected const float PANEL_ANIMATION_DURATION = 0.5f;

    protected const string LANE_BUTTON_PREFIX = "LaneButton_";

    protected const string LANE_BUTTON_TRUCK_SUFFIX = "_Truck";

    protected const string LANE_BUTTON_CHANGE_LANE = "LaneButtonChangeLane";

    protected const string ACTION_BUTTON_JUMP = "Action_Jump";

    protected const string ACTION_BUTTON_ACTION = "Action_Action";

    protected const string POWER_UP_BUTTON_PREFIX = "PowerUpButton";

    protected const string POWER_UP_BUTTON_SUFFIX = "_Up";

    protected const string MISSION_PANELS_PREFAB_BASE = "Prefabs/UI/InGameUI/MissionPanels/";

    // Shake params
    protected const float PANEL_SHAKE_DURATION = 0.8f;

    protected readonly Vector3 PANEL_SHAKE_AMOUNT = new Vector3(10, 10, 0);

    /// <summary>
    /// File names appended to MISSION_PANELS_PREFAB_BASE. Every game type passed to
    /// InitializeMissionPanel or LoadMissionPanel must be a key here, or the lookup throws
    /// KeyNotFoundException, which is why Initialize remaps BASE.
    /// </summary>
    protected readonly Dictionary<GameEnums.eGameType, string> MISSION_PANELS_PREFAB_PATHS = new Dictionary<GameEnums.eGameType, string> {
        { GameEnums.eGameType.FTUX, "FtuxMissionUIPanel" },
        { GameEnums.eGameType.RESCUE_STRAGGLERS, "RescueMissionPanel" },
        { GameEnums.eGameType.CATCH_BADDIES, "CatchBaddiesMissionPanel" },
        { GameEnums.eGameType.EVACUATE_CITY, "CivilianMissionPanel" },
        { GameEnums.eGameType.MORBOT_KING, "MorbotMissionPanel" },
        { GameEnums.eGameType.MORBOT_LEADER, "MorbotLeaderMissionPanel" },
        { GameEnums.eGameType.MOROCCO_ESCAPE, "MoroccoEscapePanel" },
        { GameEnums.eGameType.DISASTER_MACHINE, "DisasterMachineMissionPanel" },
        { GameEnums.eGameType.SPECIAL_EVENT, "SpecialEventMissionPanel" }
    };

    /// <summary>
    /// Panels shaken on hit and by Shake. ACTION_PANEL and LANE_PANEL have no dictionary entries,
    /// so ShowPanel calls with those keys do nothing.
    /// </summary>
    protected readonly List<GameEnums.eGameUIPanel> m_PanelKeys = new List<GameEnums.eGameUIPanel> {
        GameEnums.eGameUIPanel.LIFE_PANEL,
        GameEnums.eGameUIPanel.MISSION_PANEL,
        GameEnums.eGameUIPanel.PAUSE_PANEL,
        GameEnums.eGameUIPanel.POWER_METER_PANEL
    };
    #endregion

    // Show/Hide fields
    #region UI Panels Fields

    [Header("UI Panels")]

    [SerializeField]
    protected MeterUIPanel m_PowerMeterPanel = null;

    [SerializeField]
    protected PausePanel m_PausePanel = null;

    [SerializeField]
    protected LifeUIPanel m_LifePanel = null;

    [SerializeField]
    protected Transform m_MissionPanelAnchor = null;
    #endregion
    #region Touch Control Fields

    [Header("Touch Controller")]

    // Input handling.
    [SerializeField]
    protected GameTouchController m_GameTouchController = null;
    #endregion
    #region FX Fields
    [Header("FX")]

    [SerializeField]
    protected AnimationDataController m_LightningEffect = null;

    [SerializeField]
    protected Renderer m_HurtUnderlay = null;

    protected AnimationDataController.PlayerAnimationData m_LightningAnimation = null;
    #endregion

    protected MissionUIPanel m_MissionPanel;
    /// <summary>
    /// Holds the primary mission panel plus the extras loaded for the game type;
    /// SwitchMissionPanels selects from it by GameType.
    /// </summary>
    protected List<MissionUIPanel> m_MissionPanelPool = new List<MissionUIPanel>();

    protected static GameUI m_Instance;
    protected Timer m_AnimationTimer;
    protected eGameUIState m_CurrentState;
    protected GameEnums.eCharacters m_CurrentCharacter;
    /// <summary>
    /// Run once by OnPanelGroupClosed and then cleared, so each layout switch queues at most one
    /// follow-up.
    /// </summary>
    protected System.Action m_OnPanelAnimationComplete;

    protected Dictionary<GameEnums.eGameUIPanel, GameUIPanel> m_PanelsTranslator;

    #region Properties
    public static GameUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // First access loads the prefab from Resources and parents it under the current
                // flow view; later accesses reuse it. Because a destroyed Unity object compares
                // equal to null, access after destruction builds a fresh instance.
                m_Instance = GameUI.Instantiate(Resources.Load<GameUI>(PREFAB_PATH));

                // Ensure that it is a child of currently active flow screen.
                m_Instance.transform.parent = FlowManager.Instance.CurrentView.gameObject.transform;
            }

            return m_Instance;
        }
    }

    public GameTouchController TouchController
    {
        get { return m_GameTouchController; }
    }

    public MissionUIPanel MissionUIPanel
    {
        get { return m_MissionPanel; }
    }

    public MeterUIPanel EnergonMeterUI
    {
        get { return m_PowerMeterPanel; }
    }

    public LifeUIPanel LifeUI
    {
        get { return m_LifePanel; }
    }

    public PausePanel PausePanel
    {
        get { return m_PausePanel; }
    }
    #endregion

    protected void OnDestroy()
    {
        // Releases the touch registration made through InitializeInput.
        m_GameTouchController.CleanUp();

        m_OnPanelAnimationComplete = null;
    }

    protected void Update()
    {
        if (m_AnimationTimer != null)
        {
            m_AnimationTimer.Update();
        }
    }

    public void Initialize(GameEnums.eGameType gameType, GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        m_CurrentCharacter = character;

        // For tutorial, since it doesn't have a mission panel.
        if (m_MissionPanel == null)
        {
            // Only the first Initialize builds the mission panel and pool; later calls keep them.
            // BASE has no prefab entry, so it uses the RESCUE_STRAGGLERS panel and its extras.
            if (gameType == GameEnums.eGameType.BASE)
            {
                gameType = GameEnums.eGameType.RESCUE_STRAGGLERS;
            }

            InitializeMissionPanel(gameType, character, level);
        }

        m_PowerMeterPanel.m_AnimationDuration = PANEL_ANIMATION_DURATION;
        m_MissionPanel.m_AnimationDuration = PANEL_ANIMATION_DURATION;
        m_PausePanel.m_AnimationDuration = PANEL_ANIMATION_DURATION;
        m_LifePanel.m_AnimationDuration = PANEL_ANIMATION_DURATION;

        // A new timer is made on each call; its completion callback is set later by the
        // layout-switch methods.
        m_AnimationTimer = new Timer(PANEL_ANIMATION_DURATION);

        m_CurrentState = eGameUIState.CLOSED;

        // Built after the mission panel exists, so MISSION_PANEL maps to the real panel.
        InitializePanelDictionary();

        // Without a gameplay context, the swipe and meter-full callbacks stay unset until
        // SwitchCharacter wires them.
        if (GamePlayContext.Instance != null)
        {
            SetOnMeterFullDelegate(GamePlayContext.Instance.CurrentCharacter.OnSpecialModeActivated);

            InitializeInput(GamePlayContext.Instance.CurrentCharacter);
        }

        if (m_LightningEffect != null)
        {
            m_LightningEffect.gameObject.SetActive(false);

            if (m_LightningAnimation == null)
            {
                m_LightningAnimation = new AnimationDataController.PlayerAnimationData("PLay", false, false, 1f, 0f);
            }
        }

        // Opacity changes go to this new material built from the current one, not to the material
        // it was made from.
        m_HurtUnderlay.material = new Material(m_HurtUnderlay.material);
        SetHurtUnderlayOpacity(HURT_QUAD_MIN_ALPHA);
    }

    /// <summary>
    /// Displays all GameUIs.
    /// </summary>
    public void ShowAllGameUI()
    {
        gameObject.SetActive(true);
        ShowRobotUI();
        ShowPanel(GameEnums.eGameUIPanel.POWER_METER_PANEL, true);
        ShowPanel(GameEnums.eGameUIPanel.MISSION_PANEL, true);
        ShowPanel(GameEnums.eGameUIPanel.PAUSE_PANEL, true);
        // No life panel is shown in MOROCCO_ESCAPE levels.
        if (DisasterManager.Instance.CurrentLevelData.GameType != GameEnums.eGameType.MOROCCO_ESCAPE)
        {
            ShowPanel(GameEnums.eGameUIPanel.LIFE_PANEL, true);
        }
        m_GameTouchController.gameObject.SetActive(true);
    }

    public void HideAllGameUI()
    {
        ShowPanel(GameEnums.eGameUIPanel.ACTION_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.LANE_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.POWER_METER_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.MISSION_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.PAUSE_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.LIFE_PANEL, false);
    }

    /// <summary>
    /// Setup for UIs when character objective is accomplished.
    /// </summary>
    public void OnCharacterObjectiveAccomplished()
    {
        ShowPanel(GameEnums.eGameUIPanel.ACTION_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.LANE_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.POWER_METER_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.PAUSE_PANEL, false);
        ShowPanel(GameEnums.eGameUIPanel.LIFE_PANEL, false);

        // The mission panel stays visible while touch input is switched off along with the
        // controller's object.
        m_GameTouchController.gameObject.SetActive(false);
    }

    public void HideMissionPanel()
    {
        ShowPanel(GameEnums.eGameUIPanel.MISSION_PANEL, false);
        m_OnPanelAnimationComplete = null;
        // With no continuation queued, the timer's completion only sets CLOSED and raises
        // m_OnGameUIHidden.
        m_AnimationTimer.m_OnDone = OnPanelGroupClosed;
        m_AnimationTimer.Start();
    }

    /// <summary>
    /// Animates out the GameUI for the given character/dino mode. Calls this.ShowRobotUI on complete.
    /// </summary>
    public void ShowRobotUI(bool isRobot = true)
    {
        // From CLOSED the layout switches to ROBOT at once. From SPECIAL it queues a call to
        // itself and starts the timer. When the timer is done, OnPanelGroupClosed sets CLOSED,
        // raises m_OnGameUIHidden, then runs the queued call, which now takes the first branch. In
        // ROBOT nothing happens.
        if (m_CurrentState == eGameUIState.CLOSED)
        {
            m_CurrentState = eGameUIState.ROBOT;
        }
        // If we are a Dino, animate out the dinosaur UI, and then call ourselves.
        else if (m_CurrentState == eGameUIState.SPECIAL)
        {
            m_OnPanelAnimationComplete = delegate()
            {
                ShowRobotUI();
            };
            m_AnimationTimer.m_OnDone = OnPanelGroupClosed;
            m_AnimationTimer.Start();
        }
    }

    /// <summary>
    /// Animates out the current GameUI, then calls this.ShowDinoBotUI on complete.
    /// </summary>
    public void ShowDinoBotUI()
    {
        // Mirrors ShowRobotUI. Only from CLOSED does it enter SPECIAL and notify the meter and
        // mission panels; from ROBOT it waits out the timer and retries.
        if (m_CurrentState == eGameUIState.CLOSED)
        {
            m_CurrentState = eGameUIState.SPECIAL;

            // NOTE: Show left sprite when going into dino mode.
            m_PowerMeterPanel.OnCharacterInSpecialMode();

            m_MissionPanel.OnCharacterInSpecialMode();
        }
        // If we are a Robot, animate out the robot UI, and then call ourselves.
        else if (m_CurrentState == eGameUIState.ROBOT)
        {
            m_OnPanelAnimationComplete = ShowDinoBotUI;
            m_AnimationTimer.m_OnDone = OnPanelGroupClosed;
            m_AnimationTimer.Start();
        }
    }

    public void SwitchCharacter(Character nextCharacter)
    {
        // Input and meter-full callbacks are rewired to the new character before the panels are
        // refreshed.
        m_CurrentCharacter = nextCharacter.CharacterId;
        InitializeInput(nextCharacter);
        SetOnMeterFullDelegate(nextCharacter.OnSpecialModeActivated);
        m_LifePanel.UpdateLifeCount(GamePlayContext.Instance.CurrentCharacter.LivesLeft);
        m_MissionPanel.ResetMission(false);
        InitializePowerMeter();
    }

    public void ShowPanel(GameEnums.eGameUIPanel panelKey, bool show, UIPanel.PanelAnimationCompleteDelegate onComplete = null)
    {
        // Keys without an entry are ignored. onComplete replaces the panel's completion delegate,
        // so a default null call also drops anything added through AddPanelDelegate.
        if (m_PanelsTranslator.ContainsKey(panelKey))
        {
            UIPanel panel = m_PanelsTranslator[panelKey];
            if (panel != null)
            {
                panel.PanelAnimationComplete = onComplete;
                if (show)
                {
                    // Showing any panel reactivates the whole HUD object first.
                    gameObject.SetActive(true);
                    panel.Show();
                }
                else
                {
                    panel.Hide();
                }
            }
        }
    }

    public void UpdateLifeCount(int newLifeCount)
    {
        // A hit has been taken when new life count is smaller than last life count.
        if (m_LifePanel.LastLifeCount > newLifeCount && !GamePlayContext.Instance.CurrentCharacter.FtuxInvincible)
        {
            PlayOnHitFX();
        }

        // LastLifeCount is compared above, before this call updates it. For example, going from 3
        // to 2 plays the hit effect, while 3 to 3 or 2 to 3 does not.
        m_LifePanel.UpdateLifeCount(newLifeCount);
        m_MissionPanel.OnCharacterHit(newLifeCount);
    }

    public void AddPanelDelegate(GameEnums.eGameUIPanel panelKey, UIPanel.PanelAnimationCompleteDelegate onComplete)
    {
        if (m_PanelsTranslator.ContainsKey(panelKey))
        {
            UIPanel panel = m_PanelsTranslator[panelKey];
            if (panel != null)
            {
                // Appends to the delegate; the next ShowPanel on this key replaces it.
                panel.PanelAnimationComplete += onComplete;
            }
        }
    }

    public void ClearDelegate(GameEnums.eGameUIPanel panelKey)
    {
        if (m_PanelsTranslator.ContainsKey(panelKey))
        {
            UIPanel panel = m_PanelsTranslator[panelKey];
            if (panel != null)
            {
                panel.PanelAnimationComplete = null;
            }
        }
    }

    public void UpdateMission(float progressionRatio, int livesLeft = 0, CivilianContext civilian = null)
    {
        if (m_MissionPanel != null)
        {
            m_MissionPanel.UpdateMission(progressionRatio, livesLeft, civilian);
        }
    }

    public void ResetMission()
    {
        if (m_MissionPanel != null)
        {
            m_MissionPanel.ResetMission(false);
            // Starts the mission over at zero progress with full lives.
            m_MissionPanel.UpdateMission(0.0f, GameConstants.CHARACTER_MAX_LIVES);
        }
    }

    public void StopPowerMeterDepletion()
    {
        m_PowerMeterPanel.OnSpecialDone();
    }

    public void Shake()
    {
        for (int i = 0; i < m_PanelKeys.Count; i++)
        {
            ShakePanel(m_PanelsTranslator[m_PanelKeys[i]]);
        }
    }

    public void SwitchMissionPanels(GameEnums.eGameType newMissionPanelGameType, bool showImmediately, bool resetNewPanel = true)
    {
        // The old panel is hidden first; m_PanelsTranslator still maps MISSION_PANEL to the
        // current panel until the new one is chosen.
        if (!m_MissionPanel.IsHidden)
        {
            m_MissionPanel.Hide(true, true);
        }

        // Set a new this.m_MissionPanel.
        m_MissionPanel = null;
        // The first pooled panel whose GameType matches wins. The type must be one that
        // InitializeMissionPanel loaded, since a miss leaves m_MissionPanel null and the Show or
        // Hide below would throw.
        for (int i = 0; i < m_MissionPanelPool.Count; i++)
        {
            if (m_MissionPanelPool[i].GameType == newMissionPanelGameType)
            {
                m_MissionPanel = m_MissionPanelPool[i];
                break;
            }
        }

        // Later ShowPanel, Shake and hit effects now target the new panel.
        m_PanelsTranslator[GameEnums.eGameUIPanel.MISSION_PANEL] = m_MissionPanel;

        if (showImmediately)
        {
            m_MissionPanel.Show();
        }
        else
        {
            m_MissionPanel.Hide();
        }

        if (resetNewPanel)
        {
            m_MissionPanel.ResetMission(false);
        }
    }

    protected void SetHurtUnderlayOpacity(float opacity)
    {
        // Color is a struct, so it is copied, changed and written back.
        Color color = m_HurtUnderlay.material.color;
        color.a = opacity;
        m_HurtUnderlay.material.color = color;
    }

    protected void StartHurtQuadAnimation()
    {
        // iTween calls SetHurtUnderlayOpacity on this object by name with each interpolated alpha,
        // then calls OnHurtQuadFull, which runs the reverse fade. Renaming either method breaks
        // the chain.
        Hashtable hurtQuadTweenArgs = new Hashtable();
        hurtQuadTweenArgs.Add("from", HURT_QUAD_MIN_ALPHA);
        hurtQuadTweenArgs.Add("to", HURT_QUAD_MAX_ALPHA);
        hurtQuadTweenArgs.Add("time", HURT_QUAD_DURATION);
        hurtQuadTweenArgs.Add("onUpdate", "SetHurtUnderlayOpacity");
        hurtQuadTweenArgs.Add("oncomplete", "OnHurtQuadFull");
        iTween.ValueTo(gameObject, hurtQuadTweenArgs);
    }

    protected void OnHurtQuadFull()
    {
        Hashtable hurtQuadTweenArgs = new Hashtable();
        hurtQuadTweenArgs.Add("from", HURT_QUAD_MAX_ALPHA);
        hurtQuadTweenArgs.Add("to", HURT_QUAD_MIN_ALPHA);
        hurtQuadTweenArgs.Add("time", HURT_QUAD_DURATION);
        hurtQuadTweenArgs.Add("onUpdate", "SetHurtUnderlayOpacity");
        hurtQuadTweenArgs.Add("oncomplete", "OnHurtQuadEmpty");
        iTween.ValueTo(gameObject, hurtQuadTweenArgs);
    }

    /// <summary>
    /// Named as the fade-out's completion target; nothing follows the fade.
    /// </summary>
    protected void OnHurtQuadEmpty()
    {
    }

    protected void PlayOnHitFX()
    {
        // The whole hit effect, including the shakes and the underlay fade, needs
        // m_LightningEffect assigned.
        if (m_LightningEffect != null)
        {
            m_LightningEffect.gameObject.SetActive(true);
            m_LightningEffect.PlayAnimation(m_LightningAnimation, null, true);

            for (int i = 0; i < m_PanelKeys.Count; i++)
            {
                ShakePanel(m_PanelsTranslator[m_PanelKeys[i]]);
            }

            StartHurtQuadAnimation();
        }
    }

    protected void ShakePanel(GameUIPanel panel)
    {
        // Shake only for visible panels and panels which aren't already changing position with an animation.
        if (!panel.IsHidden && !panel.IsAnimationPlaying)
        {
            panel.transform.DOShakePosition(PANEL_SHAKE_DURATION, PANEL_SHAKE_AMOUNT);
        }
    }

    protected void InitializeMissionPanel(GameEnums.eGameType gameType, GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        // Instantiate mission panels.
        string panelPath = MISSION_PANELS_PREFAB_BASE + MISSION_PANELS_PREFAB_PATHS[gameType];

        // For example, FTUX resolves to MISSION_PANELS_PREFAB_BASE followed by FtuxMissionUIPanel.
        m_MissionPanel = MissionUIPanel.Instantiate(Resources.Load<MissionUIPanel>(panelPath));
        // Assigning transform.parent keeps the world position, so local position and scale are
        // reset below to sit on the anchor.
        m_MissionPanel.transform.parent = m_MissionPanelAnchor.transform;

        // Reposition panel.
        m_MissionPanel.transform.localPosition = Vector3.zero;
        m_MissionPanel.transform.localScale = Vector3.one;

        m_MissionPanel.InitializeMission(character, level);

        // Add current panel to pool.
        m_MissionPanelPool.Add(m_MissionPanel);

        // Add all panels that should be contained in this game.
        switch (gameType)
        {
            // Extra panels are loaded for these types so SwitchMissionPanels can select them;
            // other types get only the primary panel.
            case GameEnums.eGameType.RESCUE_STRAGGLERS:
                LoadMissionPanel(GameEnums.eGameType.EVACUATE_CITY);
                LoadMissionPanel(GameEnums.eGameType.SPECIAL_EVENT);
                break;
            case GameEnums.eGameType.CATCH_BADDIES:
                LoadMissionPanel(GameEnums.eGameType.MORBOT_LEADER);
                break;
            case GameEnums.eGameType.EVACUATE_CITY:
                LoadMissionPanel(GameEnums.eGameType.SPECIAL_EVENT);
                break;
            case GameEnums.eGameType.DISASTER_MACHINE:
                LoadMissionPanel(GameEnums.eGameType.MORBOT_LEADER);
                break;
        }
    }

    protected void InitializePanelDictionary()
    {
        // A fresh dictionary on each call, so a repeated Initialize does not hit duplicate keys in
        // Add.
        m_PanelsTranslator = new Dictionary<GameEnums.eGameUIPanel, GameUIPanel>();

        m_PanelsTranslator.Add(GameEnums.eGameUIPanel.LIFE_PANEL, m_LifePanel);
        m_PanelsTranslator.Add(GameEnums.eGameUIPanel.MISSION_PANEL, m_MissionPanel);
        m_PanelsTranslator.Add(GameEnums.eGameUIPanel.PAUSE_PANEL, m_PausePanel);
        m_PanelsTranslator.Add(GameEnums.eGameUIPanel.POWER_METER_PANEL, m_PowerMeterPanel);
    }

    protected void InitializePowerMeter()
    {
        m_PowerMeterPanel.InitializePowerMeter();
        UpdateMeterIconCharacter();
    }

    protected void UpdateMeterIconCharacter()
    {
        m_PowerMeterPanel.SetButtonIcon(POWER_UP_BUTTON_PREFIX +
            GenericFunctions.GetTransformerNameFromEnum(m_CurrentCharacter) + POWER_UP_BUTTON_SUFFIX);
    }

    protected void OnPanelGroupClosed()
    {
        // CLOSED is set before the continuation runs, so a queued ShowRobotUI or ShowDinoBotUI
        // takes its CLOSED branch instead of starting the timer again.
        m_CurrentState = eGameUIState.CLOSED;

        if (m_OnGameUIHidden != null)
        {
            m_OnGameUIHidden();
        }

        if (m_OnPanelAnimationComplete != null)
        {
            m_OnPanelAnimationComplete();
            m_OnPanelAnimationComplete = null;
        }
    }

    /// <summary>
    /// Sets the delegates for the special button.
    /// </summary>
    /// <returns>void</returns>
    /// <param name="onDown">On down.</param>
    /// <param name="onRelease">On release.</param>
    protected void SetSpecialButtonDelegates(System.Action onDown, System.Action onRelease)
    {
        m_PowerMeterPanel.m_OnButtonDown = onDown;
        m_PowerMeterPanel.m_OnButtonReleased = onRelease;
    }

    protected void SetOnMeterFullDelegate(System.Action onMeterFull)
    {
        if (this.m_PowerMeterPanel != null)
        {
            m_PowerMeterPanel.OnMeterFull = onMeterFull;
        }
    }

    /// <summary>
    /// Maps input methods to corresponding delegates in the aggregator.
    /// </summary>
    private void InitializeInput(Character character)
    {
        // No tap callback is passed; only swipes reach the character.
        m_GameTouchController.Initialize(null, character.OnSwipeUp, character.OnSwipeDown, character.OnSwipeRight);
    }

    private void LoadMissionPanel(GameEnums.eGameType gameType)
    {
        MissionUIPanel additionalMissionPanel = MissionUIPanel.Instantiate(Resources.Load<MissionUIPanel>(MISSION_PANELS_PREFAB_BASE + MISSION_PANELS_PREFAB_PATHS[gameType]));
        additionalMissionPanel.transform.parent = m_MissionPanelAnchor.transform;
        // Unlike the primary panel, these extra panels are not given InitializeMission here.
        additionalMissionPanel.transform.Reset();
        m_MissionPanelPool.Add(additionalMissionPanel);
    }
}
