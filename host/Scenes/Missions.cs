/*
 * Builds the mission prefabs in code and registers them under resource paths: the Simon pop-up
 * scene, the bots' special powers and double jumps, the morbot and its puppet, the leader and
 * special events with their incidents and intro panels, and the mission gameplay contexts.
 * RegisterMissions is the entry point and runs each registration step in turn. Each Build method
 * assembles a hierarchy of children, anchors and blank renderers, then passes components and
 * values to Set under their field names. Shared prefabs, such as the incidents and the charging
 * effect, are built once and handed to every event that uses them. AddCharacterSpecialMode and
 * AddGamePlayContextParts are partial-method bodies that add mission parts to a character root or
 * a context root passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes and prefabs of the missions: the Simon mini-game view (the disaster machine pop-up),
// civilians, morbots, special events and leader attacks, the bots' special powers, the boss and the
// mission game contexts (what the engine would load; the art is left out).
public static partial class Scenes
{
    // Clips of the missions' placeholder animators last this long.
    public const float MISSION_CLIP_LENGTH = 0.2f;

    // The power's clips on the bot; a power that ends by itself loops its middle clip.
    public const string POWER_START_CLIP = "PowerStart";
    public const string POWER_LOOP_CLIP = "PowerLoop";
    public const string POWER_END_CLIP = "PowerEnd";
    /// <summary>
    /// Length of the power's loop clip: 1.5 s, against the 0.2 s of the other mission clips. The
    /// default charge power's single "start" clip is also given this length, so its effect lasts as
    /// long as the bot's loop clip.
    /// </summary>
    public const float POWER_LOOP_LENGTH = 1.5f;
    /// <summary>
    /// Looped by the special mode's changing-lane sub-state. AddCharacterSpecialMode adds a clip
    /// with this name to the bot's animator, alongside the three power clips, so the name resolves
    /// on every bot that gets a special mode.
    /// </summary>
    public const string SPECIAL_CHANGE_LANE_CLIP = "SpecialChangeLane";

    /// <summary>
    /// Folder of the special-power prefabs that RegisterSpecials registers. A prefab's name is
    /// appended directly, giving for example
    /// Prefabs/Game/CharacterSpecialEffects/SpecialPowers/WaterJetSpecial.
    /// </summary>
    public const string SPECIAL_POWERS_FOLDER = "Prefabs/Game/CharacterSpecialEffects/SpecialPowers/";
    /// <summary>
    /// Folder of the double-jump effect prefabs, joined to their names the same way as the special
    /// powers.
    /// </summary>
    public const string DOUBLE_JUMPS_FOLDER = "Prefabs/Game/CharacterSpecialEffects/DoubleJumps/";

    /// <summary>
    /// Registers every mission scene and prefab: first the Simon pop-up scene, then the specials,
    /// the morbots, the events and the mission contexts. Each step builds its prefabs at once and
    /// registers them by path.
    /// </summary>
    public static void RegisterMissions()
    {
        // The scene is registered with a lambda, so BuildSimonView runs only when SceneManager
        // invokes it. Every other step below builds its objects at once.
        SceneManager.RegisterScene("DISASTER_MACHINE_POP_UP", () => BuildSimonView());
        RegisterSpecials();
        RegisterMorbots();
        RegisterEvents();
        RegisterMissionContexts();
    }

    #region Mission game contexts
    /// <summary>
    /// Registers the four mission contexts under GAMEPLAY_CONTEXT_FOLDER, and the Morocco pod
    /// character under the characters' folder. The plain catch-baddies context gets its catch parts
    /// here, and BuildDisasterMachineContext adds the same parts itself. Both contexts therefore
    /// carry a CatchMorbotSetup and a MorbotGroupController.
    /// </summary>
    private static void RegisterMissionContexts()
    {
        GameObject catchBaddies = BuildGamePlayContext<GamePlayContextCatchBaddies>("GamePlayContextCatchBaddies");
        AddCatchBaddiesParts(catchBaddies);
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "CatchBaddies", catchBaddies);

        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "DisasterMachine", BuildDisasterMachineContext());
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "MorbotKing", BuildMorbotKingContext());
        Resources.RegisterPrefab(GAMEPLAY_CONTEXT_FOLDER + "MoroccoEscape", BuildMoroccoEscapeContext());
        // The pod is built by BuildGameCharacter with the MOROCCO_POD id. It is registered at a
        // path of its own under Prefabs/Game/Characters, not in the context folder.
        Resources.RegisterPrefab("Prefabs/Game/Characters/MoroccoPod", BuildGameCharacter(GameEnums.eCharacters.MOROCCO_POD));
    }

    /// <summary>
    /// The morbot group flying ahead (its anchors, the first one the leader's) and where the bot
    /// catches the trail-off morbot.
    /// </summary>
    private static void AddCatchBaddiesParts(GameObject root)
    {
        // The root must already carry a GamePlayContextCatchBaddies, or a type derived from it,
        // for GetComponent to return it. BuildGamePlayContext adds the context component. The
        // disaster-machine root passes its DisasterMachineContext here, so that type is looked up
        // as a GamePlayContextCatchBaddies.
        GamePlayContextCatchBaddies context = root.GetComponent<GamePlayContextCatchBaddies>();

        GameObject setupObject = AddChild(root, "CatchMorbotSetup");
        CatchMorbotSetup setup = setupObject.AddComponent<CatchMorbotSetup>();
        // The morbot anchor sits at (-250, 250). That is the same point as every group anchor's
        // TrailOff anchor built below, so the trail-off morbot and the catch share one spot.
        Transform morbotAnchor = AddAnchor(setupObject, "MorbotAnchor", new Vector3(-250f, 250f, 0f));
        Set(setup, "m_MorbotAnchor", morbotAnchor);
        // The player anchor at (-600, 0) coincides with the path's Start control point, so the
        // catch path begins at the player anchor.
        Set(setup, "m_PlayerAnchor", AddAnchor(setupObject, "PlayerAnchor", new Vector3(-600f, 0f, 0f)).gameObject);
        GameObject pathObject = AddChild(setupObject, "Path");
        BezierPath path = pathObject.AddComponent<BezierPath>();
        // Four control points in list order. The path goes from (-600, 0) up to (-500, 400),
        // across to (-300, 400), and down to (-250, 300), which is 50 units above the morbot
        // anchor.
        Set(path, "m_ControlPoints", new List<Transform>
        {
            AddAnchor(pathObject, "Start", new Vector3(-600f, 0f, 0f)),
            AddAnchor(pathObject, "Up", new Vector3(-500f, 400f, 0f)),
            AddAnchor(pathObject, "Down", new Vector3(-300f, 400f, 0f)),
            AddAnchor(pathObject, "OnMorbot", new Vector3(-250f, 300f, 0f))
        });
        Set(setup, "m_Path", path);
        Set(context, "m_CatchMorbotSetup", setup);

        GameObject groupObject = AddChild(root, "MorbotGroup");
        MorbotGroupController group = groupObject.AddComponent<MorbotGroupController>();
        List<MorbotAnchor> anchors = new List<MorbotAnchor>();
        // Four anchors. For index i the height is 300 + 60·i, and the x positions step by 150. For
        // example, i = 2 gives y 420, Start and Current at x 900, End at x 500, and IntroStart at
        // x 0.
        for (int i = 0; i < 4; i++)
        {
            GameObject anchorObject = AddChild(groupObject, "Anchor" + i);
            MorbotAnchor anchor = anchorObject.AddComponent<MorbotAnchor>();
            float y = 300f + i * 60f;
            Set(anchor, "m_StartAnchor", AddAnchor(anchorObject, "Start", new Vector3(600f + i * 150f, y, 0f)));
            Set(anchor, "m_EndAnchor", AddAnchor(anchorObject, "End", new Vector3(200f + i * 150f, y, 0f)));
            // Current starts on the Start point, so each anchor's current transform begins where
            // its start anchor is.
            Set(anchor, "m_CurrentTransform", AddAnchor(anchorObject, "Current", new Vector3(600f + i * 150f, y, 0f)));
            // Every TrailOff anchor is the same point, (-250, 250), matching the catch setup's
            // morbot anchor whatever the anchor's index.
            Set(anchor, "m_TrailOffAnchor", AddAnchor(anchorObject, "TrailOff", new Vector3(-250f, 250f, 0f)));
            Set(anchor, "m_IntroStartAnchor", AddAnchor(anchorObject, "IntroStart", new Vector3(-200f + i * 100f, 100f, 0f)));
            // All IntroEnd points share x 1500, each at its anchor's height. IntroStart points
            // step by 100 from x -200, all at height 100.
            Set(anchor, "m_IntroEndAnchor", AddAnchor(anchorObject, "IntroEnd", new Vector3(1500f, y, 0f)));
            anchors.Add(anchor);
        }
        Set(group, "m_Anchors", anchors);
        // The list keeps the loop order, so the leader is the first anchor: height 300, start at x
        // 600, end at x 200.
        Set(group, "m_LeaderAnchor", anchors[0]);
        Set(context, "m_MorbotGroupController", group);
        // The morbot count is set on its own as 3. It is independent of the four anchors built
        // above, one of which is the leader's.
        Set(context, "m_NumberOfMorbots", 3);
    }

    /// <summary>
    /// Swaps the State component on the child States/&lt;stateName&gt; for a new T, and returns the
    /// new state for wiring. The child must exist, as built by BuildGamePlayContext. If it does
    /// not, Find returns null and the GetComponent call throws. DestroyImmediate removes the old
    /// State at once, not at the end of the frame, so the object holds only the new state when the
    /// prefab is registered.
    /// </summary>
    private static T ReplaceState<T>(GameObject root, string stateName) where T : State
    {
        Transform stateObject = root.transform.Find("States/" + stateName);
        Object.DestroyImmediate(stateObject.GetComponent<State>());
        return stateObject.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The catch-baddies run ending with the leader fight, whose outro brings the bot to the
    /// disaster machine.
    /// </summary>
    public static GameObject BuildDisasterMachineContext()
    {
        // Starts from the same context base and catch-baddies parts as the plain context. It then
        // swaps the Outro state for the leader outro, and adds the disaster machine as a child of
        // the root.
        GameObject root = BuildGamePlayContext<DisasterMachineContext>("GamePlayContextDisasterMachine");
        AddCatchBaddiesParts(root);
        ReplaceState<MorbotLeaderOutroState>(root, "Outro");

        GameObject machineObject = AddChild(root, "DisasterMachine");
        DisasterMachineController machine = machineObject.AddComponent<DisasterMachineController>();
        // The machine body's animator gets four clips of 0.2 s each: RetractIdle, Activate,
        // ActiveIdle and Destroyed.
        Set(machine, "m_AnimationController", AddAnimationData(AddBlankRenderer(AddChild(machineObject, "Body")).gameObject, MISSION_CLIP_LENGTH, "RetractIdle", "Activate", "ActiveIdle", "Destroyed"));
        Set(machine, "m_LightOrb", AddBlankRenderer(AddChild(machineObject, "LightOrb")));
        Set(machine, "m_DestroyedParticles", new List<ParticleSystem> { AddChild(machineObject, "Explosion").AddComponent<ParticleSystem>() });
        // The context component is found on the root, where BuildGamePlayContext put it, and is
        // handed the machine controller built just above.
        Set(root.GetComponent<DisasterMachineContext>(), "m_DisasterMachineController", machine);
        return root;
    }

    /// <summary>
    /// The Morbot King fight: the King walking ahead of the lanes with its detachable arms and
    /// cannons, the spears it throws, and the intro, play, winning and outro states of the fight.
    /// </summary>
    public static GameObject BuildMorbotKingContext()
    {
        // Builds the King's context: the King itself, lane anchors for the fight, the Intro, Play
        // and Outro states swapped for the King's own, a new Winning state, and the outro's
        // Morocco jump.
        GameObject root = BuildGamePlayContext<MorbotKingGamePlayContext>("GamePlayContextMorbotKing");
        MorbotKingGamePlayContext context = root.GetComponent<MorbotKingGamePlayContext>();
        MorbotKing king = BuildMorbotKing(root);
        Set(context, "m_MorbotKing", king);
        // Both lane anchors for this fight sit at x -400: the top lane at y 0 and the bottom lane
        // 310 lower, at y -310.
        Set(context, "m_TopLaneAnchorOverride", AddAnchor(root, "TopLaneAnchor", new Vector3(-400f, 0f, 0f)));
        Set(context, "m_BottomLaneAnchorOVerride", AddAnchor(root, "BottomLaneAnchor", new Vector3(-400f, -310f, 0f)));

        // Intro, Play and Outro are each swapped for the King's version, and each is handed the
        // same MorbotKing built above.
        Set(ReplaceState<GamePlayMorbotKingIntroState>(root, "Intro"), "m_MorbotKing", king);
        GamePlayMorbotKingPlayState play = ReplaceState<GamePlayMorbotKingPlayState>(root, "Play");
        Set(play, "m_MorbotKing", king);
        // The fight ends with the King, not with a time line.
        Set(play, "m_MissionDuration", float.MaxValue);
        // Winning is added as a new child under States, not swapped in, so it needs no existing
        // state of that name.
        AddChild(root.transform.Find("States").gameObject, "Winning").AddComponent<GamePlayWinningState>();

        GamePlayMorbotKingOutroState outro = ReplaceState<GamePlayMorbotKingOutroState>(root, "Outro");
        Set(outro, "m_MorbotKing", king);
        // The outro's jump path lists its points as Land (0, -300), Top (150, 200), Start (300,
        // 0), in that order, so the point named Land comes first in the list.
        GameObject jumpObject = AddChild(root, "MoroccoJump");
        BezierPath jump = jumpObject.AddComponent<BezierPath>();
        Set(jump, "m_ControlPoints", new List<Transform>
        {
            AddAnchor(jumpObject, "Land", new Vector3(0f, -300f, 0f)),
            AddAnchor(jumpObject, "Top", new Vector3(150f, 200f, 0f)),
            AddAnchor(jumpObject, "Start", new Vector3(300f, 0f, 0f))
        });
        Set(outro, "m_JumpPath", jump);
        // The off-screen point is far to the left, at (-2500, -300).
        Set(outro, "m_OutOfScreenPosition", AddAnchor(root, "OutOfScreen", new Vector3(-2500f, -300f, 0f)));
        // Morocco's renderer object gets a 0.2 s animator with four clips: JumpStart, Jump,
        // JumpEnd and RunCycle. The outro holds the returned animation controller.
        GameObject morocco = AddBlankRenderer(AddChild(root, "Morocco")).gameObject;
        Set(outro, "m_MoroccoController", AddAnimationData(morocco, MISSION_CLIP_LENGTH, "JumpStart", "Jump", "JumpEnd", "RunCycle"));
        // The Morocco object is inactive in the prefab. The outro keeps its controller reference
        // regardless.
        morocco.SetActive(false);
        Set(outro, "m_DarkeningQuad", AddBlankRenderer(AddChild(root, "DarkeningQuad")));
        // The escape sound is a silent clip of SHORT_SFX_LENGTH, named MoroccoEscape.
        Set(outro, "m_MoroccoEscape", CreateSilentClip("MoroccoEscape", SHORT_SFX_LENGTH));
        return root;
    }

    /// <summary>
    /// Builds the King under parent and returns its MorbotKing component. The King gets its action
    /// list, six parts with their animators, the step sound on the legs, the spear incidents and
    /// its effects.
    /// </summary>
    public static MorbotKing BuildMorbotKing(GameObject parent)
    {
        GameObject kingObject = AddChild(parent, "MorbotKing");
        // The King is placed 700 to the right of and 150 below the parent's origin.
        kingObject.transform.localPosition = new Vector3(700f, -150f, 0f);
        MorbotKing king = AddSilentClips(kingObject.AddComponent<MorbotKing>());
        // Its shots and drills last 2 s at speed 1: from the second bot on (attack speed 2) a spear
        // comes every second, one lane after the other, which a lane change can still dodge.
        MorbotKingActions actions = kingObject.AddComponent<MorbotKingActions>();
        Set(actions, "m_Actions", new List<MorbotKingAction>
        {
            new MorbotKingAction(MorbotKingAction.eMorbotKingAction.DRILLING_LEFT, false, 2f),
            new MorbotKingAction(MorbotKingAction.eMorbotKingAction.DRILLING_RIGHT, false, 2f),
            new MorbotKingAction(MorbotKingAction.eMorbotKingAction.SHOOTING_LEFT, false, 2f),
            new MorbotKingAction(MorbotKingAction.eMorbotKingAction.SHOOTING_RIGHT, false, 2f),
        });
        Set(king, "m_Actions", actions);

        // partNames fixes every index used below. Body is 0, and Legs is 1, whose animator gets
        // the step events. RightArm, LeftArm, RightCannon and LeftCannon are 2 to 5, stored as
        // detachable 0 to 3.
        List<MorbotKingPart> childParts = new List<MorbotKingPart>();
        MorbotKingPart[] detachable = new MorbotKingPart[4];
        string[] partNames = { "Body", "Legs", "RightArm", "LeftArm", "RightCannon", "LeftCannon" };
        for (int i = 0; i < partNames.Length; i++)
        {
            GameObject partObject = AddBlankRenderer(AddChild(kingObject, partNames[i])).gameObject;
            MorbotKingPart part = partObject.AddComponent<MorbotKingPart>();
            // Each part gets an anchor id made from its name, for example KingAnchorRightArm.
            Set(part, "m_AnchorID", "KingAnchor" + partNames[i]);
            // Each part's animator gets one 0.2 s clip per name of eMorbotKingAction, so the
            // part's clip names are exactly the action names.
            Set(part, "m_Animator", AddAnimationData(partObject, MISSION_CLIP_LENGTH, System.Enum.GetNames(typeof(MorbotKingAction.eMorbotKingAction))));
            childParts.Add(part);
            // From index 2 on, a part is detachable. i - 2 maps RightArm to 0, LeftArm to 1,
            // RightCannon to 2 and LeftCannon to 3.
            if (i >= 2)
            {
                detachable[i - 2] = part;
            }
        }
        Set(king, "m_ChildParts", childParts);
        // The attack parts are a list copied from the array, in the same order the four named
        // fields take below.
        Set(king, "m_AttackParts", new List<MorbotKingPart>(detachable));
        Set(king, "m_RightArm", detachable[0]);
        Set(king, "m_LeftArm", detachable[1]);
        Set(king, "m_RightCannon", detachable[2]);
        Set(king, "m_LeftCannon", detachable[3]);
        // The legs sound a step in the middle of each walk clip.
        GameObject legs = childParts[1].gameObject;
        // Only clips named WALK or WALKING_BACKWARDS get an OnStep event, at 0.1 s, half of the
        // 0.2 s clip. If no action has those names, no event is added.
        foreach (AnimationClip clip in legs.GetComponent<Animator>().runtimeAnimatorController.animationClips)
        {
            if (clip.name == "WALK" || clip.name == "WALKING_BACKWARDS")
            {
                clip.AddEvent(new AnimationEvent { time = MISSION_CLIP_LENGTH / 2f, functionName = "OnStep" });
            }
        }
        // The step listener sits on the legs object, the same object whose animator carries the
        // OnStep events. It gets one silent step clip.
        Set(legs.AddComponent<MorbotKingStepListener>(), "m_StepSFX", new List<AudioClip> { CreateSilentClip("KingStep", SHORT_SFX_LENGTH) });
        // The parts' final destination is 600 below the King's origin.
        Set(king, "m_PartFinalDestination", AddAnchor(kingObject, "PartFloor", new Vector3(0f, -600f, 0f)));

        // Each spear is its own incident prefab. It is registered under INCIDENTS_FOLDER by its
        // name (SmallSpear, MediumSpear or LargeSpear), and the controller then holds the returned
        // component.
        GameObject obstacles = AddChild(kingObject, "Spears");
        MorbotsObstacleController obstacleController = obstacles.AddComponent<MorbotsObstacleController>();
        Set(obstacleController, "m_SmallSpearPrefab", RegisterIncident(BuildIncidentBase<Incident>("SmallSpear")));
        Set(obstacleController, "m_MediumSpearPrefab", RegisterIncident(BuildIncidentBase<Incident>("MediumSpear")));
        Set(obstacleController, "m_LargeSpearPrefab", RegisterIncident(BuildIncidentBase<Incident>("LargeSpear")));
        Set(king, "m_ObstacleController", obstacleController);

        // Each explosion is a separate child with a particle system. The intro dust is a list
        // holding a single system.
        Set(king, "m_DeathExplosion", AddChild(kingObject, "DeathExplosion").AddComponent<ParticleSystem>());
        Set(king, "m_PartLossExplosion", AddChild(kingObject, "PartLossExplosion").AddComponent<ParticleSystem>());
        Set(king, "m_LightningExplosion", AddChild(kingObject, "LightningExplosion").AddComponent<ParticleSystem>());
        Set(king, "m_IntroDust", new List<ParticleSystem> { AddChild(kingObject, "Dust").AddComponent<ParticleSystem>() });
        Set(king, "m_PlasmaAura", AddBlankRenderer(AddChild(kingObject, "PlasmaAura")));
        return king;
    }

    /// <summary>
    /// Morocco's escape: Morocco runs into the pod, which bursts away from the chasing bots.
    /// </summary>
    public static GameObject BuildMoroccoEscapeContext()
    {
        // Builds Morocco's escape context: lane anchors, and an intro state with Morocco, the pod,
        // the pod's entry point and the chasing bots.
        GameObject root = BuildGamePlayContext<GamePlayContextMoroccoEscape>("GamePlayContextMoroccoEscape");
        GamePlayContextMoroccoEscape context = root.GetComponent<GamePlayContextMoroccoEscape>();
        // Both lane anchors sit at x -200: the top lane at y 0 and the bottom lane at y -310.
        Set(context, "m_TopLaneAnchorOverride", AddAnchor(root, "TopLaneAnchor", new Vector3(-200f, 0f, 0f)));
        Set(context, "m_BottomLaneAnchorOVerride", AddAnchor(root, "BottomLaneAnchor", new Vector3(-200f, -310f, 0f)));

        MoroccoEscapeIntroState intro = ReplaceState<MoroccoEscapeIntroState>(root, "Intro");
        GameObject introObject = AddChild(root, "MoroccoIntro");
        // Morocco's animator has four 0.2 s clips: RunCycle, JumpStart, Jump and JumpEnd.
        Set(intro, "m_Morocco", AddAnimationData(AddBlankRenderer(AddChild(introObject, "Morocco")).gameObject, MISSION_CLIP_LENGTH, "RunCycle", "JumpStart", "Jump", "JumpEnd"));
        GameObject pod = AddBlankRenderer(AddChild(introObject, "Pod")).gameObject;
        // The pod stands at the bottom lane anchor's point, (-200, -310). The EnterPod anchor
        // below is 60 above it.
        pod.transform.localPosition = new Vector3(-200f, -310f, 0f);
        // The pod's animator has two clips: StartToBotRunCycle and BotRunCycle.
        Set(intro, "m_Pod", AddAnimationData(pod, MISSION_CLIP_LENGTH, "StartToBotRunCycle", "BotRunCycle"));
        Set(intro, "m_EnterPodAnchor", AddAnchor(introObject, "EnterPod", new Vector3(-200f, -250f, 0f)));
        GameObject botsObject = AddChild(introObject, "Bots");
        // The chasing bots start 1300 further left than the pod, at (-1500, -310), level with it.
        botsObject.transform.localPosition = new Vector3(-1500f, -310f, 0f);
        BotCollection bots = botsObject.AddComponent<BotCollection>();
        BoxCollider2D botsCollider = botsObject.AddComponent<BoxCollider2D>();
        botsCollider.isTrigger = true;
        // A 300 by 300 trigger on the bots. It is handed to the collection as its only collider.
        botsCollider.size = new Vector2(300f, 300f);
        Set(bots, "m_Colliders", new List<Collider2D> { botsCollider });
        Set(intro, "m_Bots", bots);
        return root;
    }
    #endregion

    #region Morbots
    /// <summary>
    /// Folder of the full morbot prefab. The leader events' loaders point here.
    /// </summary>
    public const string MORBOTS_FOLDER = "Prefabs/Game/Morbots/";
    /// <summary>
    /// Folder of the morbot puppet and the weapon explosion. A morbot's own loader points here.
    /// </summary>
    public const string MORBOT_PUPPETS_FOLDER = "Prefabs/Game/Morbots/Puppets/";

    // Every morbot state, the clip it loops (empty for a state that ends by itself) and the state
    // that follows it.
    private static readonly string[][] MORBOT_STATES =
    {
        new[] { "FLYING", "Fly", "" },
        new[] { "FLYING_MACHINE", "FlyMachine", "" },
        new[] { "FLY_TO_SHOOT", "FlyToShoot", "" },
        new[] { "CHARGE_SHOOT_ROAD", "", "FLY_TO_SHOOT" },
        new[] { "CHARGE_SHOOT_BOT", "", "FLY_TO_SHOOT" },
        new[] { "CHARGE_SHOOT_BOT_NO_RECOIL", "", "FLY_TO_SHOOT" },
        new[] { "SHOOT_ROAD_TO_SHOOT_BOT", "", "FLY_TO_SHOOT" },
        new[] { "SHOOT_BOT_TO_SHOOT_ROAD", "", "FLY_TO_SHOOT" },
        new[] { "GUN_JAM", "", "FLY_TO_SHOOT" },
        new[] { "FLY_HIT", "FlyHit", "" },
        new[] { "FLY_KO", "FlyKO", "" },
        new[] { "INTRO_GROUND_IDLE_TO_SHOOT", "GroundIdle", "" },
        new[] { "INTRO_GROUND_LOOK_BACK_AND_RUN", "", "FLYING" },
        new[] { "INTRO_SHOOT_STATE_GROUND", "ShootGround", "" },
        new[] { "INTRO_SHOOT_STATE_LEFT", "ShootLeft", "" },
        new[] { "INTRO_SHOOT_STATE_RIGHT", "ShootRight", "" },
        new[] { "INTRO_SHOOT_STATE_LEFT_TO_RIGHT", "", "INTRO_SHOOT_STATE_RIGHT" },
        new[] { "INTRO_SHOOT_STATE_RIGHT_IDLE", "ShootRightIdle", "" },
    };

    /// <summary>
    /// Registers the puppet and the weapon explosion under the puppets folder, then the morbot
    /// under the morbots folder. Both the puppet and the morbot are registered as Morbot, in
    /// different folders.
    /// </summary>
    private static void RegisterMorbots()
    {
        Resources.RegisterPrefab(MORBOT_PUPPETS_FOLDER + "Morbot", BuildMorbotPuppet());
        // The weapon explosion is an inactive root holding one Explosion particle child.
        GameObject weaponExplosion = CreateInactiveRoot("WeaponExplosion");
        AddChild(weaponExplosion, "Explosion").AddComponent<ParticleSystem>();
        Resources.RegisterPrefab(MORBOT_PUPPETS_FOLDER + "WeaponExplosion", weaponExplosion);
        Resources.RegisterPrefab(MORBOTS_FOLDER + "Morbot", BuildMorbot());
    }

    /// <summary>
    /// A morbot: its context with one state per morbot state id; the puppet is loaded at run time.
    /// </summary>
    public static GameObject BuildMorbot()
    {
        // Builds the morbot shell: a loader, customizer, animation controller, MorbotContext and
        // builder on the root, plus one state child per row of MORBOT_STATES. The puppet itself is
        // not a child here.
        GameObject root = CreateInactiveRoot("Morbot");
        ResourceAssetLoader.Loader loader = root.AddComponent<ResourceAssetLoader.Loader>();
        // The loader's folder is the puppets folder, where RegisterMorbots puts the puppet named
        // Morbot.
        Set(loader, "m_AssetFolder", MORBOT_PUPPETS_FOLDER);
        root.AddComponent<CharacterCustomization.Customizer>();
        AnimationDataController animation = root.AddComponent<AnimationDataController>();
        MorbotContext morbot = root.AddComponent<MorbotContext>();
        Set(morbot, "m_AnimationController", animation);
        Set(morbot, "m_Loader", loader);
        Set(morbot, "m_PuppetAnchor", AddChild(root, "PuppetAnchor").transform);
        // The morbot starts in FLYING, the first row of MORBOT_STATES, which loops Fly and has an
        // empty follow-up.
        Set(morbot, "m_StartStateID", (string)eMorebotStateId.FLYING);
        root.AddComponent<MorbotsBuilder>();

        GameObject states = AddChild(root, "States");
        // One child per row, named by its id. A row with a clip loops that clip. A row with an
        // empty clip gets Transition, not looped, and keeps its third column as its end state. For
        // example, CHARGE_SHOOT_ROAD plays Transition and ends in FLY_TO_SHOOT, while FLYING loops
        // Fly with an empty end state.
        for (int i = 0; i < MORBOT_STATES.Length; i++)
        {
            MorbotState state = AddChild(states, MORBOT_STATES[i][0]).AddComponent<MorbotState>();
            Set(state, "m_MorbotStateId", MORBOT_STATES[i][0]);
            Set(state, "m_OnEndState", MORBOT_STATES[i][2]);
            bool loops = MORBOT_STATES[i][1].Length > 0;
            Set(state, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData(loops ? MORBOT_STATES[i][1] : "Transition", loops));
        }
        return root;
    }

    /// <summary>
    /// The morbot's puppet: its animator and the bones the code looks up by name.
    /// </summary>
    public static GameObject BuildMorbotPuppet()
    {
        // Builds the puppet: a body renderer, empty bone children, and an animator holding every
        // clip the morbot states name.
        GameObject root = CreateInactiveRoot("Morbot");
        AddBlankRenderer(AddChild(root, "Body"));
        // Five empty children named exactly as listed. Beyond their names and transforms they
        // carry nothing.
        foreach (string bone in new[] { "Glow", "Glow 2", "LeftHand 2", "Machine05", "TBottomArm_child" })
        {
            AddChild(root, bone);
        }
        // The clip list is Transition plus each non-empty loop clip of MORBOT_STATES, which makes
        // 11 clips. Every clip a morbot state refers to therefore exists on the puppet.
        List<string> clips = new List<string> { "Transition" };
        for (int i = 0; i < MORBOT_STATES.Length; i++)
        {
            if (MORBOT_STATES[i][1].Length > 0)
            {
                clips.Add(MORBOT_STATES[i][1]);
            }
        }
        AddAnimationData(root, MISSION_CLIP_LENGTH, clips.ToArray());
        // AddAnimationData leaves an AnimationDataController on the root, and it is removed here.
        // The puppet keeps its clips without that controller, while the morbot built by
        // BuildMorbot carries an AnimationDataController of its own.
        Object.DestroyImmediate(root.GetComponent<AnimationDataController>());
        return root;
    }
    #endregion

    #region Events and attacks
    /// <summary>
    /// A path prefix, not a folder: the city's asset name is appended to it, as in SpecialEvent
    /// followed by the city.
    /// </summary>
    public const string SPECIAL_EVENTS_FOLDER = "Prefabs/Game/SpecialEvents/SpecialEvent";
    /// <summary>
    /// Joined the same way as the special events: MorbotLeaderEvent followed by the city's asset
    /// name.
    /// </summary>
    public const string LEADER_EVENTS_FOLDER = "Prefabs/Game/MorbotLeaderEvents/MorbotLeaderEvent";
    public const string INTRO_PANELS_FOLDER = "Prefabs/Game/IntroPanels/";

    private static void RegisterEvents()
    {
        // The charging effect and the incidents are prefabs of their own, shared by every city's events.
        MorbotLeaderChargingEffect charging = BuildChargingEffect();
        MorbotLeaderShootingIncident shooting = BuildShootingIncident();
        MorbotLeaderSprayIncident spray = BuildSprayIncident();
        LightningBoltsIncident lightning = BuildLightningIncident();
        // For each city in GAME_CITIES, the city's asset name keys both its leader event and its
        // special event. BuildSpecialEvent compares this same name against SeaweedTown.
        for (int i = 0; i < GAME_CITIES.Length; i++)
        {
            string city = TelraTia.Extensions.EnumExtensions.EnumToAssetName(GAME_CITIES[i].ToString());
            Resources.RegisterPrefab(LEADER_EVENTS_FOLDER + city, BuildLeaderEvent(city, charging, shooting, spray));
            Resources.RegisterPrefab(SPECIAL_EVENTS_FOLDER + city, BuildSpecialEvent(city, lightning));
        }

        // The intro viewer's camera sits on the same object as the viewer component.
        GameObject viewer = CreateInactiveRoot("IntroViewer");
        Set(viewer.AddComponent<IntroViewer>(), "m_Camera", viewer.AddComponent<Camera>());
        Resources.RegisterPrefab(INTRO_PANELS_FOLDER + "IntroViewer", viewer);
        // Two panel sizes. Each gets silent clips, a blank renderer, and an m_HiddenPositionDiff
        // of 1500 straight down.
        foreach (string size in new[] { "IntroPanelSmall", "IntroPanelLarge" })
        {
            GameObject panelObject = CreateInactiveRoot(size);
            IntroUIPanel panel = AddSilentClips(panelObject.AddComponent<IntroUIPanel>());
            Set(panel, "m_Renderer", AddBlankRenderer(panelObject));
            panel.m_HiddenPositionDiff = new Vector3(0f, -1500f, 0f);
            Resources.RegisterPrefab(INTRO_PANELS_FOLDER + size, panelObject);
        }
        GameObject fade = CreateInactiveRoot("IntroFadeController");
        IntroFadeController fadeController = fade.AddComponent<IntroFadeController>();
        Set(fadeController, "m_Renderer", AddBlankRenderer(fade));
        // The full color is black at alpha 0.6, the same darkening the Simon view uses.
        Set(fadeController, "m_FullColor", new Color(0f, 0f, 0f, 0.6f));
        Resources.RegisterPrefab(INTRO_PANELS_FOLDER + "IntroFadeController", fade);
    }

    /// <summary>
    /// The leader fight of a city: the leader's controller with its flight anchors and charging
    /// effects, and the attacks it fires (shots, and sprays).
    /// </summary>
    public static GameObject BuildLeaderEvent(string city, MorbotLeaderChargingEffect charging, MorbotLeaderShootingIncident shooting, MorbotLeaderSprayIncident spray)
    {
        // Builds one city's leader event: the leader controller with its loader, charging effects
        // and anchors, plus the attack prefabs passed in. Every city's event is built by the same
        // code; only the name differs.
        GameObject root = CreateInactiveRoot("MorbotLeaderEvent" + city);
        SpecialEventFrostburg leaderEvent = root.AddComponent<SpecialEventFrostburg>();

        GameObject controllerObject = AddChild(root, "MorbotLeader");
        ResourceAssetLoader.Loader loader = controllerObject.AddComponent<ResourceAssetLoader.Loader>();
        // The leader's loader points at the full morbots folder, where RegisterMorbots registers
        // Morbot, not at the puppets folder.
        Set(loader, "m_AssetFolder", MORBOTS_FOLDER);
        SpecialEventMorbotController controller = controllerObject.AddComponent<SpecialEventMorbotController>();
        // The one shared charging effect fills all four city fields.
        Set(controller, "m_GriffinRockChargingEffectPrefab", charging);
        Set(controller, "m_FrostBurgChargingEffectPrefab", charging);
        Set(controller, "m_SeaweedTownChargingEffectPrefab", charging);
        Set(controller, "m_TechnopolisChargingEffectPrefab", charging);
        // The intro anchors step in from (1200, 400) through (600, 300) to (300, 250). The last of
        // these is the same point as HoverBotRoad.
        Set(controller, "m_IntroAnchors", new List<Transform>
        {
            AddAnchor(controllerObject, "Intro0", new Vector3(1200f, 400f, 0f)),
            AddAnchor(controllerObject, "Intro1", new Vector3(600f, 300f, 0f)),
            AddAnchor(controllerObject, "Intro2", new Vector3(300f, 250f, 0f))
        });
        // The road-shooting hover points lie at x 300, 350 and 400, all at height 250. The
        // bot-shooting ones mirror them at x -300, -350 and -400.
        Set(controller, "m_HoverBotStateAnchorShootRoad", AddAnchor(controllerObject, "HoverBotRoad", new Vector3(300f, 250f, 0f)));
        Set(controller, "m_HoverVehicleStateAnchorShootRoad", AddAnchor(controllerObject, "HoverVehicleRoad", new Vector3(350f, 250f, 0f)));
        Set(controller, "m_HoverSpecialStateAnchorShootRoad", AddAnchor(controllerObject, "HoverSpecialRoad", new Vector3(400f, 250f, 0f)));
        Set(controller, "m_HoverBotStateAnchorShootBot", AddAnchor(controllerObject, "HoverBotBot", new Vector3(-300f, 250f, 0f)));
        Set(controller, "m_HoverVehicleStateAnchorShootBot", AddAnchor(controllerObject, "HoverVehicleBot", new Vector3(-350f, 250f, 0f)));
        Set(controller, "m_HoverSpecialStateAnchorShootBot", AddAnchor(controllerObject, "HoverSpecialBot", new Vector3(-400f, 250f, 0f)));
        // The road-to-bot transition rises to (0, 400) and ends at (-300, 250), which is
        // HoverBotBot's point.
        Set(controller, "m_TransitionShootRoadToBotAnchors", new List<Transform>
        {
            AddAnchor(controllerObject, "Transition0", new Vector3(0f, 400f, 0f)),
            AddAnchor(controllerObject, "Transition1", new Vector3(-300f, 250f, 0f))
        });
        Set(controller, "m_OutroParticles", new List<ParticleSystem> { AddChild(controllerObject, "Outro").AddComponent<ParticleSystem>() });
        Set(leaderEvent, "m_SpecialEventMorbotController", controller);
        // The spray goes into a list of shooting incidents, so MorbotLeaderSprayIncident derives
        // from MorbotLeaderShootingIncident.
        Set(leaderEvent, "m_AttackPrefabs", new List<MorbotLeaderShootingIncident> { shooting, spray });
        return root;
    }

    /// <summary>
    /// Builds the charging effect as an inactive root with one Glow particle system. It is
    /// registered under the incidents folder as ChargingEffect, and the component is returned for
    /// the controllers to share.
    /// </summary>
    private static MorbotLeaderChargingEffect BuildChargingEffect()
    {
        GameObject root = CreateInactiveRoot("ChargingEffect");
        MorbotLeaderChargingEffect effect = root.AddComponent<MorbotLeaderChargingEffect>();
        Set(effect, "m_Particles", new List<ParticleSystem> { AddChild(root, "Glow").AddComponent<ParticleSystem>() });
        Resources.RegisterPrefab(INCIDENTS_FOLDER + "ChargingEffect", root);
        return effect;
    }

    /// <summary>
    /// A city's special event: lightning strikes on the lanes (Seaweed Town's comes with its heavy
    /// rain), after an intro of panels showing the city's stranded people under lightning (and
    /// Seaweed Town's clouds), and its warning hint.
    /// </summary>
    public static GameObject BuildSpecialEvent(string city, LightningBoltsIncident lightning)
    {
        GameObject root = CreateInactiveRoot("SpecialEvent" + city);
        SpecialEventMultipleIncidents specialEvent;
        // Only the city whose asset name is SeaweedTown gets the subclass with clouds and weather.
        // Every other city gets the plain multiple-incidents event.
        if (city == "SeaweedTown")
        {
            specialEvent = root.AddComponent<SpecialEventSeaweedTown>();
            Set(specialEvent, "m_CloudParticles", AddChild(root, "Clouds").AddComponent<ParticleSystem>());

            // The city's weather, which the storm darkens and floods with heavy rain.
            GameObject weatherObject = AddChild(root, "Weather");
            WeaterController weather = weatherObject.AddComponent<WeaterController>();
            Set(weather, "m_LightRain", AddChild(weatherObject, "LightRain").AddComponent<ParticleSystem>());
            // HeavyRain is a child of its own anchor, and the weather holds both the rain and the
            // anchor.
            GameObject heavyRainAnchor = AddChild(weatherObject, "HeavyRainAnchor");
            Set(weather, "m_HeavyRain", AddChild(heavyRainAnchor, "HeavyRain").AddComponent<ParticleSystem>());
            Set(weather, "m_HeavyRainAnchor", heavyRainAnchor);
            Set(weather, "m_Darken", AddBlankRenderer(AddChild(weatherObject, "Darken")).gameObject);
        }
        else
        {
            specialEvent = root.AddComponent<SpecialEventMultipleIncidents>();
        }
        // The one lightning incident prefab is the event's only incident, and every city shares
        // it.
        Set(specialEvent, "m_IncidentPrefabs", new List<Incident> { lightning });

        GameObject introObject = AddChild(root, "Intro");
        SpecialEventIntroController intro;
        // The same city check picks the intro class: the SeaweedTown intro adds intro clouds, and
        // the others use the base intro controller.
        if (city == "SeaweedTown")
        {
            intro = introObject.AddComponent<SpecialEventIntroControllerSeaweedTown>();
            // The clouds come with the intro.
            ParticleSystem clouds = AddChild(introObject, "Clouds").AddComponent<ParticleSystem>();
            // Play on awake is turned off, so the intro's clouds do not start by themselves when
            // the object becomes active.
            Set(clouds, "m_PlayOnAwake", false);
            Set(intro, "m_CloudParticles", clouds);
        }
        else
        {
            intro = introObject.AddComponent<SpecialEventIntroController>();
        }
        Set(intro, "m_EnvironmentParticleSystems", new[] { AddChild(introObject, "Environment").AddComponent<ParticleSystem>() });
        Set(intro, "m_IntroIncidents", new List<SpecialEventIntroIncident> { BuildIntroLightning(introObject) });
        // A single intro path, from (300, 600) straight down to (300, 0).
        Set(intro, "m_StartPositions", new List<Transform> { AddAnchor(introObject, "Start", new Vector3(300f, 600f, 0f)) });
        Set(intro, "m_EndPositions", new List<Transform> { AddAnchor(introObject, "End", new Vector3(300f, 0f, 0f)) });
        Set(specialEvent, "m_SpecialEventIntroController", intro);

        GameObject warningObject = AddChild(root, "WarningHint");
        // The warning hint's sprite is a blank child named Sprite.
        Set(warningObject.AddComponent<WarningHint>(), "m_WarningSprite", AddBlankSprite(warningObject, "Sprite"));
        return root;
    }

    /// <summary>
    /// The lightning the intro panels show striking the city.
    /// </summary>
    private static SpecialEventIntroIncident BuildIntroLightning(GameObject parent)
    {
        // Built inside the intro object, not as a registered prefab like the lane lightning
        // incident. It gets its own bolt and its own impact.
        GameObject incidentObject = AddChild(parent, "IntroLightning");
        SpecialEventIntroIncidentLightning incident = incidentObject.AddComponent<SpecialEventIntroIncidentLightning>();
        Set(incident, "m_LightningBolt", BuildLightningBolt(incidentObject));
        Set(incident, "m_Impact", BuildImpact(incidentObject));
        return incident;
    }

    /// <summary>
    /// Adds an Impact child with silent clips and one Blast particle system. Every incident base
    /// and the intro lightning gets a separate impact from this method.
    /// </summary>
    private static Impact BuildImpact(GameObject parent)
    {
        GameObject impactObject = AddChild(parent, "Impact");
        Impact impact = AddSilentClips(impactObject.AddComponent<Impact>());
        Set(impact, "m_Particles", new List<ParticleSystem> { AddChild(impactObject, "Blast").AddComponent<ParticleSystem>() });
        return impact;
    }

    /// <summary>
    /// The bolt's impact animation names Strike, which is the only clip of the Strike child's
    /// animator built on the next lines.
    /// </summary>
    private static LightningBolt BuildLightningBolt(GameObject parent)
    {
        GameObject boltObject = AddChild(parent, "Bolt");
        LightningBolt bolt = boltObject.AddComponent<LightningBolt>();
        Set(bolt, "m_ImpactAnimation", new AnimationDataController.PlayerAnimationData("Strike"));
        Set(bolt, "m_Animations", new List<AnimationDataController> { AddAnimationData(AddChild(boltObject, "Strike"), MISSION_CLIP_LENGTH, "Strike") });
        return bolt;
    }

    public const string INCIDENTS_FOLDER = "Prefabs/Game/Incidents/";

    /// <summary>
    /// Incidents are prefabs of their own, which the events and the King instantiate.
    /// </summary>
    private static T RegisterIncident<T>(T incident) where T : Incident
    {
        // The path comes from the incident's object name, for example
        // Prefabs/Game/Incidents/MorbotLeaderSprayIncident, so the name must be set before
        // registration.
        Resources.RegisterPrefab(INCIDENTS_FOLDER + incident.name, incident.gameObject);
        return incident;
    }

    /// <summary>
    /// Builds an inactive root named name, with a trigger box and an impact, adds T and links both
    /// to it. Callers add their own parts and then register it.
    /// </summary>
    private static T BuildIncidentBase<T>(string name) where T : Incident
    {
        GameObject root = CreateInactiveRoot(name);
        BoxCollider2D collider = root.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // The box is 150 by 200 with an offset of 100, half its height. It therefore spans y 0 to
        // 200: it rests on the root's origin and rises above it.
        collider.size = new Vector2(150f, 200f);
        collider.offset = new Vector2(0f, 100f);
        T incident = root.AddComponent<T>();
        Set(incident, "m_Collider", collider);
        Set(incident, "m_Impact", BuildImpact(root));
        return incident;
    }

    /// <summary>
    /// A hint child with an animation anchor, a sprite renderer and an outline renderer.
    /// </summary>
    private static TargetHint BuildTargetHint(GameObject parent)
    {
        GameObject hintObject = AddChild(parent, "TargetHint");
        TargetHint hint = hintObject.AddComponent<TargetHint>();
        Set(hint, "m_HintAnimationAnchor", AddChild(hintObject, "Anchor").transform);
        Set(hint, "m_HintSprite", AddBlankRenderer(AddChild(hintObject, "Sprite")));
        Set(hint, "m_OutLine", AddBlankRenderer(AddChild(hintObject, "Outline")));
        return hint;
    }

    /// <summary>
    /// The leader's shot: a target on the lane ahead of the bot, the shot flying to it, then the
    /// blast coming down the lane.
    /// </summary>
    public static MorbotLeaderShootingIncident BuildShootingIncident()
    {
        // The shot and the spray are built the same way up to here: a base incident, a target hint
        // and a projectile. The spray then adds its flame thrower.
        MorbotLeaderShootingIncident incident = BuildIncidentBase<MorbotLeaderShootingIncident>("MorbotLeaderShootingIncident");
        Set(incident, "m_TargetHint", BuildTargetHint(incident.gameObject));
        GameObject projectile = AddBlankRenderer(AddChild(incident.gameObject, "Projectile")).gameObject;
        Set(incident, "m_IncidentProjectile", projectile.AddComponent<GenericMorbotProjectile>());
        return RegisterIncident(incident);
    }

    /// <summary>
    /// The leader's spray: a flame thrower sweeping the target lane.
    /// </summary>
    public static MorbotLeaderSprayIncident BuildSprayIncident()
    {
        MorbotLeaderSprayIncident incident = BuildIncidentBase<MorbotLeaderSprayIncident>("MorbotLeaderSprayIncident");
        Set(incident, "m_TargetHint", BuildTargetHint(incident.gameObject));
        GameObject projectile = AddBlankRenderer(AddChild(incident.gameObject, "Projectile")).gameObject;
        Set(incident, "m_IncidentProjectile", projectile.AddComponent<GenericMorbotProjectile>());

        GameObject flames = AddChild(incident.gameObject, "FlameThrower");
        FlameThrower flameThrower = flames.AddComponent<FlameThrower>();
        Set(flameThrower, "m_FlameThrowerAimTransform", AddChild(flames, "Aim").transform);
        GameObject fire = AddChild(flames, "Fire");
        Set(flameThrower, "m_FireParticles", fire.AddComponent<ParticleSystem>());
        // Fire and FireBack each pair a particle system with the renderer on the same object.
        Set(flameThrower, "m_FireRenderer", fire.AddComponent<ParticleSystemRenderer>());
        GameObject fireBack = AddChild(flames, "FireBack");
        Set(flameThrower, "m_FireBackShadow", fireBack.AddComponent<ParticleSystem>());
        Set(flameThrower, "m_FireBackRenderer", fireBack.AddComponent<ParticleSystemRenderer>());
        Set(flameThrower, "m_FireImpact", AddChild(flames, "Impact").AddComponent<ParticleSystem>());
        Set(flameThrower, "m_FireImpactShadow", AddChild(flames, "ImpactShadow").AddComponent<ParticleSystem>());
        GameObject triggerObject = AddChild(flames, "Trigger");
        BoxCollider2D triggerCollider = triggerObject.AddComponent<BoxCollider2D>();
        triggerCollider.isTrigger = true;
        // The flames cover the lane from the target back past the bot.
        triggerCollider.size = new Vector2(1600f, 200f);
        // The trigger component sits on the same object as the collider it is given, and the flame
        // thrower holds the trigger.
        FlameThrowerTrigger trigger = triggerObject.AddComponent<FlameThrowerTrigger>();
        Set(trigger, "m_Collider", triggerCollider);
        Set(flameThrower, "m_FlameTrigger", trigger);
        Set(incident, "m_FlameThrower", flameThrower);
        return RegisterIncident(incident);
    }

    /// <summary>
    /// A lightning strike: a target on a lane, then the bolt where the bot runs.
    /// </summary>
    public static LightningBoltsIncident BuildLightningIncident()
    {
        // The lane lightning is a base incident with a target hint and a bolt. It is registered
        // once and shared by every city's special event.
        LightningBoltsIncident incident = BuildIncidentBase<LightningBoltsIncident>("LightningBoltsIncident");
        Set(incident, "m_TargetHint", BuildTargetHint(incident.gameObject));
        Set(incident, "m_LightningBolt", BuildLightningBolt(incident.gameObject));
        return RegisterIncident(incident);
    }
    #endregion

    #region Specials
    /// <summary>
    /// The specials the pool preloads: the special powers with their hit colliders (marked with
    /// LaneProjectile) and the double-jump effects.
    /// </summary>
    private static void RegisterSpecials()
    {
        // Each power gets its hit collider from MissionSpecialCollider and its two silent clips
        // from MissionSpecialSFX. It is then registered under SPECIAL_POWERS_FOLDER by its root
        // name.
        GameObject waterJet = CreateInactiveRoot("WaterJetSpecial");
        WaterJetSpecial waterJetSpecial = waterJet.AddComponent<WaterJetSpecial>();
        Set(waterJetSpecial, "m_Collider", MissionSpecialCollider(waterJet));
        Set(waterJetSpecial, "m_JetParticles", new List<ParticleSystem> { AddChild(waterJet, "Jet").AddComponent<ParticleSystem>() });
        MissionSpecialSFX(waterJetSpecial);
        Resources.RegisterPrefab(SPECIAL_POWERS_FOLDER + "WaterJetSpecial", waterJet);

        GameObject leap = CreateInactiveRoot("PrimalLeapLandingSpecial");
        PrimalLeapLandingSpecial leapSpecial = leap.AddComponent<PrimalLeapLandingSpecial>();
        Set(leapSpecial, "m_Collider", MissionSpecialCollider(leap));
        Set(leapSpecial, "m_LandingParticles", AddChild(leap, "Landing").AddComponent<ParticleSystem>());
        MissionSpecialSFX(leapSpecial);
        // The cracks the landings leave on the road, hidden until placed.
        for (int i = 0; i < 3; i++)
        {
            // Three cracks, GroundCrack0 to GroundCrack2, each with its own sprite.
            GameObject crack = AddChild(leap, "GroundCrack" + i);
            Set(crack.AddComponent<PrimalLeapGroundCrack>(), "m_Sprite", AddBlankSprite(crack, "Crack"));
        }
        Resources.RegisterPrefab(SPECIAL_POWERS_FOLDER + "PrimalLeapLandingSpecial", leap);

        GameObject rage = CreateInactiveRoot("PrimalRageSpecial");
        PrimalRageSpecial rageSpecial = rage.AddComponent<PrimalRageSpecial>();
        List<AnimationDataController> waves = new List<AnimationDataController>();
        // The rage has no collider of its own. Each of its three waves gets a collider and a
        // one-clip animator playing "play", and the special holds the list of the three wave
        // controllers.
        for (int i = 0; i < 3; i++)
        {
            GameObject wave = AddChild(rage, "Wave" + i);
            MissionSpecialCollider(wave);
            waves.Add(AddAnimationData(wave, MISSION_CLIP_LENGTH, "play"));
        }
        Set(rageSpecial, "m_AnimationControllers", waves);
        MissionSpecialSFX(rageSpecial);
        Resources.RegisterPrefab(SPECIAL_POWERS_FOLDER + "PrimalRageSpecial", rage);

        GameObject dash = CreateInactiveRoot("QuickShadowDashSpecial");
        QuickShadowDashSpecial dashSpecial = dash.AddComponent<QuickShadowDashSpecial>();
        Set(dashSpecial, "m_Collider", MissionSpecialCollider(dash));
        // The end anchor and the expand target are the same point, 600 ahead.
        Set(dashSpecial, "m_EndAnchor", AddAnchor(dash, "End", new Vector3(600f, 0f, 0f)));
        Set(dashSpecial, "m_ColliderExpandTarget", AddAnchor(dash, "ExpandTarget", new Vector3(600f, 0f, 0f)));
        MissionSpecialSFX(dashSpecial);
        Resources.RegisterPrefab(SPECIAL_POWERS_FOLDER + "QuickShadowDashSpecial", dash);

        // The tornado is built by BuildBladeTornado and registered under the special-powers folder
        // like the others.
        Resources.RegisterPrefab(SPECIAL_POWERS_FOLDER + "BladeTornadoSpecial", BuildBladeTornado());

        // The double jumps are registered under DOUBLE_JUMPS_FOLDER. None of them calls
        // MissionSpecialCollider: they carry anchors, particles and sounds only.
        GameObject waterJump = CreateInactiveRoot("WaterJetJumpSpecial");
        WaterJetJumpSpecial waterJumpSpecial = waterJump.AddComponent<WaterJetJumpSpecial>();
        Set(waterJumpSpecial, "m_JetAnchor", AddAnchor(waterJump, "JetAnchor", Vector3.zero));
        Set(waterJumpSpecial, "m_JetParticles", new List<ParticleSystem> { AddChild(waterJump, "Jet").AddComponent<ParticleSystem>() });
        MissionSpecialSFX(waterJumpSpecial);
        Resources.RegisterPrefab(DOUBLE_JUMPS_FOLDER + "WaterJetJumpSpecial", waterJump);

        GameObject blades = CreateInactiveRoot("BladeHelicopterJumpSpecial");
        BladeHelicopterJumpSpecial bladesSpecial = blades.AddComponent<BladeHelicopterJumpSpecial>();
        Set(bladesSpecial, "m_DustAnchor", AddAnchor(blades, "DustAnchor", Vector3.zero));
        Set(bladesSpecial, "m_DustParticles", new List<ParticleSystem> { AddChild(blades, "Dust").AddComponent<ParticleSystem>() });
        MissionSpecialSFX(bladesSpecial);
        Resources.RegisterPrefab(DOUBLE_JUMPS_FOLDER + "BladeHelicopterJumpSpecial", blades);

        // The root is named OptimusWingBladeSpecial, which sets both the registered path and the
        // SFX names.
        GameObject wingBlade = CreateInactiveRoot("OptimusWingBladeSpecial");
        OptimusWingBladeJumpSpecial wingBladeSpecial = wingBlade.AddComponent<OptimusWingBladeJumpSpecial>();
        Set(wingBladeSpecial, "m_ParticleSystem", AddChild(wingBlade, "Blade").AddComponent<ParticleSystem>());
        MissionSpecialSFX(wingBladeSpecial);
        Resources.RegisterPrefab(DOUBLE_JUMPS_FOLDER + "OptimusWingBladeSpecial", wingBlade);

        GameObject chaseLight = CreateInactiveRoot("ChaseLightJumpSpecial");
        ChaseLightJumpSpecial chaseLightSpecial = chaseLight.AddComponent<ChaseLightJumpSpecial>();
        Set(chaseLightSpecial, "m_ParticleSystem", AddChild(chaseLight, "Light").AddComponent<ParticleSystem>());
        MissionSpecialSFX(chaseLightSpecial);
        Resources.RegisterPrefab(DOUBLE_JUMPS_FOLDER + "ChaseLightJumpSpecial", chaseLight);

        GameObject boulder = CreateInactiveRoot("BoulderJumpSpecial");
        BoulderJumpSpecial boulderSpecial = boulder.AddComponent<BoulderJumpSpecial>();
        Set(boulderSpecial, "m_FXAnchor", AddAnchor(boulder, "FXAnchor", Vector3.zero));
        Set(boulderSpecial, "m_DustParticles", new List<ParticleSystem> { AddChild(boulder, "Dust").AddComponent<ParticleSystem>() });
        MissionSpecialSFX(boulderSpecial);
        Resources.RegisterPrefab(DOUBLE_JUMPS_FOLDER + "BoulderJumpSpecial", boulder);
    }

    /// <summary>
    /// Blades' tornado: it grows ahead of the bot, then drifts down its lane, clearing it.
    /// </summary>
    public static GameObject BuildBladeTornado()
    {
        // Builds the tornado: a Tornado child with the funnel, a disabled hit box, a three-clip
        // animator and two dust systems. The special holds each of these.
        GameObject root = CreateInactiveRoot("BladeTornadoSpecial");
        BladeTornadoSpecial tornado = root.AddComponent<BladeTornadoSpecial>();
        GameObject anchor = AddChild(root, "Tornado");
        // The funnel renderer also carries a BudgeAnimationCurveSprite.
        AddBlankRenderer(AddChild(anchor, "Funnel")).gameObject.AddComponent<BudgeAnimationCurveSprite>();
        BoxCollider2D collider = MissionSpecialCollider(anchor);
        // Only the fired power clears the lane.
        collider.enabled = false;
        Set(tornado, "m_Collider", collider);
        Set(tornado, "m_TornadoAnchor", anchor.transform);
        Set(tornado, "m_Animator", AddAnimationData(anchor, MISSION_CLIP_LENGTH, "TornadoStart", "TornadoLoop", "TornadoEnd"));
        // Start, loop and end name the three clips of the Tornado animator, and only the loop is
        // marked as looping.
        Set(tornado, "m_StartAnimation", new AnimationDataController.PlayerAnimationData("TornadoStart"));
        Set(tornado, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData("TornadoLoop", true));
        Set(tornado, "m_EndAnimation", new AnimationDataController.PlayerAnimationData("TornadoEnd"));
        // The tornado's dust list holds two systems, Flap and Dust, both under the Tornado child.
        Set(tornado, "m_DustParticles", new List<ParticleSystem> { AddChild(anchor, "Flap").AddComponent<ParticleSystem>(), AddChild(anchor, "Dust").AddComponent<ParticleSystem>() });
        MissionSpecialSFX(tornado);
        return root;
    }

    /// <summary>
    /// Every gameplay context holds the special pool, which the context fills with the team's
    /// specials.
    /// </summary>
    static partial void AddGamePlayContextParts(GameObject contextRoot)
    {
        // Each context gets an empty SpecialPool child carrying the pool controller.
        AddChild(contextRoot, "SpecialPool").AddComponent<SpecialPoolController>();
    }

    /// <summary>
    /// The special mode of a bot: running at the special speed, jumping, changing lane, its power
    /// (on a right swipe) and the way back to its normal modes when the meter is empty. Its other
    /// modes get the transformation into it.
    /// </summary>
    static partial void AddCharacterSpecialMode(GameObject characterRoot, GameEnums.eCharacters characterId)
    {
        Character character = characterRoot.GetComponent<Character>();
        // Taken before TransformingCollider is added below, so it finds the bot's own collider,
        // which the special mode reuses. The true flag also searches inactive children.
        Collider2D collider = characterRoot.GetComponentInChildren<Collider2D>(true);

        // The bot's animator also holds the clips of its power.
        Animator animator = characterRoot.GetComponent<Animator>();
        // The runtime controller is replaced by one holding the old clips plus four new ones:
        // PowerStart 0.2 s, PowerLoop 1.5 s, PowerEnd 0.2 s and SpecialChangeLane 0.2 s.
        List<AnimationClip> clips = new List<AnimationClip>(animator.runtimeAnimatorController.animationClips);
        clips.Add(CreateClip(POWER_START_CLIP, MISSION_CLIP_LENGTH));
        clips.Add(CreateClip(POWER_LOOP_CLIP, POWER_LOOP_LENGTH));
        clips.Add(CreateClip(POWER_END_CLIP, MISSION_CLIP_LENGTH));
        clips.Add(CreateClip(SPECIAL_CHANGE_LANE_CLIP, MISSION_CLIP_LENGTH));
        animator.runtimeAnimatorController = new RuntimeAnimatorController(clips.ToArray());

        // The power-up effect gets three blank renderer objects (visual, rays, aura) and a landing
        // particle system, and the character holds it.
        GameObject vfxObject = AddChild(characterRoot, "PowerUpVFX");
        PowerUpVFX vfx = vfxObject.AddComponent<PowerUpVFX>();
        Set(vfx, "m_VFXVisual", AddBlankRenderer(AddChild(vfxObject, "Visual")).gameObject);
        Set(vfx, "m_Rays", AddBlankRenderer(AddChild(vfxObject, "Rays")).gameObject);
        Set(vfx, "m_Aura", AddBlankRenderer(AddChild(vfxObject, "Aura")).gameObject);
        Set(vfx, "m_LandingParticleSystem", AddChild(vfxObject, "Landing").AddComponent<ParticleSystem>());
        Set(character, "m_PowerUpVFX", vfx);

        // A 300 by 300 box, disabled in the prefab, that the character holds for the
        // transformation into special mode.
        BoxCollider2D transformingCollider = AddChild(characterRoot, "TransformingCollider").AddComponent<BoxCollider2D>();
        transformingCollider.size = new Vector2(300f, 300f);
        transformingCollider.enabled = false;
        Set(character, "m_TransformingToSpecialModeCollider", transformingCollider);

        // The normal modes transform into the special mode when the meter is full.
        foreach (CharacterState mode in characterRoot.GetComponentsInChildren<CharacterState>(true))
        {
            // Adds to the list Get returns for m_SubStates. Nothing sets it back, so the additions
            // reach the mode only through that same list. The modes were gathered before the
            // special-mode child is added below, so the special mode is not among them.
            List<State> normalSubStates = Get<List<State>>(mode, "m_SubStates");
            normalSubStates.Add(MissionCatchMorbotSubState(mode.gameObject));

            foreach (CharacterSubState subState in mode.GetComponentsInChildren<CharacterSubState>(true))
            {
                // Of the mode's sub-states, RUNNING, JUMP_LANDING and DOUBLE_JUMP_LANDING are
                // pointed at TRANSFORMING_SPECIAL on activation. Sub-states with any other id are
                // left as they are.
                string id = Get<string>(subState, "m_CharacterSubStateID");
                if (id == (string)eCharacterSubStateId.RUNNING || id == (string)eCharacterSubStateId.JUMP_LANDING || id == (string)eCharacterSubStateId.DOUBLE_JUMP_LANDING)
                {
                    Set(subState, "m_OnSpecialActivated", (string)eCharacterSubStateId.TRANSFORMING_SPECIAL);
                }
            }
            // The transforming sub-state is added after the loop, so the loop does not visit it.
            // Its change of state leads to SPECIAL_MODE.
            TransformingSpecialSubState transformingSpecial = AddCharacterSubState<TransformingSpecialSubState>(mode.gameObject, eCharacterSubStateId.TRANSFORMING_SPECIAL, eCharacterSubStateId.NONE,
                eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE);
            Set(transformingSpecial, "m_OnChangeState", (string)eCharacterStateId.SPECIAL_MODE);
            normalSubStates.Add(transformingSpecial);
        }

        // The special mode's child is named by its state id.
        GameObject modeObject = AddChild(characterRoot, eCharacterStateId.SPECIAL_MODE);
        CharacterState specialMode;
        // QuickShadow gets its own state class, with a Flames container holding one Flame particle
        // system. Every other bot gets a plain CharacterState.
        if (characterId == GameEnums.eCharacters.QUICKSHADOW)
        {
            specialMode = modeObject.AddComponent<QuickShadowSpecialModeState>();
            GameObject flames = AddChild(modeObject, "Flames");
            AddChild(flames, "Flame").AddComponent<ParticleSystem>();
            Set(specialMode, "m_SpecialFlameFXContainer", flames.transform);
        }
        else
        {
            specialMode = modeObject.AddComponent<CharacterState>();
        }
        Set(specialMode, "m_CharacterStateID", (string)eCharacterStateId.SPECIAL_MODE);
        // The mode leads back to BOT_MODE. It is scaled 1.2, and the bot's collider is its only
        // mode collider.
        Set(specialMode, "m_OnChangeState", (string)eCharacterStateId.BOT_MODE);
        Set(specialMode, "m_ModeStateColliders", new List<Collider2D> { collider });
        Set(specialMode, "m_BaseScale", 1.2f);

        // Sub-states are added in this order. The running sub-state varies for QuickShadow and
        // Boulder, and the double jump varies for QuickShadow. The rest are the same for every
        // bot.
        List<State> subStates = new List<State>();
        CharacterSubState running;
        if (characterId == GameEnums.eCharacters.QUICKSHADOW)
        {
            running = AddCharacterSubState<QuickShadowRunningSubState>(modeObject, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.JUMPING, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.HITTING_OBSTACLE);
        }
        else if (characterId == GameEnums.eCharacters.BOULDER)
        {
            running = AddCharacterSubState<BoulderSpecialRunningSubState>(modeObject, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.JUMPING, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.HITTING_OBSTACLE);
        }
        else
        {
            running = AddCharacterSubState<RunningSubState>(modeObject, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.JUMPING, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.HITTING_OBSTACLE);
        }
        // The special-mode running sub-state is the one given follow-ups for a special press,
        // USING_SPECIAL_POWER, and for special done, SPECIAL_DONE.
        Set(running, "m_OnSpecialPress", (string)eCharacterSubStateId.USING_SPECIAL_POWER);
        Set(running, "m_OnSpecialDone", (string)eCharacterSubStateId.SPECIAL_DONE);
        subStates.Add(running);

        // Jumping is followed by JUMP_LANDING, DOUBLE_JUMPING and, when hit,
        // HITTING_OBSTACLE_JUMP. Both landings lead back to RUNNING.
        subStates.Add(AddCharacterSubState<JumpingSubState>(modeObject, eCharacterSubStateId.JUMPING, eCharacterSubStateId.JUMP_LANDING, eCharacterSubStateId.DOUBLE_JUMPING, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE_JUMP));
        subStates.Add(AddCharacterSubState<JumpLandingSubState>(modeObject, eCharacterSubStateId.JUMP_LANDING, eCharacterSubStateId.RUNNING, eCharacterSubStateId.JUMPING, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.HITTING_OBSTACLE));
        if (characterId == GameEnums.eCharacters.QUICKSHADOW)
        {
            subStates.Add(AddCharacterSubState<QuickShadowDoubleJumpState>(modeObject, eCharacterSubStateId.DOUBLE_JUMPING, eCharacterSubStateId.DOUBLE_JUMP_LANDING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE_JUMP));
        }
        else
        {
            subStates.Add(AddCharacterSubState<BotDoubleJumpingSubState>(modeObject, eCharacterSubStateId.DOUBLE_JUMPING, eCharacterSubStateId.DOUBLE_JUMP_LANDING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE_JUMP));
        }
        subStates.Add(AddCharacterSubState<DoubleJumpLandingSubState>(modeObject, eCharacterSubStateId.DOUBLE_JUMP_LANDING, eCharacterSubStateId.RUNNING, eCharacterSubStateId.JUMPING, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.HITTING_OBSTACLE));
        ChangingLaneSubState changingLane = AddCharacterSubState<ChangingLaneSubState>(modeObject, eCharacterSubStateId.CHANGING_LANE, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.HITTING_OBSTACLE);
        // Its clip loops until the move to the other lane is done, which ends the sub-state.
        Set(changingLane, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData(SPECIAL_CHANGE_LANE_CLIP, true));
        subStates.Add(changingLane);
        // Adds the bot's power sub-state, built for its character id.
        subStates.Add(BuildPowerSubState(modeObject, characterId));
        subStates.Add(AddCharacterSubState<HittingObstacleSubState>(modeObject, eCharacterSubStateId.HITTING_OBSTACLE, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        subStates.Add(AddCharacterSubState<HittingObstacleOnJumpSubState>(modeObject, eCharacterSubStateId.HITTING_OBSTACLE_JUMP, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        subStates.Add(AddCharacterSubState<JumpOutBridge>(modeObject, eCharacterSubStateId.JUMPING_OUT_BRIDGE, eCharacterSubStateId.RUNNING, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        // JumpInBridge is given no follow-up id.
        subStates.Add(AddCharacterSubState<JumpInBridge>(modeObject, eCharacterSubStateId.JUMPING_IN_BRIDGE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE));
        // The special mode gets its own catch sub-state, like each normal mode.
        subStates.Add(MissionCatchMorbotSubState(modeObject));

        // SPECIAL_DONE has no follow-up ids. Its six lane animations, top and bottom lane for
        // start, middle and end, are default PlayerAnimationData values.
        SpecialDoneSubState specialDone = AddCharacterSubState<SpecialDoneSubState>(modeObject, eCharacterSubStateId.SPECIAL_DONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE);
        foreach (string field in new[] { "m_OnSpecialDoneOnTopLaneAnimationStart", "m_OnSpecialDoneOnTopLaneAnimationMiddle", "m_OnSpecialDoneOnTopLaneAnimationEnd",
            "m_OnSpecialDoneOnButtomLaneAnimationStart", "m_OnSpecialDoneOnButtomLaneAnimationMiddle", "m_OnSpecialDoneOnButtomLaneAnimationEnd" })
        {
            Set(specialDone, field, new AnimationDataController.PlayerAnimationData());
        }
        subStates.Add(specialDone);
        Set(specialMode, "m_SubStates", subStates);
    }

    /// <summary>
    /// The catch of a morbot, at the end of a catch-baddies part, in whichever mode the part ends.
    /// </summary>
    private static CatchMorbotSubState MissionCatchMorbotSubState(GameObject modeObject)
    {
        // The catch sub-state is given NONE for all four follow-ups.
        return AddCharacterSubState<CatchMorbotSubState>(modeObject, eCharacterSubStateId.CATCH_MORBOT, eCharacterSubStateId.NONE,
            eCharacterSubStateId.NONE, eCharacterSubStateId.NONE, eCharacterSubStateId.NONE);
    }

    /// <summary>
    /// Each bot's power: Heatwave's water jet, Bumblebee's raptor leap, Optimus Prime's primal
    /// rage, QuickShadow's dash, Blades' whirlwind, Chase's lightning shield, Boulder's charge.
    /// </summary>
    private static CharacterSubState BuildPowerSubState(GameObject modeObject, GameEnums.eCharacters characterId)
    {
        // Builds the bot's power sub-state and gives it the three shared power clips. Only the
        // loop flag depends on the bot.
        CharacterSubState power = BuildPowerSubStateOf(modeObject, characterId);
        // The water jet, the rage and the shield end themselves (their timers); the others end
        // with their clips.
        bool endsItself = characterId == GameEnums.eCharacters.HEATWAVE || characterId == GameEnums.eCharacters.OPTIMUS_PRIME || characterId == GameEnums.eCharacters.CHASE;
        // For example, Bumblebee's PowerLoop is not looped, so it plays once over its 1.5 s, while
        // Heatwave's is looped.
        Set(power, "m_StartAnimation", new AnimationDataController.PlayerAnimationData(POWER_START_CLIP));
        Set(power, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData(POWER_LOOP_CLIP, endsItself));
        Set(power, "m_EndAnimation", new AnimationDataController.PlayerAnimationData(POWER_END_CLIP));
        return power;
    }

    /// <summary>
    /// Picks the power class by bot. Each one is followed by RUNNING, and only Bumblebee's raptor
    /// also lists CHANGING_LANE. The default branch, the charge, covers Boulder and any id not
    /// listed.
    /// </summary>
    private static CharacterSubState BuildPowerSubStateOf(GameObject modeObject, GameEnums.eCharacters characterId)
    {
        string id = eCharacterSubStateId.USING_SPECIAL_POWER;
        string running = eCharacterSubStateId.RUNNING;
        string none = eCharacterSubStateId.NONE;
        string changingLane = eCharacterSubStateId.CHANGING_LANE;
        switch (characterId)
        {
            case GameEnums.eCharacters.HEATWAVE:
                WaterJetAttackSubState waterJet = AddCharacterSubState<WaterJetAttackSubState>(modeObject, id, running, none, none, none);
                // The jet runs 1200 units forward, from x 100 to 1300, at height 100.
                Set(waterJet, "m_StartPointAnchor", AddAnchor(waterJet.gameObject, "JetStart", new Vector3(100f, 100f, 0f)));
                Set(waterJet, "m_EndPointAnchor", AddAnchor(waterJet.gameObject, "JetEnd", new Vector3(1300f, 100f, 0f)));
                // The particle settings run from a lifetime of 0.2 s at rotation 0 up to 0.6 s at
                // rotation 30.
                Set(waterJet, "m_MinParticleInfo", MissionParticleInfo(0.2f, 0f));
                Set(waterJet, "m_MaxParticleInfo", MissionParticleInfo(0.6f, 30f));
                return waterJet;
            case GameEnums.eCharacters.BUMBLEBEE:
                RaptorAttackSubState raptor = AddCharacterSubState<RaptorAttackSubState>(modeObject, id, running, none, changingLane, none);
                // Both raptor transitions are default PlayerAnimationData values.
                Set(raptor, "m_TransitionToLoopAnimation", new AnimationDataController.PlayerAnimationData());
                Set(raptor, "m_TransitionToEndAnimation", new AnimationDataController.PlayerAnimationData());
                Set(raptor, "m_FlyingParticleSystem", AddChild(raptor.gameObject, "Flying").AddComponent<ParticleSystem>());
                // The landing spans x 100 to 900 at the bot's height.
                Set(raptor, "m_StartPointAnchor", AddAnchor(raptor.gameObject, "LandingStart", new Vector3(100f, 0f, 0f)));
                Set(raptor, "m_EndPointAnchor", AddAnchor(raptor.gameObject, "LandingEnd", new Vector3(900f, 0f, 0f)));
                return raptor;
            case GameEnums.eCharacters.OPTIMUS_PRIME:
                return AddCharacterSubState<PrimalRagePowerSubState>(modeObject, id, running, none, none, none);
            case GameEnums.eCharacters.QUICKSHADOW:
                QuickShadowDashSubState dash = AddCharacterSubState<QuickShadowDashSubState>(modeObject, id, running, none, none, none);
                Set(dash, "m_OnBeginParticleSystem", AddChild(dash.gameObject, "BeginBurst").AddComponent<ParticleSystem>());
                Set(dash, "m_OnEndParticleSystem", AddChild(dash.gameObject, "EndBurst").AddComponent<ParticleSystem>());
                return dash;
            case GameEnums.eCharacters.BLADES:
                WhirlwindPowerSubState whirlwind = AddCharacterSubState<WhirlwindPowerSubState>(modeObject, id, running, none, none, none);
                GameObject bladeFX = AddChild(whirlwind.gameObject, "BladeFX");
                // The blades (and their hit box) show only while the power is fired.
                bladeFX.SetActive(false);
                // The whirlwind holds the Animator of the animation data built on BladeFX, not the
                // data controller.
                Set(whirlwind, "m_BladeFX", AddAnimationData(bladeFX, MISSION_CLIP_LENGTH, "start").Animator);
                // The hit box is a child of the inactive BladeFX, so it is inactive in the
                // hierarchy as long as BladeFX is.
                MissionSpecialCollider(bladeFX);
                Set(whirlwind, "m_ParticleSystem", new[] { AddChild(whirlwind.gameObject, "Wind").AddComponent<ParticleSystem>() });
                return whirlwind;
            case GameEnums.eCharacters.CHASE:
                LightningShieldPowerSubState shield = AddCharacterSubState<LightningShieldPowerSubState>(modeObject, id, running, none, none, none);
                // The shield renderer carries the hit collider, and its hit particles sit beneath
                // it.
                GameObject shieldAnchor = AddBlankRenderer(AddChild(shield.gameObject, "Shield")).gameObject;
                MissionSpecialCollider(shieldAnchor);
                Set(shield, "m_Anchor", shieldAnchor.transform);
                Set(shield, "m_ShieldHitParticleSystem", AddChild(shieldAnchor, "Hit").AddComponent<ParticleSystem>());
                return shield;
            default:
                ChargePowerSubState charge = AddCharacterSubState<ChargePowerSubState>(modeObject, id, running, none, none, none);
                GameObject chargeFX = AddChild(charge.gameObject, "ChargeFX");
                MissionSpecialCollider(chargeFX);
                // The charge effect's animator has one "start" clip of 1.5 s, the power loop's
                // length. A LandanoAnimator on the same object is what the charge holds.
                chargeFX.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new[] { CreateClip("start", POWER_LOOP_LENGTH) });
                Set(charge, "m_ChargeFX", chargeFX.AddComponent<TelraTia.LandanoAnimations.LandanoAnimator>());
                Set(charge, "m_ParticleSystem", new[] { AddChild(charge.gameObject, "Dust").AddComponent<ParticleSystem>() });
                return charge;
        }
    }
    #endregion

    #region Simon view
    /// <summary>
    /// The disaster machine pop-up: the machine with its four shuttered buttons and its door.
    /// </summary>
    public static SimonMissionView BuildSimonView()
    {
        // The view root is made with new GameObject, not CreateInactiveRoot.
        GameObject root = new GameObject("SimonMissionView");
        SimonMissionView view = root.AddComponent<SimonMissionView>();

        GameObject gameObject = AddChild(root, "SimonGame");
        SimonGameController controller = gameObject.AddComponent<SimonGameController>();
        Set(view, "m_GameController", controller);

        // Machine is the positioning anchor. The In, Game and Out anchors sit at y -1200, 0 and
        // 1200.
        GameObject positionning = AddChild(gameObject, "Machine");
        Set(controller, "m_PositionningAnchor", positionning.transform);
        Set(controller, "m_InAnchor", AddAnchor(gameObject, "InAnchor", new Vector3(0f, -1200f, 0f)));
        Set(controller, "m_GameAnchor", AddAnchor(gameObject, "GameAnchor", Vector3.zero));
        Set(controller, "m_OutAnchor", AddAnchor(gameObject, "OutAnchor", new Vector3(0f, 1200f, 0f)));

        // The machine anchor holds the explosion, glow, sparks, completion particles, light orb,
        // buttons and door.
        GameObject machine = AddChild(positionning, "MachineAnchor");
        Set(controller, "m_MachineAnchor", machine.transform);
        Set(controller, "m_DarkeningQuad", AddBlankRenderer(AddChild(root, "DarkeningQuad")));
        Set(controller, "m_DarkenedColor", new Color(0f, 0f, 0f, 0.6f));
        Set(controller, "m_FinalExplosion", AddChild(machine, "FinalExplosion").AddComponent<ParticleSystem>());
        Set(controller, "m_ElectricGlow", AddBlankRenderer(AddChild(machine, "ElectricGlow")));
        Set(controller, "m_Sparks", new List<ParticleSystem> { AddChild(machine, "Sparks").AddComponent<ParticleSystem>() });
        Set(controller, "m_SequenceCompleteParticles", AddChild(machine, "SequenceComplete").AddComponent<ParticleSystem>());
        Set(controller, "m_LightOrbRenderer", AddBlankRenderer(AddChild(machine, "LightOrb")));

        List<SimonButton> buttons = new List<SimonButton>();
        // One button per id below END. For four ids the x positions are -300, -100, 100 and 300,
        // all at y -100, centred on the machine.
        for (int i = 0; i < (int)SimonButton.eSimonButtonID.END; i++)
        {
            buttons.Add(BuildSimonButton(machine, (SimonButton.eSimonButtonID)i, new Vector3(-300f + i * 200f, -100f, 0f)));
        }
        Set(controller, "m_Buttons", buttons);
        Set(controller, "m_SimonDoor", BuildSimonDoor(machine));

        // A second darkening quad and the Morocco panel sprite sit on the root, outside the
        // machine.
        Set(controller, "m_DarkeningQuad2", AddBlankRenderer(AddChild(root, "PanelDarkeningQuad")));
        Set(controller, "m_PanelMorocco", AddBlankSprite(root, "PanelMorocco"));
        return view;
    }

    /// <summary>
    /// The button is named Button plus the id's enum name and is 150 by 150. Its shutter animator
    /// has five clips and its coil animator has two.
    /// </summary>
    private static SimonButton BuildSimonButton(GameObject parent, SimonButton.eSimonButtonID id, Vector3 position)
    {
        GameObject buttonObject = AddBlankRenderer(AddChild(parent, "Button" + id)).gameObject;
        buttonObject.transform.localPosition = position;
        buttonObject.AddComponent<AlriLix>();
        Collider collider = buttonObject.AddComponent<Collider>();
        SimonButton button = buttonObject.AddComponent<SimonButton>();
        Set(button, "m_Size", new Vector2(150f, 150f));
        Set(button, "m_ButtonID", id);
        Set(button, "m_Collider", collider);
        Set(button, "m_ShutterAnimation", AddAnimationData(AddChild(buttonObject, "Shutter"), MISSION_CLIP_LENGTH, "Open", "Close", "Idle", "Press", "Unpress"));
        Set(button, "m_CoilAnimation", AddAnimationData(AddChild(buttonObject, "Coil"), MISSION_CLIP_LENGTH, "Play", "Idle"));
        return button;
    }

    private static SimonDoor BuildSimonDoor(GameObject parent)
    {
        // The door's positions: opened is 300 above closed, and shut is 30 below closed.
        GameObject doorRoot = AddChild(parent, "Door");
        SimonDoor door = doorRoot.AddComponent<SimonDoor>();
        Set(door, "m_Door", AddBlankRenderer(AddChild(doorRoot, "Panel")).transform);
        Set(door, "m_OpenedPosition", AddAnchor(doorRoot, "Opened", new Vector3(0f, 300f, 0f)));
        Set(door, "m_ClosedPosition", AddAnchor(doorRoot, "Closed", new Vector3(0f, 0f, 0f)));
        Set(door, "m_ShutPosition", AddAnchor(doorRoot, "Shut", new Vector3(0f, -30f, 0f)));
        Set(door, "m_RedInterior", AddBlankRenderer(AddChild(doorRoot, "RedInterior")));
        Set(door, "m_SideLights", new List<Renderer> { AddBlankRenderer(AddChild(doorRoot, "LeftLight")), AddBlankRenderer(AddChild(doorRoot, "RightLight")) });
        Set(door, "m_LensFlares", new List<LensFlare> { AddChild(doorRoot, "Flare").AddComponent<LensFlare>() });
        return door;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// The hit box of a special power: it clears what it overlaps (see LaneProjectile).
    /// </summary>
    public static BoxCollider2D MissionSpecialCollider(GameObject parent)
    {
        // Adds a child named Collider with a 300 by 150 trigger and a LaneProjectile, and returns
        // the box. Callers that drop the return value still keep the collider in the hierarchy.
        GameObject colliderObject = AddChild(parent, "Collider");
        BoxCollider2D collider = colliderObject.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.size = new Vector2(300f, 150f);
        colliderObject.AddComponent<LaneProjectile>();
        return collider;
    }

    private static void MissionSpecialSFX(BaseSpecial special)
    {
        // Two silent clips named after the special's object, for example WaterJetSpecialSFX and
        // WaterJetSpecialEndSFX, each SHORT_SFX_LENGTH long.
        Set(special, "m_SFX", CreateSilentClip(special.name + "SFX", SHORT_SFX_LENGTH));
        Set(special, "m_OnEndSFX", CreateSilentClip(special.name + "EndSFX", SHORT_SFX_LENGTH));
    }

    private static ParticleSystemInfo MissionParticleInfo(float lifetime, float rotation)
    {
        // Sets min and max to the same value, so start lifetime and start rotation are fixed
        // numbers, not ranges.
        ParticleSystemInfo info = new ParticleSystemInfo();
        info.StartLifetime.Min = lifetime;
        info.StartLifetime.Max = lifetime;
        info.StartRotation.Min = rotation;
        info.StartRotation.Max = rotation;
        return info;
    }
    #endregion
}
