/*
 * Each time running begins, reconciles the character's special-mode flag with its current state.
 * It starts a pending special, cancels one that cannot start because touch input is hidden, winds
 * down one that is finishing, or replays a swipe queued earlier. It then starts or stops the
 * special-ability hint. Action and lane-change input are refused when the current lane's anchor is
 * not the character's parent, and the lane is resynced instead.
 */
using UnityEngine;

public class RunningSubState : CharacterSubState
{
    #region State Implementation
    public override void OnBegin()
    {
        base.OnBegin();

        Vector3 pos = Character.transform.localPosition;
        pos.z = 0.0f;
        Character.transform.localPosition = pos;

        // Special mode is flagged but the state is not SPECIAL_MODE yet: the special starts if
        // touch input is shown; otherwise the transformation is cancelled and the energon meter is
        // told the special is done.
        if (Character.SpecialModeActivated)
        {
            if (Character.CurrentState.StateId != eCharacterStateId.SPECIAL_MODE)
            {
                if (GameUI.Instance.TouchController.gameObject.activeInHierarchy)
                {
                    Character.QueuedSwipe = GameEnums.eSwipe.NONE;
                    OnSpecialActivated();
                }
                else
                {
                    CollectableCounter.Instance.CancelTransformation();
                    GameUI.Instance.EnergonMeterUI.OnSpecialDone();
                }
            }
            else if (Character.SpecialModeFinishing)
            {
                Character.QueuedSwipe = GameEnums.eSwipe.NONE;
                Character.OnSpecialDone();
            }
            else if (Character.QueuedSwipe != GameEnums.eSwipe.NONE)
            {
                DoQueuedSwipe();
            }
        }
        else if (Character.CurrentState.StateId == eCharacterStateId.SPECIAL_MODE)
        {
            Character.QueuedSwipe = GameEnums.eSwipe.NONE;
            Character.OnSpecialDone();
        }
        else if (Character.QueuedSwipe != GameEnums.eSwipe.NONE)
        {
            DoQueuedSwipe();
        }
        
        // While the swipe-up hint plays, SpecialModeHintShown stays false, so a later entry into
        // running tries again; in the FTUX context the hint is marked shown without being started.
        if (Character.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE &&
            (!Character.SpecialModeHintShown))
        {
            if (!GameHintProvider.Instance.SwipeUpHint.IsPlaying)//If the swipeUpHint is playing we have to wait to end to show the specialAbilityHint
            {
                Character.SpecialModeHintShown = true;
                if (!(GamePlayContext.Instance is GamePlayContextFtux))
                    GameHintProvider.Instance.SpecialAbilityHint.StartHint();
            }
        }
        else
        {
            GameHintProvider.Instance.SpecialAbilityHint.StopHint();
        }
    }

    public override void OnActionPress()
    {
        // Input is forwarded only when the character's parent is the current lane's anchor.
        // Otherwise CurrentLane is reset to the Lane above the character, that lane is enabled,
        // and the press is dropped.
        Transform laneParent = Character.transform.parent;
        Lane currentLane = GamePlayContext.Instance.CurrentLane;
        if (currentLane.CharacterAnchor == laneParent)
        {
            base.OnActionPress();
        }
        else
        {
            Lane lane = Character.transform.GetComponentInParent<Lane>();
            GamePlayContext.Instance.CurrentLane = lane;
            SequenceController.Instance.EnableLane(lane.LaneType);
            Debug.LogError("Variable Current Lane Is Wrong!!!!!!!!! Canceling the ChangeLane and fixing the variable to: " + lane.LaneType);
        }
    }

    /// <summary>
    /// Applies the same lane check as OnActionPress to lane changes.
    /// </summary>
    public override void OnChangeLane()
    {
        Transform laneParent = Character.transform.parent;
        Lane currentLane = GamePlayContext.Instance.CurrentLane;
        if (currentLane.CharacterAnchor == laneParent)
        {
            base.OnChangeLane();
        }
        else
        {
            Lane lane = Character.transform.GetComponentInParent<Lane>();
            GamePlayContext.Instance.CurrentLane = lane;
            SequenceController.Instance.EnableLane(lane.LaneType);
            Debug.LogError("Variable Current Lane Is Wrong!!!!!!!!! Canceling the ChangeLane and fixing the variable to: " + lane.LaneType);
        }

    }

    #endregion

    #region Utils
    /// <summary>
    /// Replays only UP, DOWN and RIGHT, and only while touch input is shown; the queue is cleared
    /// in every case, so any other swipe is dropped.
    /// </summary>
    protected virtual void DoQueuedSwipe()
    {
        if (GameUI.Instance.TouchController.gameObject.activeInHierarchy)
        {
            switch (Character.QueuedSwipe)
            {
                case GameEnums.eSwipe.UP:
                    Character.OnSwipeUp();
                    break;
                case GameEnums.eSwipe.DOWN:
                    Character.OnSwipeDown();
                    break;
                case GameEnums.eSwipe.RIGHT:
                    Character.OnSwipeRight();
                    break;
            }
        }
        Character.QueuedSwipe = GameEnums.eSwipe.NONE;
    }
    #endregion
}
