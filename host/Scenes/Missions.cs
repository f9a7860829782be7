using System.Collections.Generic;
using TelraTia.BudgeAnimations;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes and prefabs of the missions: the Simon mini-game view (the disaster machine pop-up),
// civilians, morbots, special events and leader attacks, the bots' special powers, the boss and the
// mission game contexts (what the engine would load; the art is left out).
public static partial class Scenes
{
    // Clips of the missions' placeholder animators last this long.
    public const float MISSION_CLIP_LENGTH = 0.2f;

    public static void RegisterMissions()
    {
        SceneManager.RegisterScene("DISASTER_MACHINE_POP_UP", () => BuildSimonView());
    }

    #region Simon view
    /// <summary>
    /// The disaster machine pop-up: the machine with its four shuttered buttons and its door.
    /// </summary>
    public static SimonMissionView BuildSimonView()
    {
        GameObject root = new GameObject("SimonMissionView");
        SimonMissionView view = root.AddComponent<SimonMissionView>();

        GameObject gameObject = MissionChild(root, "SimonGame");
        SimonGameController controller = gameObject.AddComponent<SimonGameController>();
        Set(view, "m_GameController", controller);

        GameObject positionning = MissionChild(gameObject, "Machine");
        Set(controller, "m_PositionningAnchor", positionning.transform);
        Set(controller, "m_InAnchor", MissionAnchor(gameObject, "InAnchor", new Vector3(0f, -1200f, 0f)));
        Set(controller, "m_GameAnchor", MissionAnchor(gameObject, "GameAnchor", Vector3.zero));
        Set(controller, "m_OutAnchor", MissionAnchor(gameObject, "OutAnchor", new Vector3(0f, 1200f, 0f)));

        GameObject machine = MissionChild(positionning, "MachineAnchor");
        Set(controller, "m_MachineAnchor", machine.transform);
        Set(controller, "m_DarkeningQuad", MissionRenderer(MissionChild(root, "DarkeningQuad")));
        Set(controller, "m_DarkenedColor", new Color(0f, 0f, 0f, 0.6f));
        Set(controller, "m_FinalExplosion", MissionChild(machine, "FinalExplosion").AddComponent<ParticleSystem>());
        Set(controller, "m_ElectricGlow", MissionRenderer(MissionChild(machine, "ElectricGlow")));
        Set(controller, "m_Sparks", new List<ParticleSystem> { MissionChild(machine, "Sparks").AddComponent<ParticleSystem>() });
        Set(controller, "m_SequenceCompleteParticles", MissionChild(machine, "SequenceComplete").AddComponent<ParticleSystem>());
        Set(controller, "m_LightOrbRenderer", MissionRenderer(MissionChild(machine, "LightOrb")));

        List<SimonButton> buttons = new List<SimonButton>();
        for (int i = 0; i < (int)SimonButton.eSimonButtonID.END; i++)
        {
            buttons.Add(BuildSimonButton(machine, (SimonButton.eSimonButtonID)i, new Vector3(-300f + i * 200f, -100f, 0f)));
        }
        Set(controller, "m_Buttons", buttons);
        Set(controller, "m_SimonDoor", BuildSimonDoor(machine));

        Set(controller, "m_DarkeningQuad2", MissionRenderer(MissionChild(root, "PanelDarkeningQuad")));
        Set(controller, "m_PanelMorocco", MissionRenderer(MissionChild(root, "PanelMorocco")).gameObject.AddComponent<AlriLix>());
        return view;
    }

    private static SimonButton BuildSimonButton(GameObject parent, SimonButton.eSimonButtonID id, Vector3 position)
    {
        GameObject buttonObject = MissionRenderer(MissionChild(parent, "Button" + id)).gameObject;
        buttonObject.transform.localPosition = position;
        buttonObject.AddComponent<AlriLix>();
        Collider collider = buttonObject.AddComponent<Collider>();
        SimonButton button = buttonObject.AddComponent<SimonButton>();
        Set(button, "m_ButtonID", id);
        Set(button, "m_Collider", collider);
        Set(button, "m_ShutterAnimation", MissionAnimationData(MissionChild(buttonObject, "Shutter"), "Open", "Close", "Idle", "Press", "Unpress"));
        Set(button, "m_CoilAnimation", MissionAnimationData(MissionChild(buttonObject, "Coil"), "Play", "Idle"));
        return button;
    }

    private static SimonDoor BuildSimonDoor(GameObject parent)
    {
        GameObject doorRoot = MissionChild(parent, "Door");
        SimonDoor door = doorRoot.AddComponent<SimonDoor>();
        Set(door, "m_Door", MissionRenderer(MissionChild(doorRoot, "Panel")).transform);
        Set(door, "m_OpenedPosition", MissionAnchor(doorRoot, "Opened", new Vector3(0f, 300f, 0f)));
        Set(door, "m_ClosedPosition", MissionAnchor(doorRoot, "Closed", new Vector3(0f, 0f, 0f)));
        Set(door, "m_ShutPosition", MissionAnchor(doorRoot, "Shut", new Vector3(0f, -30f, 0f)));
        Set(door, "m_RedInterior", MissionRenderer(MissionChild(doorRoot, "RedInterior")));
        Set(door, "m_SideLights", new List<Renderer> { MissionRenderer(MissionChild(doorRoot, "LeftLight")), MissionRenderer(MissionChild(doorRoot, "RightLight")) });
        Set(door, "m_LensFlares", new List<LensFlare> { MissionChild(doorRoot, "Flare").AddComponent<LensFlare>() });
        return door;
    }
    #endregion

    #region Helpers
    public static GameObject MissionChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        if (parent != null)
        {
            child.transform.SetParent(parent.transform, false);
        }
        return child;
    }

    public static Transform MissionAnchor(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject anchor = MissionChild(parent, name);
        anchor.transform.localPosition = localPosition;
        return anchor.transform;
    }

    /// <summary>
    /// A blank renderer stands for the object's art.
    /// </summary>
    public static MeshRenderer MissionRenderer(GameObject gameObject)
    {
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            renderer = gameObject.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        }
        return renderer;
    }

    /// <summary>
    /// An animation controller whose clips (placeholders of MISSION_CLIP_LENGTH) report their start
    /// and end as the real clips' events do.
    /// </summary>
    public static AnimationDataController MissionAnimationData(GameObject gameObject, params string[] clipNames)
    {
        AnimationClip[] clips = new AnimationClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = clipNames[i];
            clip.length = MISSION_CLIP_LENGTH;
            AnimationEvent startEvent = new AnimationEvent();
            startEvent.time = 0f;
            startEvent.functionName = BudgeAnimator.ON_ANIMATION_START_CALLBACK_NAME;
            clip.AddEvent(startEvent);
            AnimationEvent endEvent = new AnimationEvent();
            endEvent.time = MISSION_CLIP_LENGTH;
            endEvent.functionName = BudgeAnimator.ON_ANIMATION_END_CALLBACK_NAME;
            clip.AddEvent(endEvent);
            clips[i] = clip;
        }
        Animator animator = gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController(clips);
        BudgeAnimator budgeAnimator = gameObject.AddComponent<BudgeAnimator>();
        Set(budgeAnimator, "m_DefaultAnimations", new AnimationClip[0]);
        AnimationDataController controller = gameObject.AddComponent<AnimationDataController>();
        controller.Animator = budgeAnimator;
        return controller;
    }
    #endregion
}
