using TelraTia.BudgeAnimations;
using UnityEngine;
using UnityEngine.SceneManagement;

// The flow's part of what the engine would load: the intro view's scene, the loading portal prefab
// and the flow manager object with its loading screen.
public static partial class Scenes
{
    public const string INTRO_VIEW_KEY = "INTRO";

    // Seconds of the portal's clips; the loops have no end callback.
    private const float PORTAL_CLIP_LENGTH = 0.5f;

    public static void RegisterFlow()
    {
        SceneManager.RegisterScene(INTRO_VIEW_KEY, BuildIntro);
        Resources.RegisterPrefab("Prefabs/Loading/LoadingPortal", BuildLoadingPortal());
    }

    /// <summary>
    /// The first scene: the intro view, and the game's level data manager and cameras, which stay
    /// loaded under the menu and the game scene with the intro. The code that initialises that
    /// manager on start is not in the first commit, so the builder does it as the scene loads, and
    /// marks the app opened for the city selection's welcome-back line (DisasterMenuState reads and
    /// clears "AppOpened").
    /// </summary>
    private static void BuildIntro()
    {
        new GameObject("IntroView").AddComponent<IntroView>();
        BuildDisasterManager();
        SaveManager.Instance.Save("AppOpened", true);
        BuildCameras();
    }

    /// <summary>
    /// The world camera (with the child that shakes it) and the GUI camera. They outlive the menu:
    /// the game scene turns the world camera off while it plays and draws its HUD with the GUI one.
    /// </summary>
    public static void BuildCameras()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        Camera camera = mainCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 384f;
        AddChild(mainCamera, "CameraShake").AddComponent<GUICamera>();

        GameObject guiCamera = new GameObject("GUI Camera");
        guiCamera.AddComponent<Camera>().orthographic = true;
        guiCamera.GetComponent<Camera>().orthographicSize = 384f;
        guiCamera.AddComponent<GUICamera>();

        Set(CameraManager.Instance, "m_MainCamera", camera);
        Set(CameraManager.Instance, "m_GUICamera", guiCamera.GetComponent<Camera>());
    }

    /// <summary>
    /// The level data manager with its level data, initialised as on start.
    /// </summary>
    public static DisasterManager BuildDisasterManager()
    {
        GameObject managerRoot = new GameObject("DisasterManager");
        CurrentLevelData levelData = managerRoot.AddComponent<CurrentLevelData>();
        DisasterManager disasterManager = managerRoot.AddComponent<DisasterManager>();
        Set(disasterManager, "m_CurrentLevelData", levelData);
        disasterManager.Init();
        return disasterManager;
    }

    /// <summary>
    /// The flow manager object, with its loading screen as a child, opening startViewKey first.
    /// </summary>
    public static FlowManager BuildFlowManager(string startViewKey)
    {
        GameObject root = CreateInactiveRoot("FlowManager");
        FlowManager flowManager = root.AddComponent<FlowManager>();
        Set(flowManager, "m_StartViewKey", startViewKey);

        GameObject loadingScreen = AddChild(root, "LoadingScreen");
        loadingScreen.AddComponent<TransformerLoadingScreen>();

        root.SetActive(true);
        return flowManager;
    }

    private static GameObject BuildLoadingPortal()
    {
        GameObject root = CreateInactiveRoot("LoadingPortal");
        root.AddComponent<Animator>();
        root.AddComponent<AnimationDataController>();
        TransformersLoadingAnimation portal = root.AddComponent<TransformersLoadingAnimation>();

        GameObject portalRing = BuildPortalAnimation("Portal", root);
        GameObject glow = BuildPortalAnimation("Glow", root);

        GameObject middleGreen = AddChild(root, "MiddleGreen");

        GameObject backgroundFiller = AddChild(root, "BackgroundFiller");
        MeshRenderer fillerRenderer = backgroundFiller.AddComponent<MeshRenderer>();
        fillerRenderer.sharedMaterial = new Material((Shader)null) { name = "BackgroundFiller", color = Color.black };

        Set(portal, "m_PortalAnimator", portalRing.GetComponent<Animator>());
        Set(portal, "m_GlowAnimator", glow.GetComponent<Animator>());
        Set(portal, "m_PortalAnimDataController", portalRing.GetComponent<AnimationDataController>());
        Set(portal, "m_GlowAnimDataController", glow.GetComponent<AnimationDataController>());
        Set(portal, "m_MiddleGreen", middleGreen);
        Set(portal, "m_BackgroundFiller", backgroundFiller);
        Set(portal, "m_BgFillerRenderer", fillerRenderer);
        return root;
    }

    private static GameObject BuildPortalAnimation(string name, GameObject parent)
    {
        GameObject animated = AddChild(parent, name);
        Animator animator = animated.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController(
            PortalClip("Open", false), PortalClip("Close", false), PortalClip("OpenCycle", true), PortalClip("Close_Idle", true));
        BudgeAnimator budgeAnimator = animated.AddComponent<BudgeAnimator>();
        AnimationDataController dataController = animated.AddComponent<AnimationDataController>();
        Set(dataController, "m_Animation", budgeAnimator);
        return animated;
    }

    private static AnimationClip PortalClip(string name, bool isLooping)
    {
        return new AnimationClip { name = name, length = PORTAL_CLIP_LENGTH, isLooping = isLooping };
    }
}
