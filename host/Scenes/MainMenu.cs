/*
 * Builds the main menu scene and the prefabs it loads, all from blank objects. RegisterMainMenu
 * hands BuildMainMenu to the scene manager so it runs later, but it builds every disaster scene,
 * every bot and the planet right away and stores each under its Resources path. BuildMainMenu
 * creates an inactive root with the view and its context, then adds the shared screens, Cody, the
 * city table and the light-spot rows. It then adds the world map and the eight states under the
 * context object, wiring each component by field name, and it activates the root last. Path
 * strings made from the folder constants and asset names are registered here and also handed to
 * the context and the bot loaders, so keys and lookups must stay in step.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using TelraTia.Settings.ButtonEffects;
using UnityEngine;
using UnityEngine.SceneManagement;

// The main menu scene ("MainMenu" view key) and the prefabs it loads: what the engine would load from
// the menu scene and its Resources. Art is blank: renderers with plain materials, animations as named
// clips of a fixed length whose events fire as the animation events of the real clips do.
public static partial class Scenes
{
    #region Constants

    /// <summary>
    /// Scene key passed to SceneManager.RegisterScene; the menu is found under this name.
    /// </summary>
    public const string MENU_SCENE_NAME = "MainMenu";
    /// <summary>
    /// Folder prefix for the per-city disaster scene prefabs. RegisterMainMenu stores them under
    /// it, and BuildMainMenu gives the context the same strings as load locations.
    /// </summary>
    public const string MENU_DISASTER_SCENE_FOLDER = "Prefabs/MainMenu/DisasterScenes/";
    /// <summary>
    /// Folder prefix for the bot prefabs, shared by registration and by every selection bot's
    /// loader, which is given this folder as its asset folder.
    /// </summary>
    public const string MENU_BOT_FOLDER = "Prefabs/MainMenu/Bots/";

    /// <summary>
    /// Every blank clip in the menu uses this one length in seconds, so every animation event and
    /// completion fires half a second after a clip starts.
    /// </summary>
    private const float MENU_CLIP_LENGTH = 0.5f;

    #endregion

    #region Registration

    /// <summary>
    /// Registers the scene builder and builds the prefabs. The scene is passed as a method group
    /// and built on each load; the prefab builders are called here, once, and their results are
    /// stored.
    /// </summary>
    public static void RegisterMainMenu()
    {
        // BuildMainMenu is not called here, only handed over.
        SceneManager.RegisterScene(MENU_SCENE_NAME, BuildMainMenu);

        // One disaster scene prefab per city, keyed by folder plus the city's asset name.
        // BuildMenuDisasterScene runs eagerly for each city during registration.
        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            // This key format must match the location strings set on the context in BuildMainMenu,
            // or the context would look up paths that were never registered.
            Resources.RegisterPrefab(MENU_DISASTER_SCENE_FOLDER + GAME_CITIES[i].ToString().EnumToAssetName(), BuildMenuDisasterScene(GAME_CITIES[i]));
        }

        // One bot prefab per character, under the bot folder. The selection bots load from here by
        // the same folder plus the character's asset name.
        for (int i = 0; i < GAME_CHARACTERS.Length; i++)
        {
            Resources.RegisterPrefab(MENU_BOT_FOLDER + GAME_CHARACTERS[i].ToString().EnumToAssetName(), BuildMenuBot(GAME_CHARACTERS[i]));
        }

        // The planet is registered under a fixed literal path rather than a folder constant.
        Resources.RegisterPrefab("Prefabs/Planet/Planet", BuildMenuPlanet());
    }

    #endregion

    #region Main Menu Scene

    /// <summary>
    /// The menu scene: the view root holding the context, its eight states and what they drive.
    /// Everything is built under inactive roots so that Awake runs once the fields are set.
    /// </summary>
    public static void BuildMainMenu()
    {
        // The root stays inactive until the last line of BuildMainMenu.
        GameObject root = CreateInactiveRoot("MainMenu");

        // The view's only wiring is the context, set just below.
        MainMenuView view = root.AddComponent<MainMenuView>();

        GameObject background = AddChild(root, "Background");
        GameObject room = AddChild(background, "Room");
        room.AddComponent<DepthLevelComponent>();
        // Fetches the component just added to fill its four depth levels. See MenuDepthLevels for
        // the values.
        MenuDepthLevels(room.GetComponent<DepthLevelComponent>());
        // Empty placeholder; the context receives it as its portal asset.
        GameObject portal = AddChild(background, "Portal");
        // The loading portal sits here; it stays active while the portal art is hidden.
        GameObject portalAnchor = AddChild(background, "PortalAnchor");

        // Parent for the menu's button panels: settings here, and the back button added in
        // BuildMenuCharacterSelection.
        GameObject uiElement = AddChild(root, "UI");

        // The context gets its own child object, and every state is later added as a child of that
        // object.
        MainMenuContext context = AddChild(root, "MainMenuContext").AddComponent<MainMenuContext>();
        // Links the view to the context before any other wiring, so the view can reach the context
        // once the root activates.
        Set(view, "m_MainMenuContext", context);

        // Shared screens.
        GameObject screenFilter = AddBlankRenderer(AddChild(root, "ScreenFilter")).gameObject;
        // The fade component sits on the same object as the renderer, which the context receives
        // as its screen filter.
        screenFilter.AddComponent<MaterialFadeComponent>();

        GameObject projector = AddBlankRenderer(AddChild(root, "ProjectorScreen")).gameObject;
        // Each clipping component is wrapped in a one-element list when handed to the context
        // below.
        AnimatedClippingComponent projectorClipping = projector.AddComponent<AnimatedClippingComponent>();

        GameObject alertInterface = AddBlankRenderer(AddChild(root, "AlertInterface")).gameObject;
        AnimatedClippingComponent alertClipping = alertInterface.AddComponent<AnimatedClippingComponent>();

        GameObject hologram = AddBlankRenderer(AddChild(root, "HolographicInterface")).gameObject;
        // The two transition clips carry completion events; the two interface clips carry none, so
        // only the transitions signal their end.
        MenuAnimator(hologram,
            CreateClip("TransitionIn", MENU_CLIP_LENGTH, "ANIM_TransitionInComplete"),
            CreateClip("TransitionOut", MENU_CLIP_LENGTH, "ANIM_TransitionOutComplete"),
            CreateClip("InterfaceIn", MENU_CLIP_LENGTH),
            CreateClip("InterfaceOut", MENU_CLIP_LENGTH));
        // The controller shares the object with the animator, so the transition events are raised
        // on the controller's object.
        HolographicInterfaceController hologramController = hologram.AddComponent<HolographicInterfaceController>();
        // The fill is the hologram's own mesh renderer, not a separate child.
        Set(hologramController, "m_Fill", hologram.GetComponent<MeshRenderer>());

        GameObject planetViewer = AddChild(root, "PlanetViewer");
        PlanetViewer planetViewerComponent = planetViewer.AddComponent<PlanetViewer>();
        // The projection renderer is a child of the viewer, wired straight into the PlanetViewer
        // component.
        Set(planetViewerComponent, "m_ProjectionRenderer", AddBlankRenderer(AddChild(planetViewer, "Projection")));

        // Each button shown at once has its own place: settings at the top right, back at the top
        // left (below), the cities in a row on the table, the bots above the light spots.
        SettingsButtonPanel settingsPanel = AddButtonPanel<SettingsButtonPanel>(uiElement, "SettingsPanel");
        // Local position in UI units, mirrored by the back button at (-600, 320).
        settingsPanel.transform.localPosition = new Vector3(600f, 320f, 0f);
        // The settings are behind the age gate.
        settingsPanel.UIButton.gameObject.AddComponent<AgeGateButtonEffect>();

        // Cody is built before the test panel, because the test panel needs the Cody controller it
        // drives.
        CodyController cody = BuildMenuCody(root);
        BuildMenuCodyTestPanel(root, cody);

        // City buttons on the table, with their cards, and the bot light spots for 1 to 3 bots.
        GameObject table = AddChild(root, "Table");
        // Cities are laid out in a row centred on zero with a spacing of 300.
        List<GameObject> disasterLevels = new List<GameObject>();
        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            GameObject level = BuildMenuDisasterLevel(table, GAME_CITIES[i]);
            // If the city array held four entries, i = 0 to 3 gives x = -450, -150, 150 and 450,
            // all at y = -200.
            level.transform.localPosition = new Vector3((i - (GAME_CITIES.Length - 1) * 0.5f) * 300f, -200f, 0f);
            disasterLevels.Add(level);
        }

        // Three setups, for teams of one, two and three bots, kept in that order in the list; each
        // setup starts inactive.
        List<CharacterLightSpotCollection> botSpaces = new List<CharacterLightSpotCollection>();
        for (int count = 1; count <= 3; count++)
        {
            botSpaces.Add(BuildMenuLightSpots(root, count));
        }

        // All context wiring happens after its targets exist. Each name string must match a field
        // on MainMenuContext.
        Set(context, "m_ScreenFilter", screenFilter);
        Set(context, "m_HolographicInterfaceController", hologramController);
        Set(context, "m_PlanetViewer", planetViewerComponent);
        Set(context, "m_PortalAnchor", portalAnchor.transform);
        // Both clipping lists hold exactly one component each.
        Set(context, "m_AlertInterfaceClippingComponents", new List<AnimatedClippingComponent> { alertClipping });
        Set(context, "m_ProjectorDisasterScreenClippingComponents", new List<AnimatedClippingComponent> { projectorClipping });
        Set(context, "m_ProjectorDisasterScreenObject", projector);
        Set(context, "m_SettingsPanel", settingsPanel);
        Set(context, "m_Cody", cody);
        // A fresh blank material, not shared with any renderer built here.
        Set(context, "m_DisasterSceneRenderMaterial", CreateBlankMaterial());
        // These four locations use the same folder and asset-name format as RegisterMainMenu, so
        // each names a registered prefab only if that city is also in GAME_CITIES.
        Set(context, "m_GriffinRockDisasterSceneLocation", MENU_DISASTER_SCENE_FOLDER + GameEnums.eLevel.GRIFFIN_ROCK.ToString().EnumToAssetName());
        Set(context, "m_SeaweedTownDisasterSceneLocation", MENU_DISASTER_SCENE_FOLDER + GameEnums.eLevel.SEAWEED_TOWN.ToString().EnumToAssetName());
        Set(context, "m_FrostBurgDisasterSceneLocation", MENU_DISASTER_SCENE_FOLDER + GameEnums.eLevel.FROSTBURG.ToString().EnumToAssetName());
        Set(context, "m_TechnopolisDisasterSceneLocation", MENU_DISASTER_SCENE_FOLDER + GameEnums.eLevel.TECHNOPOLIS.ToString().EnumToAssetName());
        Set(context, "m_RoomAsset", room);
        Set(context, "m_PortalAsset", portal);
        Set(context, "m_UiElement", uiElement);
        // Same list, same order as the cities on the table.
        Set(context, "m_DisasterLevels", disasterLevels);
        Set(context, "m_BotSpaceSetups", botSpaces);

        // The world map and its city markers, shared by the states that flash it.
        GameObject worldMap = AddBlankRenderer(AddChild(root, "WorldMap")).gameObject;
        // One pulse per city in GAME_CITIES order, parented under the map. The same list object is
        // handed to several states.
        List<MapLocationPulse> pulses = new List<MapLocationPulse>();
        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            pulses.Add(BuildMenuMapLocation(worldMap, GAME_CITIES[i]));
        }

        // States are built after the map and the context wiring, because they receive the map, the
        // pulses, the table and the room.
        BuildMenuStates(context.gameObject, table, worldMap, pulses, uiElement, room);

        // Activation must stay last: anything wired after this line would be missed by the Awake
        // calls it triggers.
        root.SetActive(true);
    }

    /// <summary>
    /// Adds the eight states as children of the context object, each named by its state id through
    /// MenuState, and wires each state's own fields.
    /// </summary>
    private static void BuildMenuStates(GameObject contextObject, GameObject table, GameObject worldMap, List<MapLocationPulse> pulses, GameObject uiElement, GameObject room)
    {
        // The marketing state needs no fields beyond what MenuState sets.
        MenuState<MarketingState>(contextObject, eMainMenuStateId.MARKETING_STATE);

        DisasterMenuState disasterMenu = MenuState<DisasterMenuState>(contextObject, eMainMenuStateId.DISASTER_MENU_STATE);
        // Table, map and pulses come through the shared helper; the same three are also given to
        // the FTUX and post-FTUX states.
        MenuBaseDisasterMenuFields(disasterMenu, table, worldMap, pulses);
        Set(disasterMenu, "m_MainMenuMusic", GameConstants.MAIN_MENU_MUSIC);

        NewDisasterState newDisaster = MenuState<NewDisasterState>(contextObject, eMainMenuStateId.NEW_DISASTER_STATE);
        Set(newDisaster, "m_WorldMap", worldMap);
        // The alert background, bar and icon are children of the state's own object, so they
        // follow that state's active flag.
        Set(newDisaster, "m_AlertBackground", AddBlankRenderer(AddChild(newDisaster.gameObject, "AlertBackground")).gameObject);
        Set(newDisaster, "m_AlertBar", AddBlankRenderer(AddChild(newDisaster.gameObject, "AlertBar")).gameObject);
        Set(newDisaster, "m_AlertIcon", AddBlankRenderer(AddChild(newDisaster.gameObject, "AlertIcon")).gameObject);
        Set(newDisaster, "m_MapLocationPulses", pulses);

        // The selection state's buttons, countdown and back panel are built in
        // BuildMenuCharacterSelection.
        BuildMenuCharacterSelection(MenuState<CharacterSelectionState>(contextObject, eMainMenuStateId.CHARACTER_SELECTION_STATE), uiElement);

        BuildMenuCharacterPayoff(MenuState<CharacterPayoffState>(contextObject, eMainMenuStateId.CHARACTER_PAYOFF_STATE));

        DisasterPayoffState disasterPayoff = MenuState<DisasterPayoffState>(contextObject, eMainMenuStateId.DISASTER_PAYOFF_STATE);
        GameObject payoffPanel = AddChild(disasterPayoff.gameObject, "PayoffUIPanel");
        List<GameObject> payoffAnchors = new List<GameObject>();
        // Nine anchors, 0 to 8 inclusive, 40 apart: x runs from 0 to 320 in steps of 40.
        for (int i = 0; i <= 8; i++)
        {
            GameObject anchor = AddChild(payoffPanel, "PayoffAnchor" + i);
            anchor.transform.localPosition = new Vector3(i * 40f, 0f, 0f);
            payoffAnchors.Add(anchor);
        }
        Set(disasterPayoff, "m_WorldMap", worldMap);
        Set(disasterPayoff, "m_PayoffUIPanel", payoffPanel);
        // The indicator is a child of the panel, alongside the anchors it is placed against.
        Set(disasterPayoff, "m_PayoffIndicator", AddBlankRenderer(AddChild(payoffPanel, "PayoffIndicator")).gameObject);
        Set(disasterPayoff, "m_PayoffAnchors", payoffAnchors);

        FTUXDisasterMenuState ftux = MenuState<FTUXDisasterMenuState>(contextObject, eMainMenuStateId.FTUX_DISASTER_MENU_STATE);
        MenuBaseDisasterMenuFields(ftux, table, worldMap, pulses);
        Set(ftux, "m_MainMenuUI", uiElement);
        // The FTUX state gets the UI root and the music on top of the shared disaster-menu fields.
        Set(ftux, "m_MainMenuMusic", GameConstants.MAIN_MENU_MUSIC);
        GameObject carousel = AddChild(ftux.gameObject, "ScrollingCarousel");
        // One carousel picture per character, 150 apart along x. With four characters they would
        // sit at 0, 150, 300 and 450.
        for (int i = 0; i < GAME_CHARACTERS.Length; i++)
        {
            AddBlankRenderer(AddChild(carousel, "Picture" + i)).transform.localPosition = new Vector3(i * 150f, 0f, 0f);
        }
        // The carousel component is added after its pictures exist, so its children are already in
        // place.
        Set(ftux, "m_ScrollingCarousel", carousel.AddComponent<ScrollingCarouselComponent>());

        PostFTUXDisasterMenuState postFtux = MenuState<PostFTUXDisasterMenuState>(contextObject, eMainMenuStateId.POST_FTUX_DISASTER_MENU_STATE);
        MenuBaseDisasterMenuFields(postFtux, table, worldMap, pulses);
        // This adds a renderer to the room object itself, the same object the context holds as its
        // room asset.
        Set(postFtux, "m_RoomRenderers", new Renderer[] { AddBlankRenderer(room) });
        Set(postFtux, "m_BlackScreen", AddBlankRenderer(AddChild(postFtux.gameObject, "BlackScreen")));
        // A plain child with no renderer or components, given as the text object.
        Set(postFtux, "m_TextGameObject", AddChild(postFtux.gameObject, "MeanwhileText"));
        Set(postFtux, "m_AlertBar", AddBlankRenderer(AddChild(postFtux.gameObject, "AlertBar")).gameObject);
        Set(postFtux, "m_AlertIcon", AddBlankRenderer(AddChild(postFtux.gameObject, "AlertIcon")).gameObject);
    }

    /// <summary>
    /// Sets the three fields every state derived from BaseDisasterMenuState shares, so all three
    /// disaster-menu states see the same table, map and pulse list.
    /// </summary>
    private static void MenuBaseDisasterMenuFields(BaseDisasterMenuState state, GameObject table, GameObject worldMap, List<MapLocationPulse> pulses)
    {
        Set(state, "m_Table", table);
        Set(state, "m_WorldMap", worldMap);
        Set(state, "m_MapLocationPulses", pulses);
    }

    /// <summary>
    /// One city on the table: the scaling button with its collider and pulse, the glow, and the card.
    /// </summary>
    private static GameObject BuildMenuDisasterLevel(GameObject table, GameEnums.eLevel city)
    {
        // The city's button and its card. The object's name includes the city's asset name.
        GameObject level = AddBlankRenderer(AddChild(table, "DisasterLevel" + city.ToString().EnumToAssetName())).gameObject;
        // Starts at zero scale, so the city is invisible until something scales it. The button's
        // normal scale is the context's final display scale.
        level.transform.localScale = Vector3.zero;
        level.AddComponent<Collider>();
        // Added before the button, on the same object as the collider and renderer.
        level.AddComponent<AlriLix>();
        ScalingUIButton button = level.AddComponent<ScalingUIButton>();
        Set(button, "m_NormalScale", MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE);
        // The hit size is 200 by 200, inside the 300 spacing between cities, so neighbouring
        // buttons do not overlap.
        Set(button, "m_Size", new Vector2(200f, 200f));
        level.AddComponent<PulseHint>();

        GameObject card = AddChild(level, "StaticDisasterScene");
        // The card records its city so it can show that city's state and progress.
        StaticDisasterScene staticScene = card.AddComponent<StaticDisasterScene>();
        Set(staticScene, "m_CityType", city);
        Set(staticScene, "m_Frame", AddBlankSprite(card, "Frame"));
        Set(staticScene, "m_FrameNoProgressionBar", AddBlankSprite(card, "FrameNoProgressionBar"));
        Set(staticScene, "m_ProgressionBar", AddBlankSprite(card, "ProgressionBar"));
        Set(staticScene, "m_ProgressionIndicator", AddBlankSprite(card, "ProgressionIndicator"));
        List<Transform> anchors = new List<Transform>();
        // Nine indicator anchors, 0 to 8 inclusive, the same count as the payoff anchors in
        // BuildMenuStates.
        for (int i = 0; i <= 8; i++)
        {
            anchors.Add(AddChild(card, "IndicatorAnchor" + i).transform);
        }
        Set(staticScene, "m_IndicatorAnchors", anchors);
        Set(staticScene, "m_RewardBannerController", BuildMenuRewardBanners(card));
        Set(staticScene, "m_GlowAsset", AddChild(card, "Glow"));
        Set(staticScene, "m_DisabledAsset", AddChild(card, "Disabled"));
        Set(staticScene, "m_PeacefulAsset", AddChild(card, "Peaceful"));
        // Each state and mission gets a one-element list holding one blank sprite named after it.
        Set(staticScene, "m_RedStateCityAssets", new List<AlriLix> { AddBlankSprite(card, "RedCity") });
        Set(staticScene, "m_YellowStateCityAssets", new List<AlriLix> { AddBlankSprite(card, "YellowCity") });
        Set(staticScene, "m_GreenStateCityAssets", new List<AlriLix> { AddBlankSprite(card, "GreenCity") });
        Set(staticScene, "m_BlueStateCityAssets", new List<AlriLix> { AddBlankSprite(card, "BlueCity") });
        Set(staticScene, "m_EvacuateCityAssets", new List<AlriLix> { AddBlankSprite(card, "EvacuateCity") });
        Set(staticScene, "m_RescueStragglersAssets", new List<AlriLix> { AddBlankSprite(card, "RescueStragglers") });
        Set(staticScene, "m_MorbotKingAssets", new List<AlriLix> { AddBlankSprite(card, "MorbotKing") });
        Set(staticScene, "m_DisasterMachineAssets", new List<AlriLix> { AddBlankSprite(card, "DisasterMachine") });
        return level;
    }

    /// <summary>
    /// Builds the silver and gold banners. Each banner has its own animation data with Show and
    /// Idle clips, and the controller holds the two play requests that name those clips.
    /// </summary>
    private static RewardBannersController BuildMenuRewardBanners(GameObject parent)
    {
        GameObject banners = AddChild(parent, "RewardBanners");
        RewardBannersController controller = banners.AddComponent<RewardBannersController>();
        Set(controller, "m_SilverBannerIcon", AddBlankSprite(banners, "SilverIcon"));
        Set(controller, "m_GoldBannerIcon", AddBlankSprite(banners, "GoldIcon"));
        Set(controller, "m_SilverBannerAnimationController", AddAnimationData(AddChild(banners, "SilverBanner"), MENU_CLIP_LENGTH, "Show", "Idle"));
        Set(controller, "m_GoldBannerAnimationController", AddAnimationData(AddChild(banners, "GoldBanner"), MENU_CLIP_LENGTH, "Show", "Idle"));
        // Show is built without the extra flag; Idle is built with true, as every looping request
        // in this file is.
        Set(controller, "m_ShowAnimation", new AnimationDataController.PlayerAnimationData("Show"));
        Set(controller, "m_IdleAnimation", new AnimationDataController.PlayerAnimationData("Idle", true));
        return controller;
    }

    /// <summary>
    /// One pulsing marker per city under the world map, with light, dot and pulse children, each
    /// tagged with its city.
    /// </summary>
    private static MapLocationPulse BuildMenuMapLocation(GameObject worldMap, GameEnums.eLevel city)
    {
        GameObject location = AddChild(worldMap, "MapLocation" + city.ToString().EnumToAssetName());
        MapLocationPulse pulse = location.AddComponent<MapLocationPulse>();
        Set(pulse, "m_Light", AddBlankRenderer(AddChild(location, "Light")).gameObject);
        Set(pulse, "m_Dot", AddBlankRenderer(AddChild(location, "Dot")).gameObject);
        Set(pulse, "m_Pulse", AddBlankRenderer(AddChild(location, "Pulse")).gameObject);
        Set(pulse, "m_City", city);
        return pulse;
    }

    /// <summary>
    /// A row of light spots for a team of the given size; each spot holds a selection bot that loads
    /// the bot's prefab when one is placed on it.
    /// </summary>
    private static CharacterLightSpotCollection BuildMenuLightSpots(GameObject root, int count)
    {
        // The setup's name carries the team size, so LightSpots1 to LightSpots3.
        GameObject setup = AddChild(root, "LightSpots" + count);
        CharacterLightSpotCollection collection = setup.AddComponent<CharacterLightSpotCollection>();
        List<CharacterLightSpotButton> buttons = new List<CharacterLightSpotButton>();
        for (int i = 0; i < count; i++)
        {
            GameObject spot = AddChild(setup, "LightSpot" + i);
            // Spots are centred on zero, 200 apart at y = -150. For count = 3 this gives x = -200,
            // 0 and 200; for count = 1, x = 0.
            spot.transform.localPosition = new Vector3((i - (count - 1) * 0.5f) * 200f, -150f, 0f);
            spot.AddComponent<Collider>();
            spot.AddComponent<RepositionToResizeCam>();
            CharacterLightSpotButton button = spot.AddComponent<CharacterLightSpotButton>();
            Set(button, "m_Size", new Vector2(150f, 150f));
            // Each spot's bot is a selection bot whose loader points at the bot folder, so the
            // prefab it loads must be one registered in RegisterMainMenu.
            Set(button, "m_Bot", MenuSelectionBot(spot, "Bot"));
            Set(button, "m_LightSpotContainer", AddBlankRenderer(AddChild(spot, "LightSpotContainer")).gameObject);
            Set(button, "m_MissionBaseSprite", AddBlankSprite(spot, "MissionBase"));
            Set(button, "m_MissionIconSprite", AddBlankSprite(spot, "MissionIcon"));
            Set(button, "m_MissionIconSpriteOff", AddBlankSprite(spot, "MissionIconOff"));
            // The glow hint is a child of the spot, built by MenuGlow.
            Set(button, "m_Hint", MenuGlow(spot));
            buttons.Add(button);
        }
        Set(collection, "m_LightSpotButtons", buttons);
        // Every setup is returned inactive; which of the three is shown is decided elsewhere.
        setup.SetActive(false);
        return collection;
    }

    /// <summary>
    /// Builds one selection button per character, the countdown panel with its three numbers, and
    /// the back button, and wires them all into the selection state.
    /// </summary>
    private static void BuildMenuCharacterSelection(CharacterSelectionState state, GameObject uiElement)
    {
        List<CharacterSelectionButton> buttons = new List<CharacterSelectionButton>();
        for (int i = 0; i < GAME_CHARACTERS.Length; i++)
        {
            // The lock reads the pack from the object's name, the bot's asset name.
            GameObject buttonObject = AddChild(state.gameObject, GAME_CHARACTERS[i].ToString().EnumToAssetName());
            // Starts collapsed in x and y only; z keeps 1.
            buttonObject.transform.localScale = new Vector3(0f, 0f, 1f);
            AddBlankSprite(buttonObject, "Portrait");
            AddChild(buttonObject, "Collider").AddComponent<Collider>();
            CharacterSelectionButton button = buttonObject.AddComponent<CharacterSelectionButton>();
            Set(button, "m_Size", new Vector2(120f, 120f));
            // The prefix is the same asset name used for the object's name above.
            Set(button, "m_ButtonNamePrefix", GAME_CHARACTERS[i].ToString().EnumToAssetName());
            Set(button, "m_CharacterType", GAME_CHARACTERS[i]);
            Set(button, "m_GlowHint", MenuGlow(buttonObject));
            // The lock component shares the object whose name carries the asset name.
            buttonObject.AddComponent<CustomLockableItem>();
            buttons.Add(button);
        }

        GameObject countdownPanel = AddChild(state.gameObject, "CountdownPanel");
        // Uses world position rather than local, so the panel starts at the context's hide
        // position whatever its parent's transform.
        countdownPanel.transform.position = MainMenuContext.CHECK_MARK_PANEL_HIDE_POSITION;
        CountdownScreen countdown = countdownPanel.AddComponent<CountdownScreen>();
        // Three numbers named Number1 to Number3, each starting inactive.
        GameObject[] numbers = new GameObject[3];
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i] = AddBlankRenderer(AddChild(countdownPanel, "Number" + (i + 1))).gameObject;
            numbers[i].SetActive(false);
        }
        Set(countdown, "m_CountdownNumbersVisual", numbers);

        Set(state, "m_CharacterSelectionButtons", buttons);
        Set(state, "m_CountdownPanel", countdownPanel);
        Set(state, "m_CountdownScreen", countdown);
        UIButtonPanel backPanel = AddButtonPanel<UIButtonPanel>(uiElement, "BackButtonPanel");
        // Mirrors the settings panel at the top left.
        backPanel.transform.localPosition = new Vector3(-600f, 320f, 0f);
        Set(state, "m_BackButtonPanel", backPanel);
    }

    /// <summary>
    /// Builds the hero pose, with one payoff controller per team size, and the entrance that moves
    /// bots from the portal into a row.
    /// </summary>
    private static void BuildMenuCharacterPayoff(CharacterPayoffState state)
    {
        GameObject heroPose = AddChild(state.gameObject, "HeroPose");
        CharacterPayoffHeroPoseController poseController = heroPose.AddComponent<CharacterPayoffHeroPoseController>();
        GameObject container = AddChild(heroPose, "CharacterContainer");
        List<BotPayoffController> controllers = new List<BotPayoffController>();
        // Teams of one to three, as with the light spots, each starting inactive.
        for (int count = 1; count <= 3; count++)
        {
            GameObject team = AddChild(container, "Team" + count);
            BotPayoffController controller = team.AddComponent<BotPayoffController>();
            List<CharacterSelectionBot> bots = new List<CharacterSelectionBot>();
            for (int i = 0; i < count; i++)
            {
                CharacterSelectionBot bot = MenuSelectionBot(team, "Bot" + i);
                // Same spacing as the light spots (200 apart, centred), but at y = 0. Team3 gets x
                // = -200, 0 and 200.
                bot.transform.localPosition = new Vector3((i - (count - 1) * 0.5f) * 200f, 0f, 0f);
                bots.Add(bot);
            }
            Set(controller, "m_Bots", bots);
            team.SetActive(false);
            controllers.Add(controller);
        }
        Set(poseController, "m_CharacterContainer", container.transform);
        Set(poseController, "m_BotControllers", controllers);

        // The pose controller holds the container and all three team controllers; the state holds
        // the pose controller.
        Set(state, "m_HeroPoseSequence", poseController);
        Set(state, "m_ScreenFlash", AddBlankRenderer(AddChild(state.gameObject, "ScreenFlash")));

        // The bots' jump out of the portal into their row.
        GameObject entrance = AddChild(state.gameObject, "Entrance");
        CharacterPayoffEntranceController entranceController = entrance.AddComponent<CharacterPayoffEntranceController>();
        // Portal at x = -300 and first destination at x = -100. The 200 offset matches the row
        // spacing used for the spots and teams.
        Set(entranceController, "m_PortalAnchor", AddAnchor(entrance, "Portal", new Vector3(-300f, 0f, 0f)));
        Set(entranceController, "m_CharacterContainer", AddChild(entrance, "CharacterContainer").transform);
        Set(entranceController, "m_PrimaryDestination", AddAnchor(entrance, "PrimaryDestination", new Vector3(-100f, 0f, 0f)));
        Set(entranceController, "m_DestinationOffset", new Vector3(200f, 0f, 0f));
    }

    /// <summary>
    /// Cody on the hologram: his body and mouth animators with the clips he plays, and his shoulder.
    /// </summary>
    private static CodyController BuildMenuCody(GameObject root)
    {
        GameObject codyObject = AddChild(root, "Cody");
        GameObject body = AddChild(codyObject, "Body");
        // Body clips come in groups of three: into a pose, its idle, and back to neutral. The
        // first three clips are separate.
        AddAnimationData(body, MENU_CLIP_LENGTH,
            "in", "out", "YeahSir",
            "NeutralToHappyPose", "HappyPoseIdle", "HappyPoseToNeutral",
            "NeutralToStressed", "StressedIdle", "StressedToNeutral",
            "NeutralToPoint", "PointIdle", "PointToNeutral",
            "NeutralToCOMEON", "COMEONidle", "COMEONToNeutral");
        GameObject mouth = AddChild(body, "Mouth");
        // The mouth gets its own animation data, separate from the body's.
        AddAnimationData(mouth, MENU_CLIP_LENGTH, "Happy_Idle", "Normal_Idle", "Ohoh_Idle", "Talk_Cycle");

        CodyController cody = codyObject.AddComponent<CodyController>();
        // The controller uses the data components that AddAnimationData put on the body and mouth
        // objects.
        Set(cody, "m_CodyBudgeAnimator", body.GetComponent<AnimationDataController>());
        // The shoulder is a child of the body, so it moves with the body.
        Set(cody, "m_CodyShoulder", AddChild(body, "Shoulder").transform);
        Set(cody, "m_MouthAnimator", mouth.GetComponent<AnimationDataController>());
        return cody;
    }

    /// <summary>
    /// The QA panel that drives the menu's Cody by hand, one button for each move; shown only when the
    /// debug buttons are.
    /// </summary>
    private static void BuildMenuCodyTestPanel(GameObject root, CodyController cody)
    {
        GameObject panel = AddChild(root, "CodyTestPanel");
        // The DebugButtons component shares the panel object with the test controller.
        panel.AddComponent<DebugButtons>();
        CodyTestController test = panel.AddComponent<CodyTestController>();
        Set(test, "m_Cody", cody);
        Set(test, "m_PointTarget", AddChild(panel, "PointTarget").transform);

        // Delegates bound to this test controller; their order sets the button order from top to
        // bottom.
        System.Action[] moves =
        {
            test.PointAtRandom, test.PlayIn, test.PlayOut, test.PlayIdle, test.PlayTalk, test.PlayTalkFor2Seconds, test.PlayVictoryPose,
            test.StateChange_Happy, test.StateChange_Stressed, test.StateChange_Point, test.StateChange_ComeOn
        };
        for (int i = 0; i < moves.Length; i++)
        {
            // Each button is named after its method and stacked 90 apart from y = 450. With eleven
            // moves, the last sits at 450 - 10 × 90 = -450.
            AddUiButton<CustomGameButton>(panel, moves[i].Method.Name, new Vector3(-850f, 450f - i * 90f, 0f)).ButtonFiredResponse += moves[i];
        }
    }

    #endregion

    #region Prefabs

    /// <summary>
    /// A city's disaster scene, rendered by its own camera onto the projector: state and mission
    /// groups, and the animated elements the selection and payoff play for each mission.
    /// </summary>
    private static GameObject BuildMenuDisasterScene(GameEnums.eLevel city)
    {
        // The scene root stays inactive after this builder returns; only BuildMainMenu activates
        // its own root.
        GameObject root = CreateInactiveRoot("DisasterScene" + city.ToString().EnumToAssetName());

        // The scene's camera starts disabled, unlike the planet's render camera, which is left
        // enabled.
        AddChild(root, "RenderCamera").AddComponent<Camera>().enabled = false;

        // The sky, calm or darkened by the disaster.
        ColourChanger sky = AddBlankRenderer(AddChild(root, "Sky")).gameObject.AddComponent<ColourChanger>();
        // Base sky colour is a fixed light blue. The secondary colour is looked up per city in the
        // constants.
        Set(sky, "m_BaseColour", new Color(0.5f, 0.75f, 1f, 1f));
        Set(sky, "m_SecondaryColour", GameConstants.LEVEL_DISASTER_COLOR_ICON[city]);
        Set(sky, "m_Renderer", sky.GetComponent<Renderer>());

        DisasterScene scene = root.AddComponent<DisasterScene>();
        Set(scene, "m_CityType", city);

        // The city in each danger colour and the assets of each mission.
        Set(scene, "m_RedStateAssets", new List<GameObject> { MenuDisasterElements(MenuVisualElement(root, "RedState"), city) });
        // The name string has to match the DisasterScene field exactly as written.
        Set(scene, "m_YellowSateAssets", new List<GameObject> { MenuVisualElement(root, "YellowState") });
        Set(scene, "m_GreenStateAssets", new List<GameObject> { MenuVisualElement(root, "GreenState") });
        Set(scene, "m_BlueStateAssets", new List<GameObject> { MenuVisualElement(root, "BlueState") });
        Set(scene, "m_EvacuateCityAssets", new List<GameObject> { MenuVisualElement(root, "EvacuateCityAssets") });
        // The stragglers group gets three waving animators from MenuStragglers.
        Set(scene, "m_RescueStragglersAssets", new List<GameObject> { MenuStragglers(MenuVisualElement(root, "RescueStragglersAssets")) });
        Set(scene, "m_CatchBaddiesAssets", new List<GameObject> { MenuVisualElement(root, "CatchBaddiesAssets") });
        Set(scene, "m_MorbotKingAssets", new List<GameObject> { MenuVisualElement(root, "MorbotKingAssets") });
        Set(scene, "m_DisasterMachineAssets", new List<GameObject> { MenuVisualElement(root, "DisasterMachineAssets") });

        // The animated scene the bot selection and the payoff play for each mission.
        GameObject evacuate = AddChild(root, "EvacuateCityElements");
        EvacuateCityVisualElements evacuateElements = evacuate.AddComponent<EvacuateCityVisualElements>();
        Set(evacuateElements, "m_LeftCivilianSprite", AddBlankSprite(evacuate, "LeftCivilian"));
        Set(evacuateElements, "m_RightCivilianSprite", AddBlankSprite(evacuate, "RightCivilian"));
        Set(evacuateElements, "m_CenterCivilianSprite", AddBlankSprite(evacuate, "CenterCivilian"));

        GameObject rescue = AddChild(root, "RescueStragglersElements");
        GameObject stragglers = AddChild(rescue, "Stragglers");
        AddBlankSprite(stragglers, "Straggler");
        RescueStragglersVisualElements rescueElements = rescue.AddComponent<RescueStragglersVisualElements>();
        Set(rescueElements, "m_AnimationDataController", AddAnimationData(stragglers, MENU_CLIP_LENGTH, "Loop"));
        // The stragglers animate on the inner Stragglers child, not on the group that holds the
        // component.
        Set(rescueElements, "m_LoopingAnimation", new AnimationDataController.PlayerAnimationData("Loop", true));

        GameObject catchBaddies = AddChild(root, "CatchBaddiesElements");
        CatchBaddiesVisualElements catchElements = catchBaddies.AddComponent<CatchBaddiesVisualElements>();
        // One morbot with a single Loop clip, in a one-element list.
        Set(catchElements, "m_MorbotAnimators", new List<AnimationDataController> { AddAnimationData(AddBlankRenderer(AddChild(catchBaddies, "Morbot")).gameObject, MENU_CLIP_LENGTH, "Loop") });
        Set(catchElements, "m_MorbotLoopingAnimationData", new AnimationDataController.PlayerAnimationData("Loop", true));

        GameObject king = AddChild(root, "MorbotKingElements");
        MorbotKingVisualElement kingElements = king.AddComponent<MorbotKingVisualElement>();
        // The king's animator has three clips; only Idle and the two taunts are requested below.
        Set(kingElements, "m_MorbotKingAnimator", AddAnimationData(AddBlankRenderer(AddChild(king, "MorbotKing")).gameObject, MENU_CLIP_LENGTH, "Idle", "TauntLeft", "TauntRight"));
        Set(kingElements, "m_IdleAnimation", new AnimationDataController.PlayerAnimationData("Idle"));
        Set(kingElements, "m_TauntLeftAnimation", new AnimationDataController.PlayerAnimationData("TauntLeft"));
        Set(kingElements, "m_TauntRightAnimation", new AnimationDataController.PlayerAnimationData("TauntRight"));

        GameObject machine = AddChild(root, "DisasterMachineElements");
        GameObject machineObject = AddBlankRenderer(AddChild(machine, "DisasterMachine")).gameObject;
        // The animator and its controller share the machine object; the light orb is that same
        // object's renderer.
        AnimationDataController machineAnimation = AddAnimationData(machineObject, MENU_CLIP_LENGTH, "RetractIdle", "Activate", "ActiveIdle", "Destroyed");
        DisasterMachineController machineController = machineObject.AddComponent<DisasterMachineController>();
        Set(machineController, "m_AnimationController", machineAnimation);
        Set(machineController, "m_LightOrb", machineObject.GetComponent<Renderer>());
        DisasterMachineVisualElements machineElements = machine.AddComponent<DisasterMachineVisualElements>();
        Set(machineElements, "m_DisasterMachineController", machineController);
        Set(machineElements, "m_MorbotLoopAnimation", new AnimationDataController.PlayerAnimationData("Loop", true));
        // The machine group gets its own looping morbot, separate from the catch-baddies one.
        Set(machineElements, "m_MorbotAnimators", new List<AnimationDataController> { AddAnimationData(AddBlankRenderer(AddChild(machine, "Morbot")).gameObject, MENU_CLIP_LENGTH, "Loop") });

        // Lists the five element sets; the state and mission assets above are separate lists.
        Set(scene, "m_AnimatedVisualElements", new List<AnimatedVisualElements> { evacuateElements, rescueElements, catchElements, kingElements, machineElements });
        return root;
    }

    /// <summary>
    /// A bot as it stands on a light spot: the animator with its start, idle and roll-out clips.
    /// </summary>
    private static GameObject BuildMenuBot(GameEnums.eCharacters character)
    {
        // The object's name is the character's asset name, the same name used at the end of its
        // registered path.
        GameObject root = CreateInactiveRoot(character.ToString().EnumToAssetName());
        AddBlankRenderer(root);
        // Three clips on one budge animator, all of the shared menu length.
        AddBudgeAnimator(root, MENU_CLIP_LENGTH, "Start", "Idle", "Play");
        return root;
    }

    /// <summary>
    /// The planet with its animation rig (the named anchors its parts move under), its beams and the
    /// camera that renders it onto the projector.
    /// </summary>
    private static GameObject BuildMenuPlanet()
    {
        GameObject root = CreateInactiveRoot("Planet");

        GameObject rig = AddChild(root, "PlanetRig");
        // The rig's single Loop clip drives the anchors added under it.
        AnimationDataController rigAnimation = AddAnimationData(rig, MENU_CLIP_LENGTH, "Loop");
        AddChild(rig, "Earth_Anchor_child");
        AddChild(rig, "Earth_Atmosfere_Anchor_child");
        AddChild(rig, "Cloud_Anchor_child");
        AddChild(rig, "Cloud_Shadow_Anchor_child");

        Planet planet = root.AddComponent<Planet>();
        Set(planet, "m_Animation", rigAnimation);
        Set(planet, "m_LoopAnimationData", new AnimationDataController.PlayerAnimationData("Loop", true));
        // The visible parts are direct children of the root, not of the rig's anchors.
        Set(planet, "m_EarthGameObject", AddBlankRenderer(AddChild(root, "Earth")).gameObject);
        Set(planet, "m_AtmosphereGameObject", AddBlankRenderer(AddChild(root, "Atmosphere")).gameObject);
        Set(planet, "m_CloudsGameObject", AddBlankRenderer(AddChild(root, "Clouds")).gameObject);
        Set(planet, "m_CloudsShadowGameObject", AddBlankRenderer(AddChild(root, "CloudsShadow")).gameObject);

        List<PlanetBeam> beams = new List<PlanetBeam>();
        // One beam per city, in GAME_CITIES order, each tagged with its level.
        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            GameObject beamObject = AddChild(root, "Beam" + GAME_CITIES[i].ToString().EnumToAssetName());
            PlanetBeam beam = beamObject.AddComponent<PlanetBeam>();
            Set(beam, "m_Level", GAME_CITIES[i]);
            // Each beam's animation lives on a child object, with three clips requested in order:
            // appear, loop, disappear.
            Set(beam, "m_Animation", AddAnimationData(AddChild(beamObject, "BeamAnimation"), MENU_CLIP_LENGTH, "Appear", "ShowLoop", "Disappear"));
            Set(beam, "m_AppearanceAnimationData", new AnimationDataController.PlayerAnimationData("Appear"));
            Set(beam, "m_ShowLoopAnimationData", new AnimationDataController.PlayerAnimationData("ShowLoop", true));
            Set(beam, "m_DisappearanceAnimationData", new AnimationDataController.PlayerAnimationData("Disappear"));
            beams.Add(beam);
        }
        Set(planet, "m_PlanetBeams", beams);

        // Unlike the disaster scene's camera, this one is left enabled.
        Camera renderCamera = AddChild(root, "RenderCamera").AddComponent<Camera>();
        Set(planet, "m_RenderCamera", renderCamera);
        return root;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Adds a state of type T on a child named by the id's string value. AddSilentClips is applied
    /// before the id is stored, and the same string is both the object's name and the state's id.
    /// </summary>
    private static T MenuState<T>(GameObject contextObject, eMainMenuStateId id) where T : MainMenuState
    {
        string stateId = id.Value;
        T state = AddSilentClips(AddChild(contextObject, stateId).AddComponent<T>());
        state.m_MainMenuStateId = stateId;
        return state;
    }

    /// <summary>
    /// A blank sprite the disaster scene fades in and out with its group.
    /// </summary>
    private static GameObject MenuVisualElement(GameObject parent, string name)
    {
        // The group is a plain child; the sprite inside it, named after the group plus Sprite,
        // carries the element component.
        GameObject group = AddChild(parent, name);
        AddBlankSprite(group, name + "Sprite").gameObject.AddComponent<AlriLixVisualElements>();
        return group;
    }

    /// <summary>
    /// The disaster striking a city in danger: its particles (per device tier) and its animation, shown and hidden
    /// with the red state, and the city's own effect: Griffin Rock's lava fires, Seaweed Town's tidal wave,
    /// Technopolis' spinning tornado.
    /// </summary>
    private static GameObject MenuDisasterElements(GameObject group, GameEnums.eLevel city)
    {
        // The high-end system lives in the toggle; the smoke is the element's own list, which also
        // refers to the toggle.
        GameObject particlesObject = AddChild(group, "DisasterParticles");
        ToggableParticles toggable = particlesObject.AddComponent<ToggableParticles>();
        Set(toggable, "m_ParticlesHighEnd", new List<ParticleSystem> { AddChild(particlesObject, "HighEnd").AddComponent<ParticleSystem>() });
        ParticleVisualElement particles = particlesObject.AddComponent<ParticleVisualElement>();
        Set(particles, "m_Particles", new List<ParticleSystem> { AddChild(particlesObject, "Smoke").AddComponent<ParticleSystem>() });
        Set(particles, "m_ToggableParticles", toggable);

        GameObject animated = AddChild(group, "DisasterAnimation");
        // One looping Disaster clip, built on a child with its own renderer.
        BudgeAnimatorDisasterElement animation = animated.AddComponent<BudgeAnimatorDisasterElement>();
        Set(animation, "m_AnimationDataController", AddAnimationData(AddBlankRenderer(AddChild(animated, "Disaster")).gameObject, MENU_CLIP_LENGTH, "Loop"));
        Set(animation, "m_AnimationData", new AnimationDataController.PlayerAnimationData("Loop", true));

        // Only three cities get an extra effect; any other city, FROSTBURG for one, gets only the
        // particles and the animation.
        if (city == GameEnums.eLevel.GRIFFIN_ROCK)
        {
            GameObject fires = AddChild(group, "Fires");
            DynamicFireController fireController = fires.AddComponent<DynamicFireController>();
            List<DynamicFire> fireList = new List<DynamicFire>();
            // Two fires, each a DynamicFire with a scalable particle system on the same object.
            for (int i = 0; i < 2; i++)
            {
                GameObject fire = AddChild(fires, "Fire" + i);
                fireList.Add(fire.AddComponent<DynamicFire>());
                Set(fire.AddComponent<ScalableParticleSystem>(), "m_ParticleSystem", fire.AddComponent<ParticleSystem>());
            }
            Set(fireController, "m_Fires", fireList);
            // The fire loop is a silent clip of the shared short sound-effect length.
            Set(fireController, "m_FireLoop", CreateSilentClip("FireLoop", SHORT_SFX_LENGTH));
        }
        else if (city == GameEnums.eLevel.SEAWEED_TOWN)
        {
            GameObject wave = AddChild(group, "TidalWave");
            TidalWaveFX waveFX = wave.AddComponent<TidalWaveFX>();
            // The top anchor sits 200 above the wave's origin, with foam and top particles on
            // their own children.
            Set(waveFX, "m_TopParticleAnchor", AddAnchor(wave, "TopAnchor", new Vector3(0f, 200f, 0f)));
            Set(waveFX, "m_FoamParticles", AddChild(wave, "Foam").AddComponent<ParticleSystem>());
            Set(waveFX, "m_TopParticles", AddChild(wave, "Top").AddComponent<ParticleSystem>());
        }
        else if (city == GameEnums.eLevel.TECHNOPOLIS)
        {
            AxisRotator tornado = AddBlankRenderer(AddChild(group, "Tornado")).gameObject.AddComponent<AxisRotator>();
            // The tornado spins about y at a rate of 6; x and z stay at zero.
            Set(tornado, "m_RotationRate", new Vector3(0f, 6f, 0f));
        }
        return group;
    }

    /// <summary>
    /// Stragglers waiting on the roofs, one of them waving at a time.
    /// </summary>
    private static GameObject MenuStragglers(GameObject group)
    {
        // Three stragglers, each with a single Wave clip. One wave request is shared by all three
        // controllers.
        MultipleInstanceBudgeAnimatorVisualElement stragglers = group.AddComponent<MultipleInstanceBudgeAnimatorVisualElement>();
        List<AnimationDataController> animators = new List<AnimationDataController>();
        for (int i = 0; i < 3; i++)
        {
            animators.Add(AddAnimationData(AddBlankRenderer(AddChild(group, "Straggler" + i)).gameObject, MENU_CLIP_LENGTH, "Wave"));
        }
        Set(stragglers, "m_AnimationDataControllers", animators);
        Set(stragglers, "m_AnimationData", new AnimationDataController.PlayerAnimationData("Wave"));
        return group;
    }

    private static GlowHint MenuGlow(GameObject parent)
    {
        // The hint's glow is the renderer on the glow object itself.
        GameObject glow = AddBlankRenderer(AddChild(parent, "Glow")).gameObject;
        GlowHint hint = glow.AddComponent<GlowHint>();
        Set(hint, "m_Glow", glow.GetComponent<Renderer>());
        return hint;
    }

    /// <summary>
    /// Each selection bot gets a loader that points at the bot folder; what it loads there is
    /// decided by the bot.
    /// </summary>
    private static CharacterSelectionBot MenuSelectionBot(GameObject parent, string name)
    {
        GameObject botObject = AddChild(parent, name);
        ResourceAssetLoader.Loader loader = botObject.AddComponent<ResourceAssetLoader.Loader>();
        Set(loader, "m_AssetFolder", MENU_BOT_FOLDER);
        return botObject.AddComponent<CharacterSelectionBot>();
    }

    private static void MenuDepthLevels(DepthLevelComponent depth)
    {
        // Default and level 1 are the same, at the origin with scale 1. Level 2 moves 50 along z
        // and scales 1.2; level 3 moves 100 and scales 1.4.
        Set(depth, "m_DefaultLevelData", MenuDepth(Vector3.zero, Vector3.one));
        Set(depth, "m_Level1Data", MenuDepth(Vector3.zero, Vector3.one));
        Set(depth, "m_Level2Data", MenuDepth(new Vector3(0f, 0f, 50f), Vector3.one * 1.2f));
        Set(depth, "m_Level3Data", MenuDepth(new Vector3(0f, 0f, 100f), Vector3.one * 1.4f));
    }

    /// <summary>
    /// Wraps a position and a scale in a new data object, so each level gets its own instance.
    /// </summary>
    private static DepthLevelComponent.DepthLevelData MenuDepth(Vector3 position, Vector3 scale)
    {
        DepthLevelComponent.DepthLevelData data = new DepthLevelComponent.DepthLevelData();
        data.m_Position = position;
        data.m_Scale = scale;
        return data;
    }

    private static Animator MenuAnimator(GameObject gameObject, params AnimationClip[] clips)
    {
        Animator animator = gameObject.AddComponent<Animator>();
        // The clips are passed in the order given, as in the hologram's TransitionIn,
        // TransitionOut, InterfaceIn and InterfaceOut.
        animator.runtimeAnimatorController = new RuntimeAnimatorController(clips);
        return animator;
    }

    #endregion
}
