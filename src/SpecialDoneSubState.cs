/*
 * Plays the transformation out of special mode. On begin it uses the current lane to pick the
 * target state (BOT_MODE on the top lane, VEHICULE_MODE otherwise), the matching robot UI, and the
 * start, loop and end animations. It then lets the base transformation run with zoom, slowdown,
 * voice-over and power-up VFX turned off. On end it clears the character state's sub-state and
 * gives a shorter invincibility window.
 */
using UnityEngine;

public class SpecialDoneSubState : TransformingSpecialSubState
{
    #region Attributes
    [Header("ChangeToBot")]
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnTopLaneAnimationStart;

    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnTopLaneAnimationMiddle;

    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnTopLaneAnimationEnd;


    [Header("ChangeToVehicule")]
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnButtomLaneAnimationStart;

    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnButtomLaneAnimationMiddle;

    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_OnSpecialDoneOnButtomLaneAnimationEnd;
    #endregion

    #region Properties
    protected override bool ShowVFX
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region Unity API
    public override void OnBegin()
    {
        Character.QueuedSwipe = GameEnums.eSwipe.NONE;

        if (GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.TOP)
        {
            m_OnChangeState = eCharacterStateId.BOT_MODE;
            GameUI.Instance.ShowRobotUI(true);
            m_StartAnimation = m_OnSpecialDoneOnTopLaneAnimationStart;
            m_LoopAnimation = m_OnSpecialDoneOnTopLaneAnimationMiddle;
            m_EndAnimation = m_OnSpecialDoneOnTopLaneAnimationEnd;
        }
        else
        {
            m_OnChangeState = eCharacterStateId.VEHICULE_MODE;
            GameUI.Instance.ShowRobotUI(false);
            m_StartAnimation = m_OnSpecialDoneOnButtomLaneAnimationStart;
            m_LoopAnimation = m_OnSpecialDoneOnButtomLaneAnimationMiddle;
            m_EndAnimation = m_OnSpecialDoneOnButtomLaneAnimationEnd;
        }

        // Must follow the selection above, because the base transition scales toward the state
        // held in m_OnChangeState.
        base.OnBegin();
    }

    public override void OnEnd()
    {
        Character.QueuedSwipe = GameEnums.eSwipe.NONE;
        GameUI.Instance.StopPowerMeterDepletion();
        (CurrentContext.CurrentState as CharacterState).CurrentSubState = null;
        base.OnEnd();

        Character.SpecialModeHintShown = false;

        // Called after base.OnEnd, which has already made its own calls with 1.0 and 0.7, so these
        // come last.
        Character.MakeInvincible(0.5f);
        Character.MakeVulnerable(0.7f);
    }
    #endregion

    #region ITransformingSpecialSubState
    protected override void ZoomIn()
    {
        //If do nothing, we are not zooming in when dinoBot wants to deactivate the power
    }

    protected override void ZoomOut()
    {
        //If do nothing, we are not zooming out when dinoBot wants to deactivate the power
    }

    protected override void SlowDownTime()
    {
        //If do nothing, we are not slowing down time when dinoBot wants to deactivate the power
    }

    protected override void PlayVOs()
    {
        //If do nothing, we are not playing any VO when dinoBot wants to deactivate the power
    }

    /// <summary>
    /// The target state is chosen again from the lane at the moment the change completes, so the
    /// mode matches the lane at that time.
    /// </summary>
    protected override void OnChangeLaneDone()
    {
        if (GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.TOP)
        {
            m_OnChangeState = eCharacterStateId.BOT_MODE;
        }
        else
        {
            m_OnChangeState = eCharacterStateId.VEHICULE_MODE;
        }
        base.OnChangeLaneDone();
    }

    /// <summary>
    /// Replaces the base music handling: right swipes are disabled, and game music resumes only
    /// while gameplay is in the PLAY state.
    /// </summary>
    protected override void PlayMusic()
    {
        GameUI.Instance.TouchController.DisableRightSwipe();
        if (GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY)
        {
            GenericFunctions.PlayGameMusic();
        }
    }
    #endregion

}
