/*
 * Plays the ending after the king is beaten, as a chain in which each step starts from the
 * previous one's delay or completion callback. When the outro sequence is done, scrolling eases to
 * a stop and the king slides right while its death sequence plays. Four seconds later Morocco
 * jumps along a reversed Bezier path that starts at the king's new x, then runs off screen.
 * Meanwhile a darkening quad fades in, and once it is opaque the voiceovers are unloaded and the
 * flow closes toward the main menu.
 */
using DG.Tweening;
using TelraTia.Voiceovers;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayMorbotKingOutroState : GamePlayOutroState
{
    [SerializeField]
    protected MorbotKing m_MorbotKing;

    [SerializeField]
    protected BezierPath m_JumpPath;

    [SerializeField]
    protected Transform m_OutOfScreenPosition;

    [SerializeField]
    protected AnimationDataController m_MoroccoController;

    [SerializeField]
    protected Renderer m_DarkeningQuad;

    [SerializeField]
    protected AudioClip m_MoroccoEscape;

    protected override void OnOutroSequenceDone()
    {
        // Removes this handler from the UI-hidden event, so a later hide of the game UI does not
        // start the death sequence again.
        GameUI.Instance.m_OnGameUIHidden -= new GameUI.OnGameUIHidden(OnOutroSequenceDone);
        StartMorbotKingDeathSequence();
        VOController.PlayVoiceOver("MISSION_DONE_KING");
    }

    protected void StartMorbotKingDeathSequence()
    {
        // The speed ease and the king's 300-unit slide both last 2.5 seconds. The Morocco part
        // starts at 4 seconds, 1.5 seconds after both have ended.
        SpeedController.Instance.SetSpeedMultiplier(0f, 2.5f, Ease.InOutQuad, true);
        m_MorbotKing.transform.DOMove(new Vector3(m_MorbotKing.transform.position.x + 300f, m_MorbotKing.transform.position.y, m_MorbotKing.transform.position.z), 2.5f).SetEase(Ease.Linear);
        m_MorbotKing.StartDeathSequence();
        CoroutineUtils.CoroutineRunner.DelayedInvokation(new CoroutineUtils.CoroutineRunner.DelayedFunction(StartMoroccoSequence), 4f);
    }

    protected void StartMoroccoSequence()
    {
        AudioManager.Instance.PlaySFX(m_MoroccoEscape);

        // Only the path's x is changed, to where the king stopped; its y and z stay as placed in
        // the scene.
        m_JumpPath.transform.position = new Vector3(m_MorbotKing.transform.position.x, m_JumpPath.transform.position.y, m_JumpPath.transform.position.z);
        // Points are recalculated after the move and then reversed, so path[0] is the far end of
        // the curve and Morocco travels it backwards.
        m_JumpPath.PreCalculatePoints();
        List<Vector3> path = m_JumpPath.PathWorldPoints;
        path.Reverse();

        // Scale and position are set before the object is activated, so Morocco appears at full
        // size at the jump start.
        m_MoroccoController.transform.localScale = Vector3.one;
        m_MoroccoController.transform.position = path[0];
        m_MoroccoController.gameObject.SetActive(true);

        // JumpStart plays first. Its callback starts the 1-second linear path tween together with
        // Jump, and Jump's callback plays JumpEnd, which hands over to DoMoroccoEscape.
        m_MoroccoController.PlayAnimation(new AnimationDataController.PlayerAnimationData("JumpStart", false, false, 1f, 0f),
                                delegate
                                {
                                    m_MoroccoController.transform.DOPath(path.ToArray(), 1.0f, PathType.Linear, PathMode.Full3D, 10, null);
                                    m_MoroccoController.PlayAnimation(new AnimationDataController.PlayerAnimationData("Jump", true, false, 1f, 0f),
                                                    delegate
                                                    {
                                                        m_MoroccoController.PlayAnimation(new AnimationDataController.PlayerAnimationData("JumpEnd", false, false, 1f, 0f), DoMoroccoEscape, true);
                                                    }, true);
                                }, true);
    }

    protected void DoMoroccoEscape()
    {
        m_MoroccoController.PlayAnimation(new AnimationDataController.PlayerAnimationData("RunCycle", true, false, 1f, 0f), null, true);
        // The run lasts 3 seconds but the fade only 2.5, so the close action fires half a second
        // before Morocco reaches the off-screen point.
        m_MoroccoController.transform.DOMove(m_OutOfScreenPosition.position, 3f).SetEase(Ease.Linear);
        m_DarkeningQuad.material.DOFade(1f, 2.5f).OnComplete(
            () =>
            {
                VoiceoverManager.Instance.UnloadAllVoiceovers();
                Dictionary<string, object> objectiveParams = new Dictionary<string, object>();
                objectiveParams.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU);
                FlowManager.Instance.TriggerAction("CLOSE", objectiveParams, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            });
    }
}
