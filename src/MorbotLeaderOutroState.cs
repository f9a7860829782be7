/*
 * Plays the outro after the morbot leader. The player first leaves special mode, then the player
 * and the trail-off bot fly to their anchors, and the player catches and flattens the bot in
 * slowed time before jumping back to the bot lane. A disaster machine then scrolls in from the
 * right camera edge, and each UpdateState checks the horizontal gap. When the gap closes, time
 * freezes, the camera zooms onto the machine and the Simon mini game loads additively.
 * OnSimonMinigameSuccess, called from outside, destroys the machine and closes toward the main
 * menu two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MorbotLeaderOutroState : GamePlayOutroState
{
    private const float PLAYER_MORBOT_GET_IN_POSITION_TIME = 2.5f;
    private const float MORBOT_FLATTEN_ANIMATION_CHANGE_TIME = 0.28f;
    private const float PLAYER_MORBOT_DOWN_OFFSET = -200f;
    private const float PLAYER_MACHINE_DISTANCE_THRESHOLD = 650f;
    private const float CAMERA_ZOOM_IN_TO_PLAYER_X_OFFSET = 130f;
    private const float CAMERA_ZOOM_IN_TO_PLAYER_Y_OFFSET = 130f;
    private const float CAMERA_POST_SIMON_ZOOM = 430f;
    private const float DISASTER_MACHINE_SPAWN_Y_OFFSET = 90f;
    private const float CAMERA_POST_SIMON_Y_OFFSET = 100f;

    /// <summary>
    /// Set once the machine has spawned and cleared on the first frame within range, so the zoom
    /// coroutine starts only once.
    /// </summary>
    private bool m_IsCheckingPlayerMachineDistance = false;

    private Character CurrentCharacter { get { return GamePlayContext.CurrentCharacter; } }
    private GamePlayContextCatchBaddies CurrentCatchBaddiesContext { get { return m_CurrentContext as GamePlayContextCatchBaddies; } }
    /// <summary>
    /// Both bot properties re-resolve the event controller on every read; they cast
    /// MorbotLeaderEvent to SpecialEventFrostburg.
    /// </summary>
    private MorbotContext TrailOffBot { get { return (SpecialEventController.Instance.MorbotLeaderEvent as SpecialEventFrostburg).SpecialEventMorbotController.MorbotContext; } }
    private SpecialEventMorbotController SpecialEventMorbotController { get { return (SpecialEventController.Instance.MorbotLeaderEvent as SpecialEventFrostburg).SpecialEventMorbotController; } }
    private DisasterMachineController DisasterMachineController { get { return (m_CurrentContext as DisasterMachineContext).DisasterMachineController; } }

    public override void UpdateState()
    {
        base.UpdateState();
        CheckPlayerMachineDistance();
    }

    public void OnSimonMinigameSuccess()
    {
        DisasterMachineController.SetToDestroyedState();
        // The close is delayed 2 seconds after the machine switches to its destroyed state.
        CoroutineUtils.CoroutineRunner.DelayedInvokation(OnMachineDestroyed, 2.0f);
    }

    protected override void StartOutroSequence()
    {
        GetOutOfSpecialMode();
    }

    protected virtual void OnMachineDestroyed()
    {
        AudioManager.Instance.StopLoopingSFX(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType.ToString());
        Dictionary<string, object> objectiveParams = new Dictionary<string, object>();
        objectiveParams.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU);
        FlowManager.Instance.TriggerAction("CLOSE", objectiveParams, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    private void GetOutOfSpecialMode()
    {
        // In special mode the move waits for a substate callback. The handler ignores every
        // substate except RUNNING. Outside special mode it is called directly with RUNNING.
        if (CurrentCharacter.CharacterState.StateId == (string)eCharacterStateId.SPECIAL_MODE)
        {
            CurrentCharacter.OnCharacterSubStateBeginDelegate += MovePlayerMorbotToPosition;
            CurrentCharacter.OnSpecialDone();
        }
        else
        {
            MovePlayerMorbotToPosition(eCharacterSubStateId.RUNNING.ToString());
        }
    }

    private void MovePlayerMorbotToPosition(string characterSubStateId)
    {
        if (characterSubStateId == eCharacterSubStateId.RUNNING.ToString())
        {
            // The handler unsubscribes itself, so later RUNNING substates do not start the
            // sequence again.
            CurrentCharacter.OnCharacterSubStateBeginDelegate -= MovePlayerMorbotToPosition;

            TrailOffBot.SetCurrentStateSkipAnim((string)eMorebotStateId.FLYING, false);
            TrailOffBot.PlayFlyingSFX();

            // The scale and both moves take 2.5 seconds; the substate change follows at 2.75
            // seconds, after they have settled.
            TrailOffBot.transform.DOScale(Vector3.one, PLAYER_MORBOT_GET_IN_POSITION_TIME).SetEase(Ease.OutQuad);
            CurrentCharacter.gameObject.transform.DOMove(CurrentCatchBaddiesContext.CatchMorbotSetup.PlayerAnchor.transform.position, PLAYER_MORBOT_GET_IN_POSITION_TIME).SetEase(Ease.Linear);
            TrailOffBot.transform.DOMove(CurrentCatchBaddiesContext.CatchMorbotSetup.MorbotAnchor.transform.position, PLAYER_MORBOT_GET_IN_POSITION_TIME).SetEase(Ease.Linear);

            CoroutineUtils.CoroutineRunner.DelayedInvokation(ChangePreviousCharacterSubState, (PLAYER_MORBOT_GET_IN_POSITION_TIME + 0.25f));
        }
    }

    private void ChangePreviousCharacterSubState()
    {
        CurrentCharacter.CharacterState.SetCurrentSubState((string)eCharacterSubStateId.CATCH_MORBOT);
        // Assigned with = rather than +=, replacing any previous callback; ChangeMorbotState
        // clears it again when the catch happens.
        CurrentCharacter.OnCharacterCaughtMorbot = ChangeMorbotState;

        // Time slows to 0.35 scale 0.6 seconds after the catch substate starts.
        CoroutineUtils.CoroutineRunner.DelayedInvokation(SlowDownTime, 0.6f);
    }

    private void SlowDownTime()
    {
        TimeScaleController.Instance.SetTimeScale(0.35f, 0.15f);
    }

    private void ChangeMorbotState()
    {
        CurrentCharacter.OnCharacterCaughtMorbot = null;
        AudioManager.Instance.PlaySFX("TRR_MB_JumpOnMorebot");

        TrailOffBot.SetCurrentState((string)eMorebotStateId.FLY_KO);
        TrailOffBot.StopFlyingSFX();

        // The property is copied to a local, so the lambda stops the animation of the bot resolved
        // now rather than looking it up again 0.45 seconds later.
        MorbotContext m_trailOffBotContext = TrailOffBot;
        CoroutineUtils.CoroutineRunner.DelayedInvokation(() =>
            { m_trailOffBotContext.AnimationController.StopAnimation(); }
           , 0.45f);

        // Both drop 200 units in 0.28 seconds, but only the player's tween continues the chain.
        CurrentCharacter.transform.DOMove(CurrentCharacter.gameObject.transform.position + new Vector3(0f, PLAYER_MORBOT_DOWN_OFFSET, 0f), MORBOT_FLATTEN_ANIMATION_CHANGE_TIME)
                         .SetEase(Ease.Linear).OnComplete(PlayerJumpBackToBotLane);
        TrailOffBot.transform.DOMove(TrailOffBot.gameObject.transform.position + new Vector3(0f, PLAYER_MORBOT_DOWN_OFFSET, 0f), MORBOT_FLATTEN_ANIMATION_CHANGE_TIME)
                         .SetEase(Ease.Linear);
    }

    private void PlayerJumpBackToBotLane()
    {
        // Reparenting keeps the world position; registering the bot as a moving object lets it
        // scroll with the sequence.
        TrailOffBot.gameObject.transform.SetParent(SequenceController.Instance.transform, true);
        SequenceController.Instance.AddMovingObject(TrailOffBot.gameObject);

        // Normal time scale is restored before the jump starts.
        RestoreTimeScale();
        CurrentCharacter.CharacterState.SetCurrentSubState((string)eCharacterSubStateId.JUMPING);
        Sequence jumpScaleSequence = DOTween.Sequence();

        // The joined tweens move local x to 315 and local z to 0 together over 2 seconds, in late
        // update; the machine scrolls in when they finish.
        jumpScaleSequence.Append(CurrentCharacter.transform.DOLocalMoveX(315f, 2f).SetUpdate(UpdateType.Late));
        jumpScaleSequence.Join(CurrentCharacter.transform.DOLocalMoveZ(0f, 2f).SetUpdate(UpdateType.Late)).SetUpdate(UpdateType.Late);
        jumpScaleSequence.OnComplete(ScrollInDisasterMachine);
    }

    private void RestoreTimeScale()
    {
        TimeScaleController.Instance.SetTimeScale(1f, 0.15f);
    }

    private void ScrollInDisasterMachine()
    {
        Vector3 scrollInPos = CurrentCharacter.transform.position;
        // x is the right camera edge at minimum zoom, and y is 90 units above the player.
        scrollInPos.x = MiniGameCameraHandler.Instance.GetCameraEdgeOnMinZoomOut(MiniGameCameraHandler.eCameraLimit.RIGHT, true);
        scrollInPos.y += DISASTER_MACHINE_SPAWN_Y_OFFSET; //move it slightly above player

        DisasterMachineController.transform.position = scrollInPos;
        DisasterMachineController.ActivateMachineImmediately();

        SequenceController.Instance.AddMovingObject(DisasterMachineController.gameObject);

        m_IsCheckingPlayerMachineDistance = true;
    }

    private void CheckPlayerMachineDistance()
    {
        if (m_IsCheckingPlayerMachineDistance == false)
        {
            return;
        }

        // Only x is compared. With the player at 100, a machine at 800 gives 700 and keeps
        // waiting; at 740 it gives 640 and triggers.
        float distance = Mathf.Abs(CurrentCharacter.transform.position.x - DisasterMachineController.transform.position.x);

        if (distance <= PLAYER_MACHINE_DISTANCE_THRESHOLD)
        {
            m_IsCheckingPlayerMachineDistance = false;
            StartCoroutine(SlowTimeZoomIn());
        }
    }

    private IEnumerator SlowTimeZoomIn()
    {
        // Stops the camera-resize repositioning on the player's parent before the freeze.
        CurrentCharacter.GetComponentInParent<RepositionToResizeGameCamera>().IsUpdating = false;
        // With time scale at 0, scaled delta time stays 0, so the waits below use unscaled time;
        // this one lasts 1.1 real seconds.
        TimeScaleController.Instance.SetTimeScale(0f, 1f);

        float timeLeft = 1.1f;
        while (timeLeft > 0)
        {
            timeLeft -= Time.unscaledDeltaTime;
            yield return null;
        }

        AudioManager.Instance.PlaySFX("TRR_MB_WMZoom");

        // Zooms to size 480, centred 130 units above the machine.
        MiniGameCameraHandler.Instance.Zoom(480f,
                                            DisasterMachineController.transform.position + new Vector3(0f, CAMERA_ZOOM_IN_TO_PLAYER_Y_OFFSET, 0f),
                                            0.5f, true, 0.5f);
        // The 0.6-second wait gives the 0.5-second zoom time to finish before the mini game loads.
        StartCoroutine(TriggerSimonGameWithDelay(0.6f));
    }

    private IEnumerator TriggerSimonGameWithDelay(float delay)
    {
        float timeLeft = delay;
        while (timeLeft > 0)
        {
            timeLeft -= Time.unscaledDeltaTime;
            yield return null;
        }

        // Stopping speed and the character's animation keeps the scene still once time scale is
        // back to 1.
        TriggerManualScenePause(true);
        TimeScaleController.Instance.SetTimeScale(1f, 0f); //we don't want to freeze gameObjects like timers
        FlowManager.Instance.TriggerAction("SIMON_MINI_GAME", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    /// <summary>
    /// Only the pause branch is used in this class. Resuming restores bot speed and the character's
    /// animation.
    /// </summary>
    private void TriggerManualScenePause(bool pauseScene)
    {
        AnimationDataController characterAnimController = CurrentCharacter.AnimationController;

        if (pauseScene)
        {
            SpeedController.Instance.SetSpeedMultiplier(0f, 10f, DG.Tweening.Ease.InOutQuad, false);
            characterAnimController.Pause();
        }
        else
        {
            SpeedController.Instance.SetSpeedMultiplier(GameConstants.BOT_SPEED, 10f, DG.Tweening.Ease.InOutQuad, false);
            characterAnimController.Resume();
        }
    }
}
