using TelraTia.BudgeAnimations;
using UnityEngine;

// Animated objects as their prefabs hold them: an Animator whose controller has one state per clip,
// a BudgeAnimator and an AnimationDataController. The clips are art: placeholders of the right
// name and length, with the start and end events the import adds for BudgeAnimator.
public static partial class Scenes
{
    public const float CLIP_LENGTH = 1f;

    public static AnimationClip CreateAnimationClip(string name, float length = CLIP_LENGTH, bool isLooping = false)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        clip.isLooping = isLooping;
        clip.AddEvent(new AnimationEvent { time = 0f, functionName = BudgeAnimator.ON_ANIMATION_START_CALLBACK_NAME });
        clip.AddEvent(new AnimationEvent { time = length, functionName = BudgeAnimator.ON_ANIMATION_END_CALLBACK_NAME });
        return clip;
    }

    /// <summary>
    /// A clip of the given length without the BudgeAnimator events; each named event is sent at its end,
    /// as the real clips' end events.
    /// </summary>
    public static AnimationClip CreateClip(string name, float length, params string[] endEvents)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        for (int i = 0; i < endEvents.Length; i++)
        {
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.time = length;
            animationEvent.functionName = endEvents[i];
            clip.AddEvent(animationEvent);
        }
        return clip;
    }

    public static BudgeAnimator AddBudgeAnimator(GameObject gameObject, float clipLength, params string[] clipNames)
    {
        AnimationClip[] clips = new AnimationClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
        {
            clips[i] = CreateAnimationClip(clipNames[i], clipLength);
        }
        gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(clips);
        BudgeAnimator budgeAnimator = gameObject.AddComponent<BudgeAnimator>();
        // A serialized array is empty, never null: no idle clips play by default.
        Set(budgeAnimator, "m_DefaultAnimations", new AnimationClip[0]);
        return budgeAnimator;
    }

    public static AnimationDataController AddAnimationData(GameObject gameObject, float clipLength, params string[] clipNames)
    {
        BudgeAnimator budgeAnimator = AddBudgeAnimator(gameObject, clipLength, clipNames);
        AnimationDataController controller = gameObject.AddComponent<AnimationDataController>();
        controller.Animator = budgeAnimator;
        return controller;
    }

    public static AnimationDataController AddAnimationDataController(GameObject parent, string name, params string[] clipNames)
    {
        // Built inactive so the animator starts with its controller, as when a prefab loads.
        GameObject holder = CreateInactiveRoot(name);
        holder.transform.SetParent(parent.transform, false);
        AnimationDataController controller = AddAnimationData(holder, CLIP_LENGTH, clipNames);
        holder.SetActive(true);
        return controller;
    }

    // Cody, the host of the menus, who talks while voice-overs play. His controller is added last,
    // once his animators have started.
    public static CodyController AddCody(GameObject parent)
    {
        GameObject cody = AddChild(parent, "Cody");
        AnimationDataController body = AddAnimationDataController(cody, "CodyBody",
            "in", "out", "YeahSir",
            "NeutralToHappyPose", "HappyPoseIdle", "HappyPoseToNeutral",
            "NeutralToStressed", "StressedIdle", "StressedToNeutral",
            "NeutralToPoint", "PointIdle", "PointToNeutral",
            "NeutralToCOMEON", "COMEONidle", "COMEONToNeutral");
        AnimationDataController mouth = AddAnimationDataController(cody, "CodyMouth",
            "Happy_Idle", "Normal_Idle", "Ohoh_Idle", "Talk_Cycle");
        GameObject shoulder = AddChild(cody, "Shoulder");

        GameObject holder = CreateInactiveRoot("CodyController");
        holder.transform.SetParent(cody.transform, false);
        CodyController controller = holder.AddComponent<CodyController>();
        Set(controller, "m_CodyBudgeAnimator", body);
        Set(controller, "m_MouthAnimator", mouth);
        Set(controller, "m_CodyShoulder", shoulder.transform);
        holder.SetActive(true);
        return controller;
    }
}
