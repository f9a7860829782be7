/*
 * Drives the main menu scene: it gathers the disaster level objects, their buttons, glow objects
 * and static scene previews, and it fades the screen filter, the holographic interface, the alert
 * overlay and the projector screen in and out. `Initialize` must run before the other methods,
 * because it fills the lists, creates the render texture and material, and finds the depth
 * components the rest of the code relies on. A selected disaster scene is loaded from Resources
 * and placed far away. Its camera renders into the shared texture, which the projector mesh shows.
 * Level choices are written into the DisasterManager's `CurrentLevelData` so the game can start
 * from them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuContext : Context
{
    #region Constants

    public static readonly Vector3 TABLE_OUT_POSITION = new Vector3(0f, 40f, -60f);
    public static readonly Vector3 TABLE_IN_POSITION = new Vector3(0f, -65f, -60f);

    public static readonly Vector3 CHECK_MARK_PANEL_SHOW_POSITION = new Vector3(0f, 307.5f, -70f);
    public static readonly Vector3 CHECK_MARK_PANEL_HIDE_POSITION = new Vector3(0f, 506f, -70f);

    public static readonly Vector3 CHARACTER_SELECTION_BUTTON_FINAL_SCALE = new Vector3(0.85f, 0.85f, 1f);

    public static readonly Vector3 DISASTER_DISPLAY_FINAL_SCALE = new Vector3(1f, 1f, 1f);

    public static readonly Vector3 SELECTED_DISASTER_PROJECTION_PUNCH_SCALE = new Vector3(0.35f, 0.35f, 1f);

    public const float INTERFACE_APPEARING_TIME = 0.5f;
    public const float TABLE_TRANSITION_TIME = 0.75f;
    public const float WORLD_MAP_FLASHING_TIME = 1f;
    public const float DISASTER_DISPLAY_TRANSITION_TIME = 0.5f;
    public const float CHARACTER_SELECTION_APPEARING_TIME = 0.5f;
    public const float CHARACTER_SELECTION_TIME_BETWEEN_BUTTONS_APPEARING = 0.15f;
    public const float CHECK_MARK_PANEL_TRANSITION_TIME = 0.75f;
    public const float SELECTED_DISASTER_PROJECTION_PUNCH_TIME = 1f;
    public const float PROJECTOR_SCREEN_TRANSITION_TIME = 0.2f;
    public const float ALERT_INTERFACE_APPEARRING_TIME = 0.5f;

    public const float DISASTER_SELECTION_HINT_TIME = 2f;
    public const float CHARACTER_SELECTION_HINT_TIME = 5f;
    public const float CHARACTER_SELECTION_FIRST_HINT_TIME = 2.5f;

    #endregion
    
    private const string SIDE_CHARACTERS_PREFABS_PATH_PREFIX = "Prefabs/Game/Characters/";
    private const string FRONT_CHARACTERS_PREFABS_PATH_PREFIX = "Prefabs/MainMenu/";

    #region Members

    protected static MainMenuContext m_Instance;

    #endregion

    #region Properties / Accessors

    /// <summary>
    /// Looked up lazily and cached. `OnDestroy` resets it to null, so a later access searches the
    /// loaded scenes again.
    /// </summary>
    public static MainMenuContext Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<MainMenuContext>();
            }
            return m_Instance;
        }
    }

    public CodyController Cody
    {
        get { return m_Cody; }
    }



    public SettingsButtonPanel SettingPanel
    {
        get
        {
            return m_SettingsPanel;
        }
    }

    public List<GameObject> DisasterLevels
    {
        get
        {
            return m_DisasterLevels;
        }
    }

    public List<UIButton> DisasterLevelButtons
    {
        get
        {
            return m_DisasterLevelButtons;
        }
    }

    public CharacterLightSpotCollection ActiveLightSpotConfiguration
    {
        get
        {
            return m_ActiveLightSpotConfiguration;
        }
    }

    public GameObject ProjectorDisasterScreenObject
    {
        get
        {
            return m_ProjectorDisasterScreenObject;
        }
    }

    public PlanetViewer PlanetViewer
    {
        get
        {
            return m_PlanetViewer;
        }
    }

    public Transform PortalAnchor
    {
        get
        {
            return m_PortalAnchor;
        }
    }

    /// <summary>
    /// Built on demand: if no scene is loaded but the DisasterManager already holds a city other
    /// than NONE, that city's scene is created first. This means callers such as `SetupBotSpaces`
    /// can use it right after returning to the menu.
    /// </summary>
    public DisasterScene SelectedDisasterScene
    {
        get
        {
            if (m_SelectedDisasterScene != null)
            {
                return m_SelectedDisasterScene;
            }
            else if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType != GameEnums.eLevel.NONE)
            {
                SetupSelectedDisasterScene(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType);
                return m_SelectedDisasterScene;
            }
            else
            {
                return null;
            }
        }
    }

    public Action PayoffDelayedAction
    {
        get
        {
            return m_PayoffDelayedAction;
        }
        set
        {
            m_PayoffDelayedAction = value;
        }
    }

    #endregion

    #region Unity Inspector Variables

    [SerializeField]
    protected GameObject m_ScreenFilter;

    [SerializeField]
    private HolographicInterfaceController m_HolographicInterfaceController;

    [SerializeField]
    private PlanetViewer m_PlanetViewer;

    [SerializeField]
    private Transform m_PortalAnchor;

    [SerializeField]
    [Header("Animated Clipping Components")]
    protected List<AnimatedClippingComponent> m_AlertInterfaceClippingComponents;

    [SerializeField]
    protected List<AnimatedClippingComponent> m_ProjectorDisasterScreenClippingComponents;

    [SerializeField]
    protected GameObject m_ProjectorDisasterScreenObject;

    [Header("Settings")]
    [SerializeField]
    protected SettingsButtonPanel m_SettingsPanel;


    [Header("Cody")]
    [SerializeField]
    protected CodyController m_Cody;
    #endregion

    [SerializeField]
    [Header("Render Texture Related")]
    private Material m_DisasterSceneRenderMaterial;

    [Header("Disaster Scenes Related")]
    [SerializeField]
    private string m_GriffinRockDisasterSceneLocation;
    [SerializeField]
    private string m_SeaweedTownDisasterSceneLocation;
    [SerializeField]
    private string m_FrostBurgDisasterSceneLocation;
    [SerializeField]
    private string m_TechnopolisDisasterSceneLocation;

    [Header("Background Assets")]
    [SerializeField]
    private GameObject m_RoomAsset;
    [SerializeField]
    private GameObject m_PortalAsset;

    [SerializeField]
    private GameObject m_UiElement;

    /// <summary>
    /// Created in `Initialize` at 1024x512 with no depth buffer; the selected scene's render camera
    /// draws into it.
    /// </summary>
    private RenderTexture m_DisasterSceneRenderTexture;

    /// <summary>
    /// The instantiated preview scene; it is null until a city is chosen or `SelectedDisasterScene`
    /// builds one.
    /// </summary>
    protected DisasterScene m_SelectedDisasterScene;

    #region Members

    [SerializeField]
    protected List<GameObject> m_DisasterLevels = new List<GameObject>();

    /// <summary>
    /// Indexed by bot count minus one: entry 0 is the layout for one bot, entry 2 for three.
    /// </summary>
    [SerializeField]
    protected List<CharacterLightSpotCollection> m_BotSpaceSetups = new List<CharacterLightSpotCollection>();

    protected List<UIButton> m_DisasterLevelButtons = new List<UIButton>();

    protected List<DepthLevelComponent> m_DepthLevelComponents = new List<DepthLevelComponent>();

    protected List<GameObject> m_DisasterProjectionGlowTextures = new List<GameObject>();

    protected Action m_PayoffDelayedAction;

    /// <summary>
    /// Holds only the levels that have a StaticDisasterScene child, so its indexes match
    /// `m_DisasterLevels` only when every level has one.
    /// </summary>
    private List<StaticDisasterScene> m_StaticDisasterScenes = new List<StaticDisasterScene>();

    private CharacterLightSpotCollection m_ActiveLightSpotConfiguration;

    private MaterialFadeComponent m_FilterFadeComponent;

    #endregion

    #region Unity Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Instance = null;

        for (int i = 0; i < m_DisasterLevels.Count; i++)
        {
            Destroy(m_DisasterLevels[i].gameObject);
        }

        m_DisasterLevels.Clear();
        m_DisasterLevels = null;

        // The preview scene is instantiated at runtime rather than placed in the scene, so it is
        // destroyed here along with the levels.
        if (m_SelectedDisasterScene != null)
        {
            Destroy(m_SelectedDisasterScene.gameObject);
        }

        m_PayoffDelayedAction = null;

        // The material is the runtime copy made in `Initialize`; detaching the texture drops its
        // reference to the render texture.
        m_DisasterSceneRenderMaterial.mainTexture = null;
    }

    #endregion

    #region Public Methods

    public void Initialize()
    {
        m_DisasterLevelButtons.Clear();

        // The three lists built here follow m_DisasterLevels order. The button and glow lists
        // always match it one to one, so every level must have a UIButton and a AlriLix child.
        for (int i = 0; i < m_DisasterLevels.Count; i++)
        {
            m_DisasterLevelButtons.Add(m_DisasterLevels[i].GetComponentInChildren<UIButton>());
        }

        m_DisasterProjectionGlowTextures.Clear();

        for (int i = 0; i < m_DisasterLevels.Count; i++)
        {
            m_DisasterProjectionGlowTextures.Add(m_DisasterLevels[i].GetComponentInChildren<AlriLix>().gameObject);
        }

        // The screen filter must carry a MaterialFadeComponent; every `UpdateScreenFilter` call
        // fades through it.
        m_FilterFadeComponent = m_ScreenFilter.GetComponent<MaterialFadeComponent>();

        //Setup static disaster scenes list
        m_StaticDisasterScenes.Clear();
        for (int i = 0; i < m_DisasterLevels.Count; i++)
        {
            StaticDisasterScene staticDisasterScene = m_DisasterLevels[i].GetComponentInChildren<StaticDisasterScene>();

            if (staticDisasterScene != null)
            {
                m_StaticDisasterScenes.Add(staticDisasterScene);
            }
        }

        AudioManager.Instance.PlayLoopingSFX(
            "AMB_MM",
            "TRR_Amb_MM_START",
            "TRR_Amb_MM_LOOP",
            "TRR_Amb_MM_END");

        // Starts the menu with the filter faded out almost at once.
        m_FilterFadeComponent.Hide(0.05f);

        m_DisasterSceneRenderTexture = new RenderTexture(1024, 512, 0, RenderTextureFormat.ARGB32);
        // Copies the inspector material so assigning the render texture changes only this runtime
        // copy; from here on the field refers to the copy.
        m_DisasterSceneRenderMaterial = new Material(m_DisasterSceneRenderMaterial);
        m_DisasterSceneRenderMaterial.mainTexture = m_DisasterSceneRenderTexture;

        // Runs after the texture setup so that every active DepthLevelComponent is collected and
        // initialised before any `TransitionToDepthLevel` call.
        GetAllDepthLevelComponentsInScene();

        // Puts time back to normal speed on menu entry.
        SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1f, 0f);
    }

    /// <summary>
    /// Set the initial state based on if you earned a payoff, or started a new save game
    /// </summary>
    /// <param name="isPayOff"></param>
    public void SetInitialState(bool isPayOff = false)
    {
        if (isPayOff)
        {
            SetCurrentState(eMainMenuStateId.CHARACTER_PAYOFF_STATE);
        }
        else if (SaveManager.Instance.Load("FTUX_Completed", false) == false)
        {
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType = GameEnums.eGameType.FTUX;
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType = GameEnums.eLevel.FTUX;

            // Steps through character enum values from 1 upward and keeps the first one the store
            // reports as unlocked. For example, if values 1 and 2 are locked and 3 is not, the
            // list becomes just value 3.
            int UnlockType = 0;
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Clear();
            while (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count == 0)
            {
                UnlockType++;

                //Make sure it doesn't check more than the amount of heros there are
                if (UnlockType > 8)
                {
                    // From 9 on, the list gets HEATWAVE. This ends the loop unless the store check
                    // just below replaces it on the same pass.
                    SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters = new List<GameEnums.eCharacters>() { GameEnums.eCharacters.HEATWAVE };
                }

                //Normally Check anyways
                if (GenericFunctions.IsItemLockedInStore(((GameEnums.eCharacters)UnlockType).ToString()) == false)
                {
                    SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters = new List<GameEnums.eCharacters>() { (GameEnums.eCharacters)UnlockType };
                }
            }

            SetCurrentState(eMainMenuStateId.FTUX_DISASTER_MENU_STATE);
        }
        else
        {
            SetCurrentState(eMainMenuStateId.MARKETING_STATE);
        }
    }

    /// <summary>
    /// Set up the light spot icons
    /// </summary>
    public void SetupBotSpaces()
    {
        // Converts the mission's bot count into a zero-based index: a mission with 3 bots uses
        // `m_BotSpaceSetups[2]`.
        var selectedNumBots = GenericFunctions.GetNumberOfBotsPerMission(SelectedDisasterScene.CityType, SelectedDisasterScene.CurrentMissionIndex) - 1;
        
        if (m_BotSpaceSetups[selectedNumBots] != null)
        {
            m_ActiveLightSpotConfiguration = m_BotSpaceSetups[selectedNumBots];
            m_ActiveLightSpotConfiguration.gameObject.SetActive(true);

            // `Init` must run before `LightSpotButtons` is read, and each button then gets the
            // icon for its slot.
            m_ActiveLightSpotConfiguration.Init();

            for (int i = 0; i < m_ActiveLightSpotConfiguration.LightSpotButtons.Count; i++)
            {
                InitMissionIcon(i);
            }
            // The first spot is marked as the active mission, and then all spot buttons are made
            // non-interactive.
            m_ActiveLightSpotConfiguration.LightSpotButtons[0].ActivateMission();
            m_ActiveLightSpotConfiguration.DisableAllSpotButtons();
        }
    }

    /// <summary>
    /// This saves the "level" data when a level button is pressed
    /// It employs the CurrentLevelData class
    /// </summary>
    public void SaveCurrentLevelData()
    {
        // Needs `SetupBotSpaces` to have run. Characters are saved in light spot button order,
        // which becomes the play order.
        List<GameEnums.eCharacters> characters = new List<GameEnums.eCharacters>();
        for (int i = 0; i < m_ActiveLightSpotConfiguration.LightSpotButtons.Count; i++)
        {
            characters.Add(m_ActiveLightSpotConfiguration.LightSpotButtons[i].CharacterType);
        }
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters = characters;

        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType = SelectedDisasterScene.CityType;

        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex = SelectedDisasterScene.CurrentMissionIndex;

        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType = SelectedDisasterScene.GameType;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes = GenericFunctions.GetPlayStateTypesPerMission(
            SelectedDisasterScene.CityType,
            SelectedDisasterScene.CurrentMissionIndex);

        // Resets to the first character so a new run starts from slot 0 whatever the last one
        // used.
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentCharacterIndex = 0;

        // Manually send telemetry events
        for (int i = 0; i < characters.Count; i++)
        {
            Telemetry.Bot_Selected(characters[i].ToString());
        }
    }

    /// <summary>
    /// Writes a fixed setup that ignores the selected scene and the light spots: one MOROCCO_POD
    /// character, the Griffin Rock city, mission 0 and one MISSION play state.
    /// </summary>
    public void SaveCurrentLevelDataMorocco()
    {
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters = new List<GameEnums.eCharacters>() { GameEnums.eCharacters.MOROCCO_POD };
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType = GameEnums.eLevel.GRIFFIN_ROCK;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex = 0;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType = GameEnums.eGameType.MOROCCO_ESCAPE;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes = new List<GameEnums.ePlayStateType>() { GameEnums.ePlayStateType.MISSION };

        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentCharacterIndex = 0;
    }

    /// <summary>
    /// Transitions the menu to a specific depth level and uses the provided method when completed
    /// </summary>
    /// <param name="newDepthLevel"></param>
    /// <param name="onTransitionComplete"></param>
    public void TransitionToDepthLevel(DepthLevelComponent.DepthLevel newDepthLevel, Action onTransitionComplete = null)
    {
        // Null entries are skipped. Only the last list entry receives the completion callback, so
        // the callback is invoked at most once rather than once per component.
        for (int i = 0; i < m_DepthLevelComponents.Count; i++)
        {
            if(m_DepthLevelComponents[i] == null)
            {
                continue;
            }

            if (i == m_DepthLevelComponents.Count - 1)
            {
                m_DepthLevelComponents[i].TransitionTo(newDepthLevel, onTransitionComplete);
            }
            else
            {
                m_DepthLevelComponents[i].TransitionTo(newDepthLevel, null);
            }
        }
    }

    /// <summary>
    /// Shows or hides the Cody holographic interface
    /// </summary>
    /// <param name="show"></param>
    /// <param name="instant"></param>
    /// <param name="onDone"></param>
    public void TransitionInterface(bool show, bool instant = false, Action onDone = null)
    {
        // The instant path calls `onDone` right away and does not toggle the room or portal
        // assets.
        if (instant)
        {
            if (show)
            {
                m_HolographicInterfaceController.InstantTransitionIn();
            }
            else
            {
                m_HolographicInterfaceController.InstantTransitionOut();
            }

            onDone.SafeInvoke();
            onDone = null;
        }
        else
        {
            if (show)
            {
                // `OnHolographicInterfaceShown` hides the room and portal once the interface has
                // fully appeared.
                m_HolographicInterfaceController.TransitionIn(onDone, OnHolographicInterfaceShown);
            }
            else
            {
                // The room and portal come back before the interface leaves, so they are visible
                // behind it as it fades out.
                m_RoomAsset.SetActive(true);
                m_PortalAsset.SetActive(true);
                m_HolographicInterfaceController.TransitionOut(onDone);
                
                AudioManager.Instance.PlaySFX("TRR_MM_ScreenOUT");
            }
        }
    }

    /// <summary>
    /// Shows or hides the alert interface behind Cody
    /// </summary>
    /// <param name="show"></param>
    /// <param name="duration"></param>
    /// <param name="onDone"></param>
    public void TransitionAlertInterface(bool show, float duration, Action onDone = null)
    {
        if (show)
        {
            AudioManager.Instance.PlaySFX("TRR_MM_AlarmIN");

            // As with the depth levels, only the last clipping component is given `onDone`, so it
            // is reported once for the whole group.
            for (int i = 0; i < m_AlertInterfaceClippingComponents.Count; i++)
            {
                if (i == m_AlertInterfaceClippingComponents.Count - 1)
                {
                    m_AlertInterfaceClippingComponents[i].Show(duration, onDone);
                }
                else
                {
                    m_AlertInterfaceClippingComponents[i].Show(duration);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_AlertInterfaceClippingComponents.Count; i++)
            {
                if (i == m_AlertInterfaceClippingComponents.Count - 1)
                {
                    m_AlertInterfaceClippingComponents[i].Hide(duration, onDone);
                }
                else
                {
                    m_AlertInterfaceClippingComponents[i].Hide(duration);
                }
            }
            
            AudioManager.Instance.PlaySFX("TRR_MM_ScreenOUT");
        }
    }

    /// <summary>
    /// Sets up the projector screen display with the selected disaster scene
    /// </summary>
    public void SetupProjectionDisasterScreen()
    {
        // Hides the scene's own UI elements while it is shown on the projector, and turns its
        // camera on to draw into the shared render texture.
        SelectedDisasterScene.ActivateUIElements(false);

        SelectedDisasterScene.RenderCamera.targetTexture = m_DisasterSceneRenderTexture;
        SelectedDisasterScene.RenderCamera.enabled = true;

        SetProjectorDisasterScreenObjectMaterial(m_DisasterSceneRenderMaterial);
    }

    /// <summary>
    /// Updates the rectangle holographic screen to use a specific material
    /// </summary>
    /// <param name="material"></param>
    public void SetProjectorDisasterScreenObjectMaterial(Material material)
    {
        // Setting `.material` swaps the mesh's material. The clipping components then re-read
        // their material reference so they act on the new material rather than the old one.
        m_ProjectorDisasterScreenObject.GetComponent<MeshRenderer>().material = material;

        for (int i = 0; i < m_ProjectorDisasterScreenClippingComponents.Count; i++)
        {
            m_ProjectorDisasterScreenClippingComponents[i].UpdateMaterialReference();
        }
    }

    /// <summary>
    /// Shows or hides the rectangle holographic screen
    /// </summary>
    /// <param name="show"></param>
    /// <param name="duration"></param>
    /// <param name="onDone"></param>
    public void TransitionProjectorDisasterScreen(bool show, float duration, Action onDone = null)
    {
        if (show)
        {
            for (int i = 0; i < m_ProjectorDisasterScreenClippingComponents.Count; i++)
            {
                if (i == m_ProjectorDisasterScreenClippingComponents.Count - 1)
                {
                    m_ProjectorDisasterScreenClippingComponents[i].Show(duration, onDone);
                }
                else
                {
                    m_ProjectorDisasterScreenClippingComponents[i].Show(duration);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_ProjectorDisasterScreenClippingComponents.Count; i++)
            {
                if (i == m_ProjectorDisasterScreenClippingComponents.Count - 1)
                {
                    m_ProjectorDisasterScreenClippingComponents[i].Hide(duration, onDone);
                }
                else
                {
                    m_ProjectorDisasterScreenClippingComponents[i].Hide(duration);
                }
            }
        }

        // The filter fades over 1.5 times the screen duration, for example 0.3 s for a 0.2 s
        // transition. Passing -9999 leaves its depth unchanged.
        UpdateScreenFilter(show, duration * 1.5f, -9999f);
    }

    /// <summary>
    /// Show which static disaster scenes are unlocked and which aren't
    /// </summary>
    public void UpdateDisasterSceneButtons()
    {
        for (int i = 0; i < DisasterLevels.Count; i++)
        {
            // Reads `m_StaticDisasterScenes[i]` for level `i`, so it relies on every level having
            // a StaticDisasterScene. Each button is enabled only when its city is marked unlocked.
            DisasterLevels[i].GetComponent<ScalingUIButton>().IsEnabled = SingletonComponent<DisasterManager>.Instance.GetCityStatus(m_StaticDisasterScenes[i].CityType, true).m_IsUnlocked;
        }
    }

    /// <summary>
    /// Toggles the screen display filter
    /// </summary>
    /// <param name="showFilter"></param>
    /// <param name="duration"></param>
    /// <param name="depthPosition"></param>
    public void UpdateScreenFilter(bool showFilter, float duration = -1f, float depthPosition = -9999f)
    {
        // -9999 is the "keep current depth" sentinel. Any other value moves only the filter's z
        // and keeps x and y.
        if (depthPosition != -9999f)
        {
            Vector3 translationVector = m_ScreenFilter.transform.position;
            translationVector.z = depthPosition;
            m_ScreenFilter.transform.position = translationVector;
        }

        if (showFilter)
        {
            // -1 is the "no duration given" sentinel and falls back to a one-second fade; for
            // example, `UpdateScreenFilter(true)` fades in over 1 s.
            if (duration != -1f)
            {
                m_FilterFadeComponent.Show(duration);
            }
            else
            {
                m_FilterFadeComponent.Show(1f);
            }
        }
        else
        {
            if (duration != -1f)
            {
                m_FilterFadeComponent.Hide(duration);
            }
            else
            {
                m_FilterFadeComponent.Hide(1f);
            }
        }
    }

    /// <summary>
    /// Function which gets called when the game regains focus from an app being moved to the background
    /// </summary>
    public void OnFocusGain()
    {
        // Casts to MainMenuState, so the current state must derive from it or the cast throws.
        if (m_CurrentState != null)
        {
            ((MainMenuState)m_CurrentState).OnFocusGain();
        }
    }

    /// <summary>
    /// Function which gets called when the game is moved to the background of the mobile device
    /// </summary>
    public void OnFocusLost()
    {
        if (m_CurrentState != null)
        {
            ((MainMenuState)m_CurrentState).OnFocusLost();
        }
    }

    /// <summary>
    /// This method refreshes all on screen assets so that the players can see if they have defeated a level or not
    /// </summary>
    public void RefreshStaticDisasterScenes()
    {
        for (int i = 0; i < m_StaticDisasterScenes.Count; i++)
        {
            m_StaticDisasterScenes[i].DisplayCityStatus();
        }
    }

    /// <summary>
    /// Force all the static disaster scene buildings peaceful
    /// This is used in the post game marketing state
    /// </summary>
    public void ForceAllStaticDisasterPeaceFull()
    {
        for (int i = 0; i < m_StaticDisasterScenes.Count; i++)
        {
            m_StaticDisasterScenes[i].ForcePeacefulIcon();
        }
    }

    /// <summary>
    /// This method gets the city type of a corresponding level in the main menu
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameEnums.eLevel GetCityTypeBasedOnDisasterLevelIndex(int index)
    {
        // Indexes the static scene list, which lines up with the level list only when every level
        // has a StaticDisasterScene.
        return m_StaticDisasterScenes[index].CityType;
    }

    /// <summary>
    /// This method creates the appropriate scene on the projection
    /// </summary>
    /// <param name="cityType"></param>
    public void SetupSelectedDisasterScene(GameEnums.eLevel cityType)
    {
        // If the same city is requested again, its scene is kept and only re-initialised. A
        // different city destroys the old scene first, so at most one preview exists.
        if (m_SelectedDisasterScene != null)
        {
            if (m_SelectedDisasterScene.CityType != cityType)
            {
                Destroy(m_SelectedDisasterScene.gameObject);
                m_SelectedDisasterScene = null;
            }
            else
            {
                m_SelectedDisasterScene.Initialize();

                return;
            }
        }

        // Each city has its own Resources path set in the inspector; the loaded prefab is cloned.
        switch (cityType)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                m_SelectedDisasterScene = Instantiate(Resources.Load<DisasterScene>(m_GriffinRockDisasterSceneLocation));
                break;
            case GameEnums.eLevel.SEAWEED_TOWN:
                m_SelectedDisasterScene = Instantiate(Resources.Load<DisasterScene>(m_SeaweedTownDisasterSceneLocation));
                break;
            case GameEnums.eLevel.FROSTBURG:
                m_SelectedDisasterScene = Instantiate(Resources.Load<DisasterScene>(m_FrostBurgDisasterSceneLocation));
                break;
            case GameEnums.eLevel.TECHNOPOLIS:
                m_SelectedDisasterScene = Instantiate(Resources.Load<DisasterScene>(m_TechnopolisDisasterSceneLocation));
                break;
        }

        // Parks the scene far from the menu so it is seen only through its render camera.
        // `SetParent` with `true` keeps that world position under this object.
        m_SelectedDisasterScene.transform.position = new Vector3(9999f, 9999f, 9999f);
        m_SelectedDisasterScene.transform.SetParent(transform, true);
        m_SelectedDisasterScene.Initialize();

        //Setup Render Camera Render Texture
        m_SelectedDisasterScene.RenderCamera.targetTexture = m_DisasterSceneRenderTexture;
    }

    /// <summary>
    /// Destroy the current selected disaster scene
    /// </summary>
    public void DestroySelectedDisasterScene()
    {
        if (m_SelectedDisasterScene != null)
        {
            Destroy(m_SelectedDisasterScene.gameObject);
            m_SelectedDisasterScene = null;
        }
    }

    public void ShowUiElement(bool show = true)
    {
        m_UiElement.SetActive(show);

        // In the disaster menu state, the holographic interface is shown or hidden at once along
        // with the UI element. In any other state only the element changes.
        if (m_CurrentState != null && (string)m_CurrentState.StateId == (string)eMainMenuStateId.DISASTER_MENU_STATE)
        {
            TransitionInterface(show, true);
        }
    }

    public void HideUiElement()
    {
        ShowUiElement(false);
    }

    #endregion

    #region Private Methods

    protected virtual void HideSideCharacterColliders(Character character)
    {
        // Includes inactive children. Only renderers whose names contain both "Collider" and
        // "_child" are turned off, so those meshes stop drawing while their objects stay in place.
        character.GetComponentsInChildren<MeshRenderer>(true).ForEach(mrenderer =>
        {
            var mRendererName = mrenderer.name;
            if (mRendererName.Contains("Collider") && mRendererName.Contains("_child"))
            {
                mrenderer.enabled = false;
            }
        });
    }

    private void GetAllDepthLevelComponentsInScene()
    {
        m_DepthLevelComponents.Clear();

        // `FindObjectsOfType` returns only active objects in loaded scenes, so depth components
        // that are inactive at this point are never transitioned.
        m_DepthLevelComponents.AddRange(FindObjectsOfType<DepthLevelComponent>());

        for (int i = 0; i < m_DepthLevelComponents.Count; i++)
        {
            m_DepthLevelComponents[i].Initialize();
        }
    }

    private void InitMissionIcon(int index)
    {
        // Finds the mission for the given play slot of the current city and mission. Its icon name
        // then comes from the GameConstants table keyed by that mission.
        var mission = GenericFunctions.GetMissionByPlayType(SelectedDisasterScene.CityType, SelectedDisasterScene.CurrentMissionIndex, index);
        m_ActiveLightSpotConfiguration.LightSpotButtons[index].SetMissionIcon(GameConstants.MISSIOM_ICON_NAME_PER_MISSION[mission]);
    }

    private void OnHolographicInterfaceShown()
    {
        m_RoomAsset.SetActive(false);
        m_PortalAsset.SetActive(false);
    }

    #endregion
}
