/*
 * Registers the game scenes and every gameplay prefab under the resource paths the game loads
 * from. Each one is built as a tree of blank renderers, anchors and components, with fields filled
 * through Set. RegisterGame is the entry point: the two scene builders are registered as callbacks
 * that run when a scene loads, while each prefab is built at once. Loops over GAME_CITIES,
 * GAME_ENERGON_PATTERNS and GAME_CHARACTERS cover the per-city, per-pattern and per-character
 * prefabs. Prefab roots come from CreateInactiveRoot and are returned still inactive; only
 * BuildGameScene activates its root. The lane heights and unit width in the constants place the
 * anchors that lanes, units and pooled content share, and the two partial methods let the
 * missions' part add specials.
 */
using System.Collections.Generic;
using ObjectPool;
using TelraTia.BudgeAnimations;
using TelraTia.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game scenes (GAME_SCENE, FTUX_GAME_SCENE) and the prefabs the gameplay loads: the gameplay
// contexts, the track's units and what they pool (obstacles, energon patterns, civilians,
// buildings, hearts), the characters, their portals and the in-game UI with its mission panels.
// Art is blank: plain renderers, animations as named clips of a fixed length.
public static partial class Scenes
{
    #region Constants

    /// <summary>
    /// Both names are registered as scene keys in RegisterGame; one builder serves both, differing
    /// only in the tutorial flag.
    /// </summary>
    public const string GAME_SCENE_NAME = "GAME_SCENE";
    public const string FTUX_GAME_SCENE_NAME = "FTUX_GAME_SCENE";
    /// <summary>
    /// A path prefix rather than a folder: the game type is appended directly, so RescueStragglers
    /// registers at Prefabs/Game/GamePlayContexts/GamePlayContextRescueStragglers.
    /// </summary>
    public const string GAMEPLAY_CONTEXT_FOLDER = "Prefabs/Game/GamePlayContexts/GamePlayContext";
    public const string MISSION_PANEL_FOLDER = "Prefabs/UI/InGameUI/MissionPanels/";

    // Lanes in world units: the bot runs on the top lane, the vehicle on the bottom one.
    public const float GAME_TOP_LANE_Y = 0f;
    /// <summary>
    /// The bottom lane sits 310 under the top one. Lanes and unit anchors both read these two
    /// values, so changing one moves lanes and track content together.
    /// </summary>
    public const float GAME_BOTTOM_LANE_Y = -310f;
    /// <summary>
    /// Each lane's CharacterAnchor sits 600 left of that lane's origin.
    /// </summary>
    public const float GAME_CHARACTER_X = -600f;
    /// <summary>
    /// Given to every Unit as m_Width.
    /// </summary>
    public const float GAME_UNIT_WIDTH = 1024f;
    /// <summary>
    /// Given to the SequenceController as m_BaseSpeed.
    /// </summary>
    public const float GAME_TRACK_BASE_SPEED = 600f;

    /// <summary>
    /// Clip length used by GameBudgeAnimator. Its clips get no BudgeAnimator start and end events,
    /// unlike those from CreateAnimationClip.
    /// </summary>
    private const float GAME_CLIP_LENGTH = 0.25f;

    /// <summary>
    /// For each city, RegisterGame registers two obstacles, a building, a level layout, grass
    /// strips, three Blades road pieces and a disaster icon.
    /// </summary>
    public static readonly GameEnums.eLevel[] GAME_CITIES =
    {
        GameEnums.eLevel.GRIFFIN_ROCK,
        GameEnums.eLevel.SEAWEED_TOWN,
        GameEnums.eLevel.FROSTBURG,
        GameEnums.eLevel.TECHNOPOLIS
    };

    /// <summary>
    /// One character prefab is registered per entry, under the asset name of its enum value.
    /// </summary>
    public static readonly GameEnums.eCharacters[] GAME_CHARACTERS =
    {
        GameEnums.eCharacters.HEATWAVE,
        GameEnums.eCharacters.CHASE,
        GameEnums.eCharacters.BOULDER,
        GameEnums.eCharacters.BLADES,
        GameEnums.eCharacters.OPTIMUS_PRIME,
        GameEnums.eCharacters.BUMBLEBEE,
        GameEnums.eCharacters.QUICKSHADOW
    };

    /// <summary>
    /// Order matters: RegisterGame builds index 1 as the arc, so E_ARC must stay second.
    /// </summary>
    public static readonly string[] GAME_ENERGON_PATTERNS = { "E_LINE", "E_ARC" };

    #endregion

    #region Registration

    public static void RegisterGame()
    {
        // The lambdas defer each scene's build until the scene is loaded, whereas the prefabs
        // below are built during registration.
        SceneManager.RegisterScene(GAME_SCENE_NAME, () => BuildGameScene(GAME_SCENE_NAME, false));
        SceneManager.RegisterScene(FTUX_GAME_SCENE_NAME, () => BuildGameScene(FTUX_GAME_SCENE_NAME, true));

        // The game types played by the base context and the tutorial's; the missions with their own
        // parts (morbots, machine, king, escape) register theirs.
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "RescueStragglers", BuildGamePlayContext<GamePlayContext>("GamePlayContextRescueStragglers"));
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "EvacuateCity", BuildGamePlayContext<GamePlayContext>("GamePlayContextEvacuateCity"));
        // The tutorial uses its own context type.
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "Ftux", BuildGamePlayContext<GamePlayContextFtux>("GamePlayContextFtux"));

        // Unit and FTUXUnit are built alike and differ only in name.
        Resources.RegisterPrefab("Prefabs/Game/Units/Unit", BuildGameUnit("Unit"));
        Resources.RegisterPrefab("Prefabs/Game/Units/FTUXUnit", BuildGameUnit("FTUXUnit"));

        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            // EnumToAssetName gives the path segment used by every per-city path in this loop.
            string city = GAME_CITIES[i].ToString().EnumToAssetName();
            Resources.RegisterPrefab("Prefabs/Game/Obstacles/" + city + "/ObstacleLow", BuildGameObstacle("ObstacleLow", GameEnums.eObstacleHeight.LOW));
            Resources.RegisterPrefab("Prefabs/Game/Obstacles/" + city + "/ObstacleHigh", BuildGameObstacle("ObstacleHigh", GameEnums.eObstacleHeight.HIGH));
            // The building's name, looked up in GameConstants.LEVEL_BUILDINGS for this city,
            // serves as both its path segment and its root's name.
            Resources.RegisterPrefab("Prefabs/Game/Buildings/" + GameConstants.LEVEL_BUILDINGS[GAME_CITIES[i]], BuildGameBuilding(GameConstants.LEVEL_BUILDINGS[GAME_CITIES[i]]));
            Resources.RegisterPrefab("Prefabs/Game/LevelLayouts/" + city, BuildGameLevelLayout(city));
            // The grass strips and Blades' road, which the pool puts on each unit and lane-colours.
            Resources.RegisterPrefab("Prefabs/Game/TopGrass/TopGrass" + city, GameRendererObject("TopGrass" + city));
            Resources.RegisterPrefab("Prefabs/Game/TopGrassUnderWalkLane/TopGrassUnderWalkLane" + city, GameRendererObject("TopGrassUnderWalkLane" + city));
            // The three road pieces are registered under each city's obstacle folder but built
            // alike; each root is named only after its piece.
            foreach (string piece in new[] { "Start", "Tile", "End" })
            {
                Resources.RegisterPrefab("Prefabs/Game/Obstacles/" + city + "/BladesLane" + piece, GameRendererObject("BladesLane" + piece));
            }
            // The disaster icon's name comes from GameConstants.LEVEL_DISASTER_ICON and is
            // registered under the mission panel folder's DisasterIcons.
            Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "DisasterIcons/" + GameConstants.LEVEL_DISASTER_ICON[GAME_CITIES[i]], GameRendererObject(GameConstants.LEVEL_DISASTER_ICON[GAME_CITIES[i]]));
        }

        for (int i = 0; i < GAME_ENERGON_PATTERNS.Length; i++)
        {
            // Only index 1 (E_ARC) gets the arc layout; E_LINE gets the straight one.
            Resources.RegisterPrefab("Prefabs/Game/EnergonPatterns/" + GAME_ENERGON_PATTERNS[i], BuildGameEnergonPattern(GAME_ENERGON_PATTERNS[i], i == 1));
        }

        // The count sets both the heart's m_HeartCount and its collider width.
        Resources.RegisterPrefab("Prefabs/Game/Heart/Heart", BuildGameHeart("Heart", 1));
        Resources.RegisterPrefab("Prefabs/Game/Heart/Triple_Heart", BuildGameHeart("Triple_Heart", 3));
        Resources.RegisterPrefab("Prefabs/Game/Civilians/Civilian", BuildGameCivilian());
        Resources.RegisterPrefab("Prefabs/HumanPuppet/HumanBuilder", BuildGameHumanBuilder());
        Resources.RegisterPrefab("Prefabs/Game/Portals/TopLanePortal", BuildGamePortal("TopLanePortal"));
        Resources.RegisterPrefab("Prefabs/Game/Portals/BottomLanePortal", BuildGamePortal("BottomLanePortal"));

        for (int i = 0; i < GAME_CHARACTERS.Length; i++)
        {
            Resources.RegisterPrefab("Prefabs/Game/Characters/" + GAME_CHARACTERS[i].ToString().EnumToAssetName(), BuildGameCharacter(GAME_CHARACTERS[i]));
        }

        Resources.RegisterPrefab("Prefabs/UI/InGameUI/GameUI", BuildGameUI());
        // Mission panels come last, all under MISSION_PANEL_FOLDER.
        AddGameMissionPanels();
    }

    #endregion

    #region Game Scene

    /// <summary>
    /// The view root; the view creates the gameplay context for the level data's game type.
    /// </summary>
    public static void BuildGameScene(string name, bool isFtux)
    {
        // Activated only at the end, so the view's start-up finds m_IsFTUX and its debug buttons
        // handler already set.
        GameObject root = CreateInactiveRoot(name);

        GameSceneView view = root.AddComponent<GameSceneView>();
        Set(view, "m_IsFTUX", isFtux);

        DebugButtons debugButtons = AddChild(root, "DebugButtons").AddComponent<DebugButtons>();
        Set(view, "m_DebugButtonsHandler", debugButtons);

        root.SetActive(true);
    }

    #endregion

    #region Gameplay Context

    /// <summary>
    /// A gameplay context with its play states (intro, play, outro), the game camera, the two
    /// lanes and the track controllers. Game types with their own context pass its type and add
    /// their parts to the returned root before registering it.
    /// </summary>
    public static GameObject BuildGamePlayContext<T>(string name) where T : GamePlayContext
    {
        // T is the context component added to the root. Its m_TopLane and m_BottomLane are filled
        // from the lanes built below.
        GameObject root = CreateInactiveRoot(name);
        T context = root.AddComponent<T>();

        // The three play states are children of States, in the order intro, play, outro.
        GameObject states = AddChild(root, "States");
        AddChild(states, "Intro").AddComponent<GamePlayIntroState>();
        AddChild(states, "Play").AddComponent<GamePlayState>();
        AddChild(states, "Outro").AddComponent<GamePlayOutroState>();

        GameObject cameraObject = AddChild(root, "GameCamera");
        // The menu's camera is off while the game plays: this one is then the main camera, through which buttons are touched.
        cameraObject.tag = "MainCamera";
        // At z -1000 the camera stands in front of content at z 0 and 10. An orthographic size of
        // 700 shows 1400 units of height, which covers both lanes at 0 and -310.
        cameraObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 700f;
        MiniGameCameraHandler cameraHandler = cameraObject.AddComponent<MiniGameCameraHandler>();
        Set(cameraHandler, "m_GameCamera", camera);

        GameObject lanes = AddChild(root, "Lanes");
        // Both lanes are children of this object, so whatever moves it moves them together.
        lanes.AddComponent<RepositionToResizeGameCamera>();
        // Each lane sits at its constant height under Lanes, so its anchors are relative to that
        // height.
        Set(context, "m_TopLane", BuildGameLane(lanes, "TopLane", GameEnums.eLane.TOP, GAME_TOP_LANE_Y));
        Set(context, "m_BottomLane", BuildGameLane(lanes, "BottomLane", GameEnums.eLane.BOTTOM, GAME_BOTTOM_LANE_Y));

        GameObject track = AddChild(root, "Track");
        SequenceController sequenceController = track.AddComponent<SequenceController>();
        Set(sequenceController, "m_BaseSpeed", GAME_TRACK_BASE_SPEED);
        AddChild(track, "Pools").AddComponent<SequencePoolController>();
        // Lane colouring starts active.
        Set(AddChild(root, "LaneColoring").AddComponent<LaneColoringController>(), "m_IsActive", true);
        AddChild(root, "Speed").AddComponent<SpeedController>();
        AddChild(root, "SpecialEvents").AddComponent<SpecialEventController>();

        GameObject hints = AddChild(root, "Hints");
        GameHintProvider hintProvider = hints.AddComponent<GameHintProvider>();
        GameObject swipeObject = AddChild(hints, "SwipeUpHint");
        SwipeHint swipeHint = swipeObject.AddComponent<SwipeHint>();
        // The hand plays the SwipeUp clip, the same name given as m_AnimationName, and the two
        // must match. The hint repeats it 2 times.
        Set(swipeHint, "m_Animator", GameAnimationData(AddBlankRenderer(AddChild(swipeObject, "Hand")).gameObject, "SwipeUp"));
        Set(swipeHint, "m_AnimationName", "SwipeUp");
        Set(swipeHint, "m_RepeatCount", 2);
        Set(hintProvider, "m_SwipeUpHint", swipeHint);
        // The special ability hint is a PulseHint on its own blank renderer.
        Set(hintProvider, "m_SpecialAbilityHint", AddBlankRenderer(AddChild(hints, "SpecialAbilityHint")).gameObject.AddComponent<PulseHint>());

        GameObject shadow = AddChild(root, "BotShadow");
        AddBlankRenderer(AddChild(shadow, "Shadow"));
        shadow.AddComponent<BotShadowController>();

        // Called last, once the base parts exist. As a partial void method, it does nothing when
        // no part implements it.
        AddGamePlayContextParts(root);
        return root;
    }

    /// <summary>
    /// Where the missions' part adds what every gameplay context holds for the specials (the
    /// special pool the context initializes with the team) and events.
    /// </summary>
    static partial void AddGamePlayContextParts(GameObject contextRoot);

    private static Lane BuildGameLane(GameObject parent, string name, GameEnums.eLane laneType, float y)
    {
        GameObject laneObject = AddChild(parent, name);
        laneObject.transform.localPosition = new Vector3(0f, y, 0f);
        Lane lane = laneObject.AddComponent<Lane>();
        Set(lane, "m_LaneType", laneType);

        // The character anchor is at x -600 within the lane; the lane's shadow and camera offset
        // are children of it too.
        Set(lane, "m_CharacterAnchor", GameAnchor(laneObject, "CharacterAnchor", GAME_CHARACTER_X, 0f));
        Set(lane, "m_Shadow", AddBlankRenderer(AddChild(laneObject, "Shadow")).gameObject);
        Set(lane, "m_CameraOffset", AddChild(laneObject, "CameraOffset").transform);
        return lane;
    }

    /// <summary>
    /// The city's scenery: clouds and a far skyline that scroll behind the track, and the city behind them.
    /// </summary>
    public static GameObject BuildGameLevelLayout(string city)
    {
        // The root is named after the city, the same segment as its registration path.
        GameObject root = CreateInactiveRoot(city);
        LevelLayoutController layout = root.AddComponent<LevelLayoutController>();
        Set(layout, "m_UpperLane", AddChild(root, "UpperLane"));
        Set(layout, "m_LowerLane", AddChild(root, "LowerLane"));

        GameObject clouds = AddChild(root, "Clouds");
        CloudsController cloudsController = clouds.AddComponent<CloudsController>();
        // Two clouds of width 300, each with its begin and end anchors at -150 and +150 around it.
        Set(cloudsController, "m_BackgroundMovingObjects", new List<BackgroundMovingObject> { GameBackgroundObject(clouds, "Cloud0", 300f), GameBackgroundObject(clouds, "Cloud1", 300f) });

        GameObject farCity = AddChild(root, "FarCity");
        // The skyline sits 300 up and at z 10, behind the content at z 0.
        farCity.transform.localPosition = new Vector3(0f, 300f, 10f);
        FarCityController farCityController = farCity.AddComponent<FarCityController>();
        List<BackgroundMovingObject> skyline = new List<BackgroundMovingObject>();
        // Three skyline pieces of width 1500, with anchors at -750 and +750.
        for (int i = 0; i < 3; i++)
        {
            skyline.Add(GameBackgroundObject(farCity, "Skyline" + i, 1500f));
        }
        Set(farCityController, "m_BackgroundMovingObjects", skyline);
        AddBlankRenderer(AddChild(root, "BackgroundCity")).gameObject.AddComponent<BackgroundCityController>();

        // Only the clouds and far city are moving-object controllers; the background city is not
        // listed.
        Set(layout, "m_MovingObjectControllers", new List<MovingObjectController> { cloudsController, farCityController });
        // Ambient particles of each device tier; the layout stills their drift while the track stops.
        GameObject ambiance = AddChild(root, "AmbianceParticles");
        ToggableParticles ambianceParticles = ambiance.AddComponent<ToggableParticles>();
        // One ParticleSystem per tier, each on its own child.
        Set(ambianceParticles, "m_ParticlesHighEnd", new List<ParticleSystem> { AddChild(ambiance, "HighEnd").AddComponent<ParticleSystem>() });
        Set(ambianceParticles, "m_ParticlesMidEnd", new List<ParticleSystem> { AddChild(ambiance, "MidEnd").AddComponent<ParticleSystem>() });
        Set(ambianceParticles, "m_ParticlesLowEnd", new List<ParticleSystem> { AddChild(ambiance, "LowEnd").AddComponent<ParticleSystem>() });
        Set(layout, "m_LevelAmbianceParticles", new List<ToggableParticles> { ambianceParticles });
        return root;
    }

    private static BackgroundMovingObject GameBackgroundObject(GameObject parent, string name, float width)
    {
        GameObject movingObject = AddBlankRenderer(AddChild(parent, name)).gameObject;
        BackgroundMovingObject background = movingObject.AddComponent<BackgroundMovingObject>();
        // The anchors sit half the width on either side of the object's origin, so width is the
        // distance between them. Every background object gets a base speed of 60.
        Set(background, "m_BeginAnchor", GameAnchor(movingObject, "BeginAnchor", -width / 2f, 0f));
        Set(background, "m_EndAnchor", GameAnchor(movingObject, "EndAnchor", width / 2f, 0f));
        background.BaseSpeed = 60f;
        return background;
    }

    #endregion

    #region Track

    /// <summary>
    /// A track unit with the anchors where its content is placed: top lane content at the top
    /// lane's height, bottom lane content at the bottom one's.
    /// </summary>
    public static GameObject BuildGameUnit(string name)
    {
        // Every unit is 1024 wide.
        GameObject root = CreateInactiveRoot(name);
        Unit unit = root.AddComponent<Unit>();
        Set(unit, "m_Width", GAME_UNIT_WIDTH);

        // Content anchors sit at x 0 and at their lane's height: top ones at 0, bottom ones at
        // -310.
        Set(unit, "m_TopObstacleAnchor", GameAnchor(root, "TopObstacle", GAME_TOP_LANE_Y));
        Set(unit, "m_BottomObstacleAnchor", GameAnchor(root, "BottomObstacle", GAME_BOTTOM_LANE_Y));
        Set(unit, "m_TopEnergonAnchor", GameAnchor(root, "TopEnergon", GAME_TOP_LANE_Y));
        Set(unit, "m_BottomEnergonAnchor", GameAnchor(root, "BottomEnergon", GAME_BOTTOM_LANE_Y));
        Set(unit, "m_TopHeartAnchor", GameAnchor(root, "TopHeart", GAME_TOP_LANE_Y));
        Set(unit, "m_BottomHeartAnchor", GameAnchor(root, "BottomHeart", GAME_BOTTOM_LANE_Y));
        // The building anchor is 200 above the top lane, the height the civilian reach comment in
        // BuildGameBuilding works from.
        Set(unit, "m_BuildingAnchor", GameAnchor(root, "Building", GAME_TOP_LANE_Y + 200f));
        Set(unit, "m_TopLowCivilianAnchor", GameAnchor(root, "TopLowCivilian", GAME_TOP_LANE_Y));
        Set(unit, "m_BottomCivilianAnchor", GameAnchor(root, "BottomCivilian", GAME_BOTTOM_LANE_Y));
        Set(unit, "m_TopAnchorInFrontOfCharacter", GameAnchor(root, "TopInFrontOfCharacter", GAME_TOP_LANE_Y));
        // Top grass goes 50 under the top lane, and the grass under the walk lane 100 under it.
        Set(unit, "m_TopGrassAnchor", GameAnchor(root, "TopGrass", GAME_TOP_LANE_Y - 50f));
        Set(unit, "m_TopGrassUnderWalkLaneAnchor", GameAnchor(root, "TopGrassUnderWalkLane", GAME_TOP_LANE_Y - 100f));
        // All three Blades road anchors sit on the bottom lane at x 0, so the road pieces are
        // placed on the vehicle's lane.
        Set(unit, "m_BladesLaneStartRoadAnchor", GameAnchor(root, "BladesLaneStart", GAME_BOTTOM_LANE_Y));
        Set(unit, "m_BladesLaneRoadAnchor", GameAnchor(root, "BladesLane", GAME_BOTTOM_LANE_Y));
        Set(unit, "m_BladesLaneEndRoadAnchor", GameAnchor(root, "BladesLaneEnd", GAME_BOTTOM_LANE_Y));
        AddBlankRenderer(AddChild(root, "Road"));
        return root;
    }

    /// <summary>
    /// An obstacle that fits both lanes; the runner hits its trigger.
    /// </summary>
    public static GameObject BuildGameObstacle(string name, GameEnums.eObstacleHeight height)
    {
        GameObject root = CreateInactiveRoot(name);
        BoxCollider2D collider = root.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // HIGH gives a 100 by 300 box and LOW a 100 by 100 one. The offset of half the height puts
        // the box's bottom edge on the anchor, so it spans 0 to 300, or 0 to 100, above the lane.
        collider.size = new Vector2(100f, height == GameEnums.eObstacleHeight.HIGH ? 300f : 100f);
        collider.offset = new Vector2(0f, collider.size.y / 2f);

        PoolableObstacleCollection obstacle = root.AddComponent<PoolableObstacleCollection>();
        // Both lanes are listed, so one prefab serves either lane.
        Set(obstacle, "m_LaneCompatibility", new List<GameEnums.eLane> { GameEnums.eLane.TOP, GameEnums.eLane.BOTTOM });
        Set(obstacle, "m_Height", height);
        Set(obstacle, "m_Colliders", new List<Collider2D> { collider });
        Set(obstacle, "m_Visual", AddBlankRenderer(AddChild(root, "Visual")).gameObject);
        return root;
    }

    /// <summary>
    /// Five energons in a line on the lane, or in an arc over a jump.
    /// </summary>
    public static GameObject BuildGameEnergonPattern(string name, bool isArc)
    {
        GameObject root = CreateInactiveRoot(name);
        root.AddComponent<PoolableObject>();

        List<Energon> energons = new List<Energon>();
        for (int i = 0; i < 5; i++)
        {
            GameObject energonObject = AddChild(root, "Energon" + i);
            // Energons are 150 apart around the middle one: x is -300, -150, 0, 150, 300. In the
            // arc, y drops 100 per step from the middle: 100, 200, 300, 200, 100. In the line,
            // every y is 50.
            float x = (i - 2) * 150f;
            float y = isArc ? 300f - Mathf.Abs(i - 2) * 100f : 50f;
            energonObject.transform.localPosition = new Vector3(x, y, 0f);

            // Each energon has its own 60 by 60 trigger, so each is picked up on its own.
            BoxCollider2D collider = energonObject.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(60f, 60f);

            Energon energon = energonObject.AddComponent<Energon>();
            Set(energon, "m_Collider", collider);
            Set(energon, "m_VisualContainer", AddBlankRenderer(AddChild(energonObject, "Visual")).gameObject);
            Set(energon, "m_EffectContainer", AddChild(energonObject, "Effect"));
            energons.Add(energon);
        }

        EnergonPattern pattern = root.AddComponent<EnergonPattern>();
        Set(pattern, "m_Energons", energons);
        return root;
    }

    public static GameObject BuildGameHeart(string name, int heartCount)
    {
        GameObject root = CreateInactiveRoot(name);
        root.AddComponent<PoolableObject>();
        BoxCollider2D collider = root.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // Width grows with the count: 80 for Heart and 240 for Triple_Heart, each 80 high.
        collider.size = new Vector2(80f * heartCount, 80f);

        HeartCollection heart = root.AddComponent<HeartCollection>();
        Set(heart, "m_HeartCount", heartCount);
        Set(heart, "m_Collider", collider);
        GameObject visual = AddBlankRenderer(AddChild(root, "Visual")).gameObject;
        // FloatItemComponent goes on the visual child, not on the root that holds the collider.
        visual.AddComponent<FloatItemComponent>();
        Set(heart, "m_Visual", visual);
        return root;
    }

    /// <summary>
    /// A building behind the top lane, with anchors for a civilian on its roof or balcony.
    /// </summary>
    public static GameObject BuildGameBuilding(string name)
    {
        GameObject root = CreateInactiveRoot(name);
        // GameBudgeAnimator adds the Animator that the next line reads with GetComponent, so this
        // call must come first.
        GameBudgeAnimator(root, "Anim");
        Building building = root.AddComponent<Building>();
        Set(building, "m_Animator", root.GetComponent<Animator>());

        GameObject container = AddChild(root, "PropsAndBuildings");
        AddBlankRenderer(AddChild(container, "Building01"));
        Set(building, "m_PropsAndBuildingContainer", container.transform);
        // The building finds its civilian anchors by name and places them as their properties say.
        GameAnchor(container, "CivilianAnchorHigh", 0f);
        GameAnchor(container, "CivilianAnchorMedium", 0f);
        // The building stands 200 above the top lane; a jump tops out at 150 and the civilian's trigger
        // reaches 100 below it: any jump reaches a medium civilian, a high one is reached near the top.
        Set(building, "m_CivilianHighAnchorProperties", GameAnchor(root, "CivilianHighProperties", 220f));
        Set(building, "m_CivilianMediumAnchorProperties", GameAnchor(root, "CivilianMediumProperties", 150f));
        Set(building, "m_CivilianHighOverlayName", "CivilianHighOverlay");
        Set(building, "m_CivilianMediumOverlayName", "CivilianMediumOverlay");
        Set(building, "m_ConflictualBuildingsDatas", new List<Building.ConflictualBuildingsData>());
        Set(building, "m_BuildingPropsDatas", new List<Building.BuildingPropData>());
        return root;
    }

    /// <summary>
    /// A civilian waiting for rescue: its states (help, jump, run) and a trigger the runner touches.
    /// </summary>
    public static GameObject BuildGameCivilian()
    {
        GameObject root = CreateInactiveRoot("Civilian");
        BoxCollider2D collider = root.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // A 100 by 200 trigger; with no offset set it is centred on the root.
        collider.size = new Vector2(100f, 200f);

        // Unlike GameAnimationData, this controller is added with no BudgeAnimator of its own.
        AnimationDataController animation = root.AddComponent<AnimationDataController>();
        CivilianContext civilian = AddSilentClips(root.AddComponent<CivilianContext>());
        Set(civilian, "m_Collider", collider);
        Set(civilian, "m_AnimationController", animation);
        Set(civilian, "m_PuppetContainer", AddChild(root, "Puppet").transform);
        // The hint plays IdleWaves, a clip the HumanBuilder's animator also holds.
        Set(civilian, "m_HintController", GameAnimationData(AddChild(root, "Hint"), "IdleWaves"));
        Set(civilian, "m_BalloonHint", AddBlankSprite(root, "Balloon"));
        Set(civilian, "m_FemaleSaved", new[] { CreateSilentClip("CivilianContext.m_FemaleSaved") });
        Set(civilian, "m_MaleSaved", new[] { CreateSilentClip("CivilianContext.m_MaleSaved") });

        // Each state loops its clip until the civilian is reached or has landed; a saved civilian lands
        // in the bot's cockpit (in a rescue, at the payoff) and rides there, shaken by hits and
        // cheering the special mode. One-shot states play their clip and go back.
        GameCivilianState<CivilianHelpState>(root, eCivilianStateId.HELP, eCivilianStateId.JUMP, "Help", null);
        GameCivilianState<CivilianJumpState>(root, eCivilianStateId.JUMP, eCivilianStateId.COCKPIT_LANDING, "Jump", null);
        GameCivilianState<CivilianRunningState>(root, eCivilianStateId.RUNNING, eCivilianStateId.RUNNING, "Run", null);
        GameCivilianState<CivilianCockpitLandingState>(root, eCivilianStateId.COCKPIT_LANDING, eCivilianStateId.COCKPIT_IDLE, null, "Land");
        GameCivilianState<CivilianCockpitIdleState>(root, eCivilianStateId.COCKPIT_IDLE, eCivilianStateId.COCKPIT_IDLE, "CockpitIdle", null);
        GameCivilianState<CivilianCockpitCollisionState>(root, eCivilianStateId.COCKPIT_COLLISION, eCivilianStateId.COCKPIT_IDLE, null, "CockpitHit");
        GameCivilianState<CivilianCockpitCheeringState>(root, eCivilianStateId.COCKPIT_CHEERING, eCivilianStateId.COCKPIT_IDLE, null, "Cheer");
        GameCivilianState<CivilianPayoffLandingState>(root, eCivilianStateId.PAYOFF_LANDING, eCivilianStateId.RUNNING, null, "Land");
        return root;
    }

    /// <summary>
    /// The civilian's puppet: a male and a female body sharing one animator, with the anchors of
    /// their parts as the customizations list them.
    /// </summary>
    public static GameObject BuildGameHumanBuilder()
    {
        GameObject root = CreateInactiveRoot("HumanBuilder");
        HumanBuilder builder = root.AddComponent<HumanBuilder>();
        // This one animator holds every clip the civilian's states and hint name: Help, Jump, Run,
        // Land, CockpitIdle, CockpitHit, Cheer and IdleWaves.
        Set(builder, "m_Animator", GameBudgeAnimator(root, "IdleWaves", "Jump", "Run", "Help", "Land", "CockpitIdle", "CockpitHit", "Cheer"));
        GameObject male = AddBlankRenderer(AddChild(root, "Male")).gameObject;
        GameObject female = AddBlankRenderer(AddChild(root, "Female")).gameObject;
        Set(builder, "m_MaleBody", male);
        Set(builder, "m_FemaleBody", female);

        HumanCustomizations customizations = root.AddComponent<HumanCustomizations>();
        // One AnchorData per body, keyed Male and Female, with each set of anchors made under its
        // own body.
        Set(customizations, "m_Data", new List<HumanCustomizations.AnchorData>
        {
            GamePuppetAnchors(male, HumanBuilder.eThemeKeys.Male, "Male_Head_child", "Male_Torso_Gray_child", "Male_RightArm02", "Male_LeftArm02", "Male_RightLowArm_child", "Male_LeftLowArm_child"),
            GamePuppetAnchors(female, HumanBuilder.eThemeKeys.Female, "Fem_Head_child", "Fem_Torso01_Gray_child", "Fem_RightArm01_Gray", "Fem_LeftArm01_Gray", "Fem_RightLowArm01_child", "Fem_LeftLowArm01_child")
        });
        Set(builder, "m_Customizations", customizations);
        return root;
    }

    /// <summary>
    /// A body's parts: head, torso and arms named as given, hips and legs named alike for both.
    /// </summary>
    private static HumanCustomizations.AnchorData GamePuppetAnchors(GameObject body, HumanBuilder.eThemeKeys key, string head, string torso, string rightArm, string leftArm, string rightLowArm, string leftLowArm)
    {
        HumanCustomizations.AnchorData data = new HumanCustomizations.AnchorData();
        data.Key = key;
        // The order differs from the parameters: head, four arm parts, six leg and foot parts,
        // then torso and hips, 13 in all. The anchor at index i takes the name at index i.
        string[] names = { head, rightArm, leftArm, rightLowArm, leftLowArm, "RightLeg_child", "LeftLeg_child", "RightLowLeg_child", "LeftLowLeg_child", "RightFoot_child", "LeftFoot_child", torso, "Hips_child" };
        for (int i = 0; i < names.Length; i++)
        {
            HumanCustomizations.AnchorObject anchor = new HumanCustomizations.AnchorObject();
            // The names follow the order of HumanCustomizations.ePuppetAnchor.
            anchor.AnchorID = (HumanCustomizations.ePuppetAnchor)i;
            anchor.AnchorTransform = AddChild(body, names[i]).transform;
            data.AddToAnchorList(anchor);
        }
        return data;
    }

    private static void GameCivilianState<T>(GameObject root, string stateId, string onEndState, string loopClip, string startClip) where T : CivilianState
    {
        // The child is named after its state id, and the component gets the same id as
        // m_CivilianStateId.
        T state = AddChild(root, stateId).AddComponent<T>();
        state.m_CivilianStateId = stateId;
        Set(state, "m_OnEndState", onEndState);
        // A null clip name still makes a PlayerAnimationData. The start gets false and the loop
        // true as the second argument, and the end animation is always empty.
        Set(state, "m_StartAnimation", new AnimationDataController.PlayerAnimationData(startClip, false));
        Set(state, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData(loopClip, true));
        Set(state, "m_EndAnimation", new AnimationDataController.PlayerAnimationData());
    }

    /// <summary>
    /// A lane portal: two animated halves and the path a character follows through its mouth.
    /// </summary>
    public static GameObject BuildGamePortal(string name)
    {
        GameObject root = CreateInactiveRoot(name);
        InGamePortal portal = root.AddComponent<InGamePortal>();
        // Both halves get the clips start, Cycle and end, each 0.25 long.
        Set(portal, "m_PortalBottom", GameAnimationData(AddChild(root, "Bottom"), "start", "Cycle", "end"));
        Set(portal, "m_PortalTop", GameAnimationData(AddChild(root, "Top"), "start", "Cycle", "end"));

        GameObject pathObject = AddChild(root, "Path");
        BezierPath path = pathObject.AddComponent<BezierPath>();
        // Two control points: Mouth at the portal's origin, and Lane 250 left of and 300 below it.
        Set(path, "m_ControlPoints", new List<Transform>
        {
            AddChild(pathObject, "Mouth").transform,
            GameAnchor(pathObject, "Lane", -250f, -300f)
        });
        Set(portal, "m_Path", path);
        return root;
    }

    #endregion

    #region Characters

    /// <summary>
    /// A bot with its two modes: the bot on the top lane and the vehicle on the bottom lane. Each
    /// mode runs, jumps, double-jumps, transforms into the other while changing lane, is hit, and
    /// comes out of or goes into a portal.
    /// </summary>
    public static GameObject BuildGameCharacter(GameEnums.eCharacters characterId)
    {
        // The root's name is the same segment RegisterGame uses in the character's path.
        GameObject root = CreateInactiveRoot(characterId.ToString().EnumToAssetName());

        // The character's own clips are TruckCycle, BotJump and BotJumpEnd, each 0.25 long.
        AnimationDataController animation = GameAnimationData(root, "TruckCycle", "BotJump", "BotJumpEnd");
        GameObject body = AddBlankRenderer(AddChild(root, "Body")).gameObject;
        BoxCollider2D collider = body.AddComponent<BoxCollider2D>();
        // The 150 by 200 box has an offset of 100 up, so it spans from the anchor to 200 above. It
        // is kinematic, tagged Player, and shared by both modes below.
        collider.size = new Vector2(150f, 200f);
        collider.offset = new Vector2(0f, 100f);
        body.AddComponent<Rigidbody2D>().isKinematic = true;
        body.tag = "Player";

        CharacterAnchors anchors = root.AddComponent<CharacterAnchors>();
        Set(anchors, "m_SpecialPowerAnchor", GameAnchor(root, "SpecialPower", 100f));
        Set(anchors, "m_DoubleJumpAnchor", GameAnchor(root, "DoubleJump", 0f));
        Set(anchors, "m_BotShadowAnchor", GameAnchor(root, "BotShadow", 0f));
        Set(anchors, "m_VehicleShadowAnchor", GameAnchor(root, "VehicleShadow", 0f));
        Set(anchors, "m_SpecialShadowAnchor", GameAnchor(root, "SpecialShadow", 0f));

        Character character = root.AddComponent<Character>();
        Set(character, "m_CharacterId", characterId);
        Set(character, "m_AnimationController", animation);
        Set(character, "m_CharacterAnchors", anchors);
        Set(character, "m_Colliders", new List<Collider2D> { collider });
        Set(character, "m_Renderers", new List<Renderer> { body.GetComponent<Renderer>() });

        // Each mode names the other as its change target, and both get the same collider.
        BuildGameCharacterMode(root, eCharacterStateId.BOT_MODE, eCharacterStateId.VEHICULE_MODE, collider);
        BuildGameCharacterMode(root, eCharacterStateId.VEHICULE_MODE, eCharacterStateId.BOT_MODE, collider);
        // The special mode is added after both normal modes; if the partial method has no
        // implementation, the character gets none.
        AddCharacterSpecialMode(root, characterId);
        return root;
    }

    /// <summary>
    /// Where the missions' part adds the special mode (its state and sub-states) to a character.
    /// </summary>
    static partial void AddCharacterSpecialMode(GameObject characterRoot, GameEnums.eCharacters characterId);

    private static void BuildGameCharacterMode(GameObject root, string modeId, string otherModeId, Collider2D collider)
    {
        GameObject modeObject = AddChild(root, modeId);
        CharacterState mode = modeObject.AddComponent<CharacterState>();
        Set(mode, "m_CharacterStateID", modeId);
        Set(mode, "m_OnChangeState", otherModeId);
        Set(mode, "m_ModeStateColliders", new List<Collider2D> { collider });

        List<State> subStates = new List<State>();
        // After the id come the end, action-press, lane-change and obstacle-hit targets. Running
        // ends nowhere (NONE), jumps on action, transforms on lane change and hits an obstacle as
        // HITTING_OBSTACLE.
        subStates.Add(AddCharacterSubState<RunningSubState>(modeObject, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE,
            eCharacterSubStateId.JUMPING, eCharacterSubStateId.TRANSFORMING, eCharacterSubStateId.HITTING_OBSTACLE));
        subStates.Add(AddCharacterSubState<JumpingSubState>(modeObject, eCharacterSubStateId.JUMPING, eCharacterSubStateId.JUMP_LANDING,
            eCharacterSubStateId.DOUBLE_JUMPING, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE_JUMP));
        subStates.Add(AddCharacterSubState<JumpLandingSubState>(modeObject, eCharacterSubStateId.JUMP_LANDING, eCharacterSubStateId.RUNNING,
            eCharacterSubStateId.JUMPING, eCharacterSubStateId.TRANSFORMING, eCharacterSubStateId.HITTING_OBSTACLE));
        // Double jumping ignores action press and lane change, so there is no third jump. Both
        // landings go back to RUNNING.
        subStates.Add(AddCharacterSubState<DoubleJumpingSubState>(modeObject, eCharacterSubStateId.DOUBLE_JUMPING, eCharacterSubStateId.DOUBLE_JUMP_LANDING,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE_JUMP));
        subStates.Add(AddCharacterSubState<DoubleJumpLandingSubState>(modeObject, eCharacterSubStateId.DOUBLE_JUMP_LANDING, eCharacterSubStateId.RUNNING,
            eCharacterSubStateId.JUMPING, eCharacterSubStateId.TRANSFORMING, eCharacterSubStateId.HITTING_OBSTACLE));
        // Transforming reacts only to obstacle hits, and also gets m_OnChangeState set to the
        // other mode.
        TransformingSubState transforming = AddCharacterSubState<TransformingSubState>(modeObject, eCharacterSubStateId.TRANSFORMING, eCharacterSubStateId.NONE,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE);
        Set(transforming, "m_OnChangeState", otherModeId);
        subStates.Add(transforming);
        subStates.Add(AddCharacterSubState<HittingObstacleSubState>(modeObject, eCharacterSubStateId.HITTING_OBSTACLE, eCharacterSubStateId.RUNNING,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        subStates.Add(AddCharacterSubState<HittingObstacleOnJumpSubState>(modeObject, eCharacterSubStateId.HITTING_OBSTACLE_JUMP, eCharacterSubStateId.RUNNING,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        // The bridge sub-states react to no input. JumpOutBridge ends in RUNNING and JumpInBridge
        // in NONE.
        subStates.Add(AddCharacterSubState<JumpOutBridge>(modeObject, eCharacterSubStateId.JUMPING_OUT_BRIDGE, eCharacterSubStateId.RUNNING,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        subStates.Add(AddCharacterSubState<JumpInBridge>(modeObject, eCharacterSubStateId.JUMPING_IN_BRIDGE, eCharacterSubStateId.NONE,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        // Each mode ends up with ten sub-states, in the order added.
        Set(mode, "m_SubStates", subStates);
    }

    #endregion

    #region In-Game UI

    /// <summary>
    /// The HUD: power meter with the special button, pause button, hearts, the anchor of the
    /// mission panel, the touch input, the hurt flash and the progression bar.
    /// </summary>
    public static GameObject BuildGameUI()
    {
        GameObject root = CreateInactiveRoot("GameUI");
        GameUI gameUI = root.AddComponent<GameUI>();

        // The power meter is a button panel, and its UIButton also gets a TopIcon sprite below.
        MeterUIPanel meter = AddButtonPanel<MeterUIPanel>(root, "PowerMeter");
        // The HUD's buttons sit at the screen's edges, clear of the swipes.
        meter.transform.localPosition = new Vector3(-800f, -400f, 0f);
        GameObject meterContainer = AddChild(meter.gameObject, "Container");
        Set(meter, "m_MeterRenderer", AddBlankRenderer(AddChild(meterContainer, "Meter")));
        Set(meter, "m_MeterMaterial", CreateBlankMaterial());
        Set(meter, "m_ButtonSprite", AddBlankSprite(meter.gameObject, "ButtonSprite"));
        // The special button's icon, named after the bot that runs.
        Set(meter.UIButton, "m_TopIcon", AddBlankSprite(meter.UIButton.gameObject, "TopIcon"));
        Set(meter, "m_BurningMeter", AddChild(meterContainer, "Burning").AddComponent<ParticleSystem>());
        Set(meter, "m_MeterContainerTransform", meterContainer.transform);
        GameObject trail = AddChild(meter.gameObject, "EnergonTrail");
        // The trail object carries a PoolableObject and sits under the meter. Its destination is
        // inside the meter's container.
        trail.AddComponent<PoolableObject>();
        Set(meter, "m_EnergonTrail", trail.AddComponent<EnergonToMeterTrail>());
        Set(meter, "m_EnergonTrailDestination", AddChild(meterContainer, "TrailDestination").transform);

        PausePanel pause = AddButtonPanel<PausePanel>(root, "Pause");
        // Pause sits top left at -800, 400, the meter bottom left at -800, -400, and the jump
        // button bottom right at 800, -400.
        pause.transform.localPosition = new Vector3(-800f, 400f, 0f);

        GameObject livesObject = AddChild(root, "Lives");
        // The life panel is built without AddButtonPanel, so it has no button, but it gets the
        // same 200 hidden offset.
        LifeUIPanel lives = AddSilentClips(livesObject.AddComponent<LifeUIPanel>());
        lives.m_HiddenPositionDiff = new Vector3(0f, 200f, 0f);
        Set(lives, "m_AddHeartParticle", AddChild(livesObject, "AddHeart").AddComponent<ParticleSystem>());
        List<BudgeAnimator> hearts = new List<BudgeAnimator>();
        // Three hearts 80 apart, at x 0, 80 and 160, each with FULL and HALF clips.
        for (int i = 0; i < 3; i++)
        {
            GameObject heart = AddBlankRenderer(AddChild(livesObject, "Heart" + i)).gameObject;
            heart.transform.localPosition = new Vector3(i * 80f, 0f, 0f);
            hearts.Add(GameBudgeAnimator(heart, "FULL", "HALF"));
        }
        Set(lives, "m_AnimatedHearts", hearts);

        // The jump button and the lane swipe area; swipes also reach the touch controller.
        GameObject controls = AddChild(root, "Controls");
        InGameUIController controller = controls.AddComponent<InGameUIController>();
        Set(controller, "m_ActionButton", AddUiButton<JumpButton>(controls, "JumpButton", new Vector3(800f, -400f, 0f)));
        Set(controller, "m_TransformationMotion", AddChild(controls, "LaneSwipe").AddComponent<TransformationMotion>());

        Set(gameUI, "m_PowerMeterPanel", meter);
        Set(gameUI, "m_PausePanel", pause);
        Set(gameUI, "m_LifePanel", lives);
        Set(gameUI, "m_MissionPanelAnchor", AddChild(root, "MissionPanelAnchor").transform);
        Set(gameUI, "m_GameTouchController", AddChild(root, "Touch").AddComponent<GameTouchController>());
        Set(gameUI, "m_HurtUnderlay", AddBlankRenderer(AddChild(root, "HurtUnderlay")));
        // The progression bar is a child of the HUD root, but no field of GameUI refers to it.
        AddGameProgressionBar(root);
        return root;
    }

    /// <summary>
    /// The bar filled segment by segment, a bot icon riding its curve per quarter.
    /// </summary>
    private static void AddGameProgressionBar(GameObject parent)
    {
        GameObject barObject = AddChild(parent, "ProgressionBar");
        barObject.transform.localPosition = new Vector3(0f, 450f, 0f);
        GameObject curveObject = AddChild(barObject, "Curve");
        BezierPath curve = curveObject.AddComponent<BezierPath>();
        // The curve is 600 wide, from -300 to 300, at the bar's height of 450.
        Set(curve, "m_ControlPoints", new List<Transform> { GameAnchor(curveObject, "Begin", -300f, 0f), GameAnchor(curveObject, "End", 300f, 0f) });
        List<AlriLix> icons = new List<AlriLix>();
        for (int i = 0; i < 4; i++)
        {
            icons.Add(AddBlankSprite(barObject, "BotIcon" + i));
        }
        ProgressionBar bar = barObject.AddComponent<ProgressionBar>();
        Set(bar, "m_Filler", AddBlankRenderer(AddChild(barObject, "Filler")));
        Set(bar, "m_BotIcons", icons);
        Set(bar, "m_Bezier", curve);
    }

    /// <summary>
    /// One panel per game type, as GameUI names them.
    /// </summary>
    private static void AddGameMissionPanels()
    {
        // The timeline panels build on GameMissionPanel, and the flee-disaster panels add fillers
        // and an icon anchor on top of GameTimeLinePanel.
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "FtuxMissionUIPanel", GameFtuxPanel());
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "RescueMissionPanel", GameFleeDisasterPanel<RescueMissionPanel>("RescueMissionPanel").gameObject);
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "SpecialEventMissionPanel", GameFleeDisasterPanel<SpecialEventMissionPanel>("SpecialEventMissionPanel").gameObject);
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "MoroccoEscapePanel", GameTimeLinePanel<MoroccoEscapeMissionPanel>("MoroccoEscapePanel").gameObject);

        // The three civilian icons all sit at the panel's origin.
        CivilianMissionPanel civilians = GameMissionPanel<CivilianMissionPanel>("CivilianMissionPanel");
        List<GameObject> icons = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            icons.Add(AddBlankRenderer(AddChild(civilians.gameObject, "Civilian" + i)).gameObject);
        }
        Set(civilians, "m_CivilianIcons", icons);
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "CivilianMissionPanel", civilians.gameObject);

        // Four game types share the morbot panel and differ only in name and m_GameType.
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "MorbotMissionPanel", GameMorbotPanel("MorbotMissionPanel", GameEnums.eGameType.MORBOT_KING));
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "CatchBaddiesMissionPanel", GameMorbotPanel("CatchBaddiesMissionPanel", GameEnums.eGameType.CATCH_BADDIES));
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "MorbotLeaderMissionPanel", GameMorbotPanel("MorbotLeaderMissionPanel", GameEnums.eGameType.MORBOT_LEADER));
        Resources.RegisterPrefab(MISSION_PANEL_FOLDER + "DisasterMachineMissionPanel", GameMorbotPanel("DisasterMachineMissionPanel", GameEnums.eGameType.DISASTER_MACHINE));
    }

    /// <summary>
    /// The tutorial's panel: an objective for each of its five steps, greyed until the step is done
    /// (as the editor leaves the sprites), and the skip button, which shows itself on a replay.
    /// </summary>
    private static GameObject GameFtuxPanel()
    {
        MissionUIPanel panel = GameMissionPanel<MissionUIPanel>("FtuxMissionUIPanel");
        // The same grey tints each icon at build and is each objective's m_DisabledColor, so every
        // objective starts in the disabled look.
        Color disabledColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        for (int i = 0; i < 5; i++)
        {
            GameObject objectiveObject = AddChild(panel.gameObject, "Objective" + i);
            // Five objectives 100 apart, at x -200, -100, 0, 100, 200.
            objectiveObject.transform.localPosition = new Vector3(-200f + i * 100f, 0f, 0f);
            AlriLix icon = AddBlankSprite(objectiveObject, "Icon");
            icon.color = disabledColor;
            FtuxObjective objective = objectiveObject.AddComponent<FtuxObjective>();
            Set(objective, "m_DisabledColor", disabledColor);
            Set(objective, "m_SpriteCollection", new List<AlriLix> { icon });
        }

        CustomGameButton skipButton = AddUiButton<CustomGameButton>(panel.gameObject, "SkipButton", new Vector3(800f, -100f, 0f));
        // FtuxSkipButton is added to the same object as the button it refers to.
        Set(skipButton.gameObject.AddComponent<FtuxSkipButton>(), "m_Button", skipButton);
        return panel.gameObject;
    }

    private static T GameMissionPanel<T>(string name) where T : MissionUIPanel
    {
        GameObject root = CreateInactiveRoot(name);
        T panel = AddSilentClips(root.AddComponent<T>());
        // Every mission panel root stays inactive and gets the 200 hidden offset.
        panel.m_HiddenPositionDiff = new Vector3(0f, 200f, 0f);
        return panel;
    }

    private static T GameTimeLinePanel<T>(string name) where T : TimeLineMissionPanel
    {
        T panel = GameMissionPanel<T>(name);
        GameObject meterBegin = AddChild(panel.gameObject, "MeterBegin");
        GameObject meterEnd = AddChild(panel.gameObject, "MeterEnd");
        // The meter runs from x 0 to x 600 across the panel.
        meterEnd.transform.localPosition = new Vector3(600f, 0f, 0f);
        Set(panel, "m_MeterBegin", meterBegin.transform);
        Set(panel, "m_MeterEnd", meterEnd.transform);
        Set(panel, "m_TransformerIcon", AddBlankSprite(panel.gameObject, "TransformerIcon"));
        Set(panel, "m_RescueIcon", AddBlankSprite(panel.gameObject, "RescueIcon"));
        return panel;
    }

    private static T GameFleeDisasterPanel<T>(string name) where T : FleeDisasterMissionPanel
    {
        T panel = GameTimeLinePanel<T>(name);
        Set(panel, "m_Filler", AddBlankRenderer(AddChild(panel.gameObject, "Filler")));
        Set(panel, "m_StartFiller", AddBlankRenderer(AddChild(panel.gameObject, "StartFiller")));
        Set(panel, "m_DisasterIconAnchor", AddChild(panel.gameObject, "DisasterIconAnchor").transform);
        return panel;
    }

    private static GameObject GameMorbotPanel(string name, GameEnums.eGameType gameType)
    {
        MorbotMissionPanel panel = GameMissionPanel<MorbotMissionPanel>(name);
        Set(panel, "m_GameType", gameType);
        Set(panel, "m_MorbotLifeRenderer", AddBlankRenderer(AddChild(panel.gameObject, "Life")));
        Set(panel, "m_ColorGradient", new Gradient());
        return panel.gameObject;
    }

    #endregion

    #region Helpers

    private static Transform GameAnchor(GameObject parent, string name, float y)
    {
        // The one-coordinate form puts the anchor at x 0.
        return GameAnchor(parent, name, 0f, y);
    }

    private static Transform GameAnchor(GameObject parent, string name, float x, float y)
    {
        return AddAnchor(parent, name, new Vector3(x, y, 0f));
    }

    private static GameObject GameRendererObject(string name)
    {
        // An inactive root named name, carrying only a blank renderer.
        return AddBlankRenderer(CreateInactiveRoot(name)).gameObject;
    }

    private static BudgeAnimator GameBudgeAnimator(GameObject gameObject, params string[] clipNames)
    {
        AnimationClip[] clips = new AnimationClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
        {
            // No end events are passed, so these clips carry no animation events at all.
            clips[i] = CreateClip(clipNames[i], GAME_CLIP_LENGTH);
        }
        gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(clips);
        return gameObject.AddComponent<BudgeAnimator>();
    }

    private static AnimationDataController GameAnimationData(GameObject gameObject, params string[] clipNames)
    {
        BudgeAnimator budgeAnimator = GameBudgeAnimator(gameObject, clipNames);
        AnimationDataController controller = gameObject.AddComponent<AnimationDataController>();
        controller.Animator = budgeAnimator;
        return controller;
    }

    #endregion
}
