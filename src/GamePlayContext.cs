using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one game: loads the mission, sets up the two lanes and the characters of the level data,
/// then goes through its play states (intro, play, tag team, outro). Game types derive from it and
/// override the virtual hooks.
/// </summary>
public class GamePlayContext : Context
{
    #region Members

    protected const string CHARACTER_PREFAB_PATH = "Prefabs/Game/Characters/";
    protected const string SEQUENCE_DATA_PATH = "Data/SequenceData/";
    protected const string SEQUENCE_DATA_SUFFIX = "Mission";
    protected const string LEVEL_LAYOUT_PATH = "Prefabs/Game/LevelLayouts/";
    protected const string FAIL_POPUP_ACTION = "GO_TO_FAIL_POPUP";

    protected static GamePlayContext m_Instance;

    [SerializeField]
    protected Lane m_TopLane;
    [SerializeField]
    protected Lane m_BottomLane;
    [SerializeField]
    [TypeSafeEnum(typeof(eGamePlayStateID))]
    protected string m_StartStateId = eGamePlayStateID.INTRO;

    protected List<Character> m_Characters = new List<Character>();
    protected Character m_PreviousCharacter;
    protected int m_CurrentCharacterIndex;
    protected Mission m_ActiveMission;
    protected Lane m_CurrentLane;
    protected Lane m_NextLane;
    protected GameEnums.eLevel m_CurrentLevel = GameEnums.eLevel.NONE;
    protected GameEnums.eGameType m_GameType = GameEnums.eGameType.NONE;
    protected IntroPanelController m_IntroPanelController = new IntroPanelController();
    protected bool m_IsRunOver;
    // The saved civilians ride in the cockpit and react to the bot's hits and special mode.
    protected List<CivilianContext> m_SavedCivilians = new List<CivilianContext>();

    #endregion

    #region Properties / Accessors

    public static GamePlayContext Instance
    {
        get { return m_Instance; }
    }

    public Character CurrentCharacter
    {
        get { return (m_CurrentCharacterIndex >= 0 && m_CurrentCharacterIndex < m_Characters.Count) ? m_Characters[m_CurrentCharacterIndex] : null; }
    }

    public Character PreviousCharacter
    {
        get { return m_PreviousCharacter; }
    }

    public List<Character> Characters
    {
        get { return m_Characters; }
    }

    public int CurrentCharacterIndex
    {
        get { return m_CurrentCharacterIndex; }
    }

    public Lane CurrentLane
    {
        get { return m_CurrentLane; }
        set { m_CurrentLane = value; }
    }

    public Mission ActiveMission
    {
        get { return m_ActiveMission; }
    }

    public GameEnums.eLevel CurrentLevel
    {
        get { return m_CurrentLevel; }
    }

    public GameEnums.eGameType GameType
    {
        get { return m_GameType; }
    }

    public IntroPanelController IntroPanelController
    {
        get { return m_IntroPanelController; }
    }

    /// <summary>
    /// The play-state type (mission, special event, leader fight) of the current character.
    /// </summary>
    public GameEnums.ePlayStateType CurrentPlayStateType
    {
        get
        {
            List<GameEnums.ePlayStateType> playStates = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes;
            return (playStates != null && m_CurrentCharacterIndex < playStates.Count) ? playStates[m_CurrentCharacterIndex] : GameEnums.ePlayStateType.MISSION;
        }
    }

    public bool IsLastCharacter
    {
        get { return m_CurrentCharacterIndex >= m_Characters.Count - 1; }
    }

    #endregion

    #region Unity Life Cycle

    protected override void Awake()
    {
        m_Instance = this;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Called by the game scene once the context is placed: everything the track and the HUD read
    /// (mission, lanes, characters) is ready before the first state begins.
    /// </summary>
    public virtual void Init()
    {
        m_Instance = this;

        CurrentLevelData levelData = SingletonComponent<DisasterManager>.Instance.CurrentLevelData;
        m_CurrentLevel = levelData.CityType;
        m_GameType = levelData.GameType;
        m_CurrentCharacterIndex = levelData.CurrentCharacterIndex;
        m_IsRunOver = false;

        LoadMission();
        // The track follows the difficulty of this mission, lowered after repeated failures.
        m_ActiveMission.Difficulty = ProgressionTracker.GetDifficulty(m_CurrentLevel, levelData.CurrentMissionIndex);
        LoadLevelLayout();
        SetLanes();
        CreateCharacters(levelData.Characters);

        // The specials of the team are pooled before any of them can be used.
        if (SpecialPoolController.Instance != null)
        {
            SpecialPoolController.Instance.Initialize(levelData.Characters);
        }

        GameUI.Instance.Initialize(m_GameType, CurrentCharacter.CharacterId, m_CurrentLevel);
        SequenceController.Instance.InitLevel();

        DoCustomInit();

        SetCurrentState(m_StartStateId);
    }

    /// <summary>
    /// Restart from the pause or fail popup: the level is rebuilt from the level data the game
    /// scene has just restored.
    /// </summary>
    public virtual void ResetGameLevel()
    {
        PauseManager.Instance.Resume();
        // The pause menu stopped time; the level starts again at normal speed with an empty meter.
        SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1.0f, 0.0f);
        CollectableCounter.Instance.Set(0);
        GameUI.Instance.StopPowerMeterDepletion();

        // An abandoned run counts as a failed attempt; a lost one was counted when it ended.
        if (!m_IsRunOver)
        {
            TrackAttempt();
        }

        if (m_CurrentState != null)
        {
            m_CurrentState.OnEnd();
            m_CurrentState = null;
        }

        SpeedController.Instance.SetSpeedMultiplier(0f, 0f, DG.Tweening.Ease.Linear, true);

        // The whole gameplay tree is recreated from its prefab, as the track's pools are built once.
        for (int i = 0; i < m_Characters.Count; i++)
        {
            if (m_Characters[i] != null)
            {
                Destroy(m_Characters[i].gameObject);
            }
        }
        m_Characters.Clear();
        m_PreviousCharacter = null;

        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentCharacterIndex = 0;

        // The old tree stops at once and is gone by the next frame, when the new one starts, so
        // the track's singletons find the new controllers.
        gameObject.SetActive(false);
        GamePlayContext copy = Instantiate(Resources.Load<GameObject>(PrefabPath(m_GameType))).GetComponent<GamePlayContext>();
        copy.transform.parent = transform.parent;
        copy.transform.localPosition = transform.localPosition;
        Destroy(gameObject);

        copy.StartCoroutine(copy.InitNextFrame());
    }

    public Lane GetNextLane()
    {
        return m_CurrentLane == m_TopLane ? m_BottomLane : m_TopLane;
    }

    /// <summary>
    /// During a lane change the lane being moved to counts, so hazards on it already hit.
    /// </summary>
    public Lane GetCurrentOrNextLane()
    {
        return m_NextLane != null ? m_NextLane : m_CurrentLane;
    }

    public void InitChangeLane()
    {
        m_NextLane = GetNextLane();
    }

    /// <summary>
    /// Halfway through the lane change the character belongs to the new lane.
    /// </summary>
    public void ChangeLane()
    {
        if (m_NextLane == null)
        {
            m_NextLane = GetNextLane();
        }

        m_CurrentLane.SetShadow(false);
        m_CurrentLane = m_NextLane;
        m_CurrentLane.SetShadow(true);

        SequenceController.Instance.EnableLane(m_CurrentLane.LaneType);
        LaneColoringController.Instance.UpdateMaterials(m_CurrentLane.LaneType);
        SpecialEventController.Instance.OnCharacterChangeLane(m_CurrentLane.LaneType);
    }

    public void OnLaneChangeCompleted()
    {
        m_NextLane = null;
    }

    public void DestroyPreviousCharacter()
    {
        if (m_PreviousCharacter != null)
        {
            Destroy(m_PreviousCharacter.gameObject);
            m_PreviousCharacter = null;
        }
    }

    public virtual void OnCivilianSaved(CivilianContext civilian)
    {
        // A pooled civilian comes back saved again when the track reuses it.
        if (!m_SavedCivilians.Contains(civilian))
        {
            m_SavedCivilians.Add(civilian);
        }
        GamePlayState playState = m_CurrentState as GamePlayState;
        if (playState != null)
        {
            playState.OnCivilianSaved(civilian);
        }
    }

    /// <summary>
    /// The current character finished its part: the next one comes out of a portal, or the run
    /// ends with the outro. A lost run waits for the fail popup's answer.
    /// </summary>
    public virtual void OnCharacterObjectiveAccomplished()
    {
        if (m_IsRunOver)
        {
            return;
        }

        if (IsLastCharacter)
        {
            SetCurrentState(eGamePlayStateID.OUTRO);
        }
        else
        {
            SwitchToNextCharacter();
        }
    }

    /// <summary>
    /// The next character of the team takes over on the current lane; the previous one jumps into
    /// a portal and is destroyed when it is through.
    /// </summary>
    public virtual void SwitchToNextCharacter()
    {
        m_PreviousCharacter = CurrentCharacter;
        m_CurrentCharacterIndex++;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentCharacterIndex = m_CurrentCharacterIndex;

        if (m_PreviousCharacter != null)
        {
            // A special leaves with its bot, also while it is ending: the next one starts from an empty meter.
            if (m_PreviousCharacter.SpecialModeActivated || m_PreviousCharacter.CharacterState.StateId == (string)eCharacterStateId.SPECIAL_MODE)
            {
                CollectableCounter.Instance.CancelTransformation();
                GameUI.Instance.StopPowerMeterDepletion();
            }
            m_PreviousCharacter.CharacterState.SetCurrentSubState(eCharacterSubStateId.JUMPING_IN_BRIDGE);
        }

        ActivateCharacter(CurrentCharacter);
        SetCurrentState(eGamePlayStateID.INTRO);
    }

    /// <summary>
    /// Every life lost: the run stops, the attempt counts as failed and the fail popup opens.
    /// </summary>
    public virtual void OnCharacterLivesDepleted(Character character)
    {
        if (m_IsRunOver || character != CurrentCharacter)
        {
            return;
        }

        m_IsRunOver = true;
        TrackAttempt();

        SpeedController.Instance.SetSpeedMultiplier(0f, 0f, DG.Tweening.Ease.Linear, true);
        GameUI.Instance.HideAllGameUI();
        // The game stops under the fail popup as under the pause menu (GameSceneView resumes both the same way).
        PauseManager.Instance.Pause();
        SingletonComponent<TimeScaleController>.Instance.SetTimeScale(0f, 0f);

        FlowManager.Instance.TriggerAction(FAIL_POPUP_ACTION);
    }

    /// <summary>
    /// The end of the mission goes back to the menu, where the payoff plays.
    /// </summary>
    public virtual void OnMissionCompleted()
    {
        if (m_IsRunOver)
        {
            return;
        }

        m_IsRunOver = true;
        TrackAttempt();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU);
        FlowManager.Instance.TriggerAction("CLOSE", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    #endregion

    #region Protected Methods

    protected IEnumerator InitNextFrame()
    {
        yield return null;
        Init();
    }

    protected static string PrefabPath(GameEnums.eGameType gameType)
    {
        return "Prefabs/Game/GamePlayContexts/GamePlayContext" + TelraTia.Extensions.EnumExtensions.EnumToAssetName(gameType.ToString());
    }

    /// <summary>
    /// The mission of the city: its sequences come from the data shipped per city.
    /// </summary>
    protected virtual void LoadMission()
    {
        string path = SEQUENCE_DATA_PATH + TelraTia.Extensions.EnumExtensions.EnumToAssetName(m_CurrentLevel.ToString()) + SEQUENCE_DATA_SUFFIX;
        m_ActiveMission = MissionLoader.LoadMission<Mission>(Resources.Load<TextAsset>(path).text);
    }

    /// <summary>
    /// Characters start on the bottom lane.
    /// </summary>
    protected virtual void SetLanes()
    {
        m_TopLane.Init();
        m_BottomLane.Init();

        m_CurrentLane = m_BottomLane;
        m_NextLane = null;

        m_TopLane.SetShadow(false);
        m_BottomLane.SetShadow(true);
    }

    protected virtual void DoCustomInit()
    {
    }

    /// <summary>
    /// The city's scenery (lanes art, background movers) scrolls with the speed controller.
    /// </summary>
    protected virtual void LoadLevelLayout()
    {
        LevelLayoutController layoutPrefab = Resources.Load<LevelLayoutController>(LEVEL_LAYOUT_PATH + TelraTia.Extensions.EnumExtensions.EnumToAssetName(m_CurrentLevel.ToString()));
        if (layoutPrefab != null)
        {
            LevelLayoutController layout = Instantiate(layoutPrefab);
            layout.transform.parent = transform;
            layout.transform.ResetLocalPosition();
            layout.Init();
        }
    }

    protected virtual void CreateCharacters(List<GameEnums.eCharacters> characterIds)
    {
        m_Characters.Clear();

        for (int i = 0; i < characterIds.Count; i++)
        {
            string prefabName = TelraTia.Extensions.EnumExtensions.EnumToAssetName(characterIds[i].ToString());
            Character character = Instantiate(Resources.Load<Character>(CHARACTER_PREFAB_PATH + prefabName));
            character.transform.parent = transform;
            character.transform.ResetLocalPosition();
            character.gameObject.SetActive(false);
            m_Characters.Add(character);
        }

        ActivateCharacter(CurrentCharacter);
    }

    /// <summary>
    /// The character is placed on the current lane and starts in its first mode; it waits at the
    /// portal until the intro lets it out.
    /// </summary>
    protected virtual void ActivateCharacter(Character character)
    {
        if (character == null)
        {
            return;
        }

        character.transform.parent = m_CurrentLane.CharacterAnchor;
        character.transform.ResetLocalPosition();
        character.gameObject.SetActive(true);
        character.Init();
        character.OnCharacterHitObstacle -= OnCharacterHitObstacle;
        character.OnCharacterHitObstacle += OnCharacterHitObstacle;
        character.OnSpecialModeActivated -= OnCharacterSpecialModeActivation;
        character.OnSpecialModeActivated += OnCharacterSpecialModeActivation;
    }

    protected void OnCharacterHitObstacle(float hittingTime)
    {
        CiviliansInCockpit().ForEach(civilian => civilian.OnCharacterHitObstacle());
    }

    protected void OnCharacterSpecialModeActivation()
    {
        CiviliansInCockpit().ForEach(civilian => civilian.OnCharacterSpecialModeActivation());
    }

    /// <summary>
    /// The saved civilians still riding: one the track has taken back into its pool is no longer saved.
    /// </summary>
    protected List<CivilianContext> CiviliansInCockpit()
    {
        m_SavedCivilians.RemoveAll(civilian => civilian == null || !civilian.IsSaved);
        return m_SavedCivilians;
    }

    protected void TrackAttempt()
    {
        CurrentLevelData levelData = SingletonComponent<DisasterManager>.Instance.CurrentLevelData;
        ProgressionTracker.TrackAttempt(levelData.CityType, levelData.CurrentMissionIndex);
    }

    #endregion
}
