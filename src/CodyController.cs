/*
 * Drives a presenter made of a body BudgeAnimator, a mouth animator and a shoulder transform, and
 * registers itself with VOController as the voice-over visual. Each eCodyState maps to a
 * three-clip group (into pose, looping pose idle, back to neutral) and to a mouth idle.
 * ChangeState plays the old group's exit, then the new group's entry, then its idle. PlayIn and
 * PlayOut bring the body on and off screen with clips and DOTween moves, and they share one
 * pending completion callback. Talking swaps the mouth to a looping talk cycle, which a delayed
 * coroutine can stop.
 */
using UnityEngine;
using DG.Tweening;

public class CodyController : MonoBehaviour, IVoiceOverVisual
{
    #region Members
    /// <summary>
    /// This is the local x distance the body slides right on exit and when HideImmediatly moves it.
    /// </summary>
    private const float OUT_OF_FRAME_OFFSET = 600f;
    private const float OUT_ANIM_DURATION = 0.5f;

    private const float ARM_ANGLE_OFFSET = 20.0f;
    private const float POINT_ANIM_DURATION = 0.7f;
    private const float REPOINT_DURATION = 0.4f;

    private const string IN_ANIM = "in";
    private const string OUT_ANIM = "out";

    private const string YEAH_SIR_ANIM = "YeahSir";

    private enum eAnimation
    {
        NONE, IDLE, TALK, VICTORY
    }

    [SerializeField] private AnimationDataController m_CodyBudgeAnimator;
    [SerializeField] private Transform m_CodyShoulder;

    [SerializeField] private AnimationDataController m_MouthAnimator;

    private struct CodyAnimNames
    {
        public string m_NeutralToPose;
        public string m_PoseIdle;
        public string m_PoseToNeutral;
    }
    private CodyAnimNames m_HappyAnimations;
    private CodyAnimNames m_StressedAnimations;
    private CodyAnimNames m_PointAnimations;
    private CodyAnimNames m_ComeOnAnimations;

    private struct MouthAnimNames
    {
        public string m_NormalIdle;
        public string m_HappyIdle;
        public string m_UpsetIdle;
        public string m_Talk;
    }
    private MouthAnimNames m_MouthAnimations;

    public enum eCodyState
    {
        HAPPY, STRESSED, POINT, COME_ON
    }
    private eCodyState m_State;

    /// <summary>
    /// Holds null clip names until ChangeStateWithoutAnimations first runs from PlayIn or
    /// ChangeState.
    /// </summary>
    private CodyAnimNames m_ActiveAnimGroup;
    private string m_ActiveMouthIdleAnim;

    /// <summary>
    /// Holds the pending delayed StopTalk from PlayTalkForDuration, so a later talk or stop call
    /// can cancel it.
    /// </summary>
    private System.Collections.IEnumerator m_TalkDurationCoroutine;
    /// <summary>
    /// PlayIn and PlayOut share this field, so a later call replaces a callback that has not fired
    /// yet.
    /// </summary>
    private System.Action m_PlayInComplete;
    /// <summary>
    /// Captured in Awake, and entry, exit and hiding are all measured from it.
    /// </summary>
    private Vector3 m_StandardPosition;

    private bool m_CodyIn;
    public bool IsCodyIn { get { return m_CodyIn; } }

    private bool m_IsTalking;

    private Tween m_ResetArmTween;
    #endregion

    #region Methods

    void Awake()
    {
        m_StandardPosition = m_CodyBudgeAnimator.transform.localPosition;
        // Setup animation names
        {
            m_HappyAnimations.m_NeutralToPose = "NeutralToHappyPose";
            m_HappyAnimations.m_PoseIdle = "HappyPoseIdle";
            m_HappyAnimations.m_PoseToNeutral = "HappyPoseToNeutral";

            m_StressedAnimations.m_NeutralToPose = "NeutralToStressed";
            m_StressedAnimations.m_PoseIdle = "StressedIdle";
            m_StressedAnimations.m_PoseToNeutral = "StressedToNeutral";

            m_PointAnimations.m_NeutralToPose = "NeutralToPoint";
            m_PointAnimations.m_PoseIdle = "PointIdle";
            m_PointAnimations.m_PoseToNeutral = "PointToNeutral";

            m_ComeOnAnimations.m_NeutralToPose = "NeutralToCOMEON";
            m_ComeOnAnimations.m_PoseIdle = "COMEONidle";
            m_ComeOnAnimations.m_PoseToNeutral = "COMEONToNeutral";

            m_MouthAnimations.m_HappyIdle = "Happy_Idle";
            m_MouthAnimations.m_NormalIdle = "Normal_Idle";
            m_MouthAnimations.m_UpsetIdle = "Ohoh_Idle";
            m_MouthAnimations.m_Talk = "Talk_Cycle";
        }

        VOController.SetVoiceOverVisual(this);

        // The mouth starts on the happy idle, matching the HAPPY default of m_State, before any
        // PlayIn.
        m_ActiveMouthIdleAnim = m_MouthAnimations.m_HappyIdle;
        PlayMouthIdle();
    }



    void OnDestroy()
    {
        VOController.RemoveVoiceOverVisual( this );
    }

    public void PlayIn(eCodyState state = eCodyState.HAPPY, System.Action onInComplete = null)
    {
        // Re-entering only warns, and the entry still replays from the start.
        if (m_CodyIn)
        {
            Debug.LogWarning("Cody was already in!");
        }
        m_CodyIn = true;

        // Kills any body tween still running, such as an exit slide, so it cannot move the body
        // after it is repositioned.
        m_CodyBudgeAnimator.transform.DOKill();

        // The first time the player starts the game, make Cody appear to be miles away so that any printing VO doesn't reveal him too early.
        if ( SaveManager.Instance.Load( "FTUX_Completed", false ) == true )
        {
            m_CodyBudgeAnimator.transform.localPosition = m_StandardPosition;
        }
        else
        {
            m_CodyBudgeAnimator.transform.localPosition = m_StandardPosition + new Vector3( 0f, 0f, -345f );
        }

        m_PlayInComplete = onInComplete;

        // The group is switched without clips because the in clip's completion goes straight into
        // the new pose's entry clip, after which OnPlayCodyInComplete plays its idle and fires the
        // callback.
        ChangeStateWithoutAnimations(state);

        AnimationDataController.PlayerAnimationData ainmationData = new AnimationDataController.PlayerAnimationData(IN_ANIM);
        m_CodyBudgeAnimator.PlayAnimation(ainmationData, delegate()
        {
            TransitionInNewPose(OnPlayCodyInComplete);
        });
    }

    public void PlayOut(System.Action onInComplete = null)
    {
        if (!m_CodyIn)
        {
            Debug.LogWarning("Cody was already out!");
        }
        m_CodyIn = false;

		m_CodyBudgeAnimator.ResetTriggers();

        m_PlayInComplete = onInComplete;
        // The slide right uses independent update, so it keeps running while Time.timeScale is 0.
        // The out clip plays only after the slide finishes, and its completion restores the
        // standard position.
        m_CodyBudgeAnimator.transform.DOLocalMoveX(m_StandardPosition.x + OUT_OF_FRAME_OFFSET, OUT_ANIM_DURATION)
        .OnComplete(delegate()
        {
            AnimationDataController.PlayerAnimationData ainmationData = new AnimationDataController.PlayerAnimationData(OUT_ANIM);
            m_CodyBudgeAnimator.PlayAnimation(ainmationData, OnPlayCodyOutComplete);
        })
        .SetUpdate(UpdateType.Normal, true);
    }

    /// <summary>
    /// Moves the body off screen at once, keeping y and z, with no clip and no callback, and leaves
    /// m_PlayInComplete as it was.
    /// </summary>
    public void HideImmediatly()
    {
        m_CodyIn = false;
        m_CodyBudgeAnimator.transform.localPosition = new Vector3(m_StandardPosition.x + OUT_OF_FRAME_OFFSET, m_CodyBudgeAnimator.transform.localPosition.y, m_CodyBudgeAnimator.transform.localPosition.z);
    }

    public void PlayIdle()
    {
        if (m_CodyIn)
        {
            AnimationDataController.PlayerAnimationData ainmationData = new AnimationDataController.PlayerAnimationData(m_ActiveAnimGroup.m_PoseIdle, true);
            m_CodyBudgeAnimator.PlayAnimation(ainmationData, null);
        }
    }

    public void PlayTalk()
    {
        if (m_CodyIn)
        {
            // Cancels a pending timed stop, so an earlier PlayTalkForDuration cannot cut this
            // open-ended talk short.
            CancelTalkCoroutine();

            AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(m_MouthAnimations.m_Talk, true, true);
            m_MouthAnimator.PlayAnimation(data);

            m_IsTalking = true;
        }
    }

    public void PlayTalkForDuration(float time)
    {
        if (m_CodyIn)
        {
            CancelTalkCoroutine();

            AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(m_MouthAnimations.m_Talk, true, true);
            m_MouthAnimator.PlayAnimation(data);

            m_TalkDurationCoroutine = CoroutineUtils.CoroutineRunner.DelayedInvokation(StopTalk, time);

            m_IsTalking = true;
        }
    }

    /// <summary>
    /// Runs whether or not the body is in, and returns the mouth to the idle of the current state.
    /// </summary>
    public void StopTalk()
    {
        CancelTalkCoroutine();
        PlayMouthIdle();
        m_IsTalking = false;
    }

    /// <summary>
    /// Ignored while out, in which case onPoseComplete is never called; otherwise the callback runs
    /// before the pose idle resumes.
    /// </summary>
    public void PlayVictoryPose(System.Action onPoseComplete = null)
    {
        if (m_CodyIn)
        {
            AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(YEAH_SIR_ANIM);
            m_CodyBudgeAnimator.PlayAnimation(data, delegate()
            {
                onPoseComplete.SafeInvoke();
                PlayIdle();
            });
        }
    }

    /// <summary>
    /// Point towards target in the x y plane, and no target can be in the direction of the camera
    /// </summary>
    /// <param name="target">Target to point towards in world space</param>
    public void PointAtTarget(Vector3 target, System.Action onPointComplete = null)
    {
        // Compared in world space, before target is turned into a direction.
        bool isRaisingArm = target.y > (m_CodyShoulder.position.y);

        bool isPlayingPointAnim = false;
        if (m_State != eCodyState.POINT)
        {
            ChangeState(eCodyState.POINT, onPointComplete);
            isPlayingPointAnim = true;
        }

        // Calculate target rotation angle for shoulder
        target = target - (m_CodyShoulder.position);
        target = Vector3.Normalize(target);
        // Gives the angle between the direction and -x, from 0 to 180 degrees, made negative when
        // the arm rises and then offset by 20. For example, a target level and straight left gives
        // 0 + 20 = 20, and one straight above gives -90 + 20 = -70.
        float poinAngle = Mathf.Acos(Vector3.Dot(Vector3.left, target)) * Mathf.Rad2Deg;
        poinAngle = isRaisingArm ? poinAngle * -1.0f : poinAngle;
        poinAngle += ARM_ANGLE_OFFSET;

        // On a fresh switch to POINT the rotation waits 0.21 s and then takes 0.49 s, 0.7 s in
        // all, and onPointComplete goes to ChangeState. When already pointing, it re-aims over
        // REPOINT_DURATION and fires the callback when that tween ends.
        if (isPlayingPointAnim)
        {
            m_CodyShoulder.DORotate(new Vector3(0f, 0f, poinAngle), 0.7f - 0.21f, RotateMode.Fast)
                          .SetDelay(0.21f).SetEase(Ease.InCirc);
        }
        else
        {
            m_CodyShoulder.DORotate(new Vector3(0f, 0f, poinAngle), REPOINT_DURATION, RotateMode.Fast)
                          .SetEase(Ease.Linear).OnComplete(delegate { onPointComplete.SafeInvoke(); });
        }
    }

    public void ChangeState(eCodyState state, System.Action onStateChangeAnimComplete = null)
    {
        // Leaving POINT rotates the shoulder back to zero over 0.5 s. An earlier reset tween is
        // killed first, and OnKill clears the field whether the tween is killed or finishes under
        // DOTween's default auto-kill.
        if (m_State == eCodyState.POINT && state != eCodyState.POINT)
        {
            if (m_ResetArmTween != null)
                m_ResetArmTween.Kill();

            m_ResetArmTween = m_CodyShoulder.DORotate(Vector3.zero, 0.5f, RotateMode.Fast)
                         .OnKill(delegate { m_ResetArmTween = null; });
        }

        // The exit clip reads the old group before ChangeStateWithoutAnimations switches it, while
        // the completion callback runs later and reads the new group. For example, HAPPY to
        // STRESSED plays HappyPoseToNeutral, then NeutralToStressed, then StressedIdle.
        AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(m_ActiveAnimGroup.m_PoseToNeutral, false, true);
        m_CodyBudgeAnimator.PlayAnimation(data, delegate()
        {
            TransitionInNewPose(delegate
            {
                PlayIdle();
                onStateChangeAnimComplete.SafeInvoke();
            });
        });

        ChangeStateWithoutAnimations(state);

        // While talking, the talk loop is left alone, and StopTalk later plays the new state's
        // mouth idle.
        if (!m_IsTalking)
        {
            PlayMouthIdle();
        }
    }

    private void ChangeStateWithoutAnimations(eCodyState state)
    {
        // POINT reuses the happy mouth idle and COME_ON uses the normal one.
        switch (state)
        {
            case eCodyState.HAPPY:
                m_ActiveAnimGroup = m_HappyAnimations;
                m_ActiveMouthIdleAnim = m_MouthAnimations.m_HappyIdle;
                break;

            case eCodyState.STRESSED:
                m_ActiveAnimGroup = m_StressedAnimations;
                m_ActiveMouthIdleAnim = m_MouthAnimations.m_UpsetIdle;
                break;

            case eCodyState.POINT:
                m_ActiveAnimGroup = m_PointAnimations;
                m_ActiveMouthIdleAnim = m_MouthAnimations.m_HappyIdle;
                break;
            case eCodyState.COME_ON:
                m_ActiveAnimGroup = m_ComeOnAnimations;
                m_ActiveMouthIdleAnim = m_MouthAnimations.m_NormalIdle;
                break;
        }
        m_State = state;
    }

    void OnPlayCodyInComplete()
    {
        m_CodyIn = true;
        PlayIdle();
        m_PlayInComplete.SafeInvoke();
    }

    void OnPlayCodyOutComplete()
    {
        m_CodyIn = false;
        m_CodyBudgeAnimator.transform.localPosition = m_StandardPosition;
        m_PlayInComplete.SafeInvoke();
    }

    private void TransitionInNewPose(System.Action onTransitionComplete)
    {
        AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(m_ActiveAnimGroup.m_NeutralToPose, false, true);
        m_CodyBudgeAnimator.PlayAnimation(data, onTransitionComplete);
    }

    private void PlayMouthIdle()
    {
        AnimationDataController.PlayerAnimationData data = new AnimationDataController.PlayerAnimationData(m_ActiveMouthIdleAnim, true);
        m_MouthAnimator.PlayAnimation(data);
    }

    private void CancelTalkCoroutine()
    {
        if (m_TalkDurationCoroutine != null)
        {
            CoroutineUtils.CoroutineRunner.CancelInvocation(m_TalkDurationCoroutine);
            m_TalkDurationCoroutine = null;
        }
    }
    #endregion
}
