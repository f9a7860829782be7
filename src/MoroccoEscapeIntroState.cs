/*
 * Plays the Morocco escape intro as a chain of delays and callbacks. The camera is set to size 500
 * and the bots' collider is turned off. After a delay Morocco runs to 300 units short of the pod
 * while the bots slide in later, and then Morocco jumps, shrinks and is hidden inside the pod.
 * When the pod's animation sequence ends, speed bursts to 2.5 and the bots are pushed back to x
 * -1000. After the burst, speed returns to bot speed and the base intro starts. When the intro is
 * done, the collider is turned back on and the bots start catching up.
 */
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Voiceovers;
using UnityEngine;

public class MoroccoEscapeIntroState : GamePlayIntroState
{
    private const float MOROCCO_INTRO_SPEED = 0.5f;
    private const float JUMP_OFFSET = 300f;

    [SerializeField]
    private AnimationDataController m_Morocco;

    [SerializeField]
    private AnimationDataController m_Pod;

    [SerializeField]
    private Transform m_EnterPodAnchor;

    [SerializeField]
    private BotCollection m_Bots;

    [Header("Sequence Timings")]

    [SerializeField]
    private float m_IntroStartDelay = 0.75f;

    [SerializeField]
    private float m_MoroccoRunDuration = 1.75f;

    [SerializeField]
    private float m_MoroccoJumpDuration = 1.0f;

    [SerializeField]
    private float m_PodBurstDuration = 1.0f;

    [SerializeField]
    private float m_BotEnterDelay = 2.25f;

    private Sequence m_MoroccoJumpSequence;
    private Tween m_BotMovementTween;

    protected override void StartIntroSequence()
    {
        MiniGameCameraHandler.Instance.GameCamera.orthographicSize = 500f;

        // The collider stays off until OnIntroSequenceDone, so the bots sliding in during the
        // intro cannot hit anything.
        m_Bots.DisableCollider();
        CoroutineUtils.CoroutineRunner.DelayedInvokation(StartMoroccoRun, m_IntroStartDelay);
    }

    protected override void OnIntroSequenceDone()
    {
        m_Bots.EnableCollider();
        m_Bots.StartCatchingUp();

        base.OnIntroSequenceDone();
    }

    private void StartMoroccoRun()
    {
        m_Morocco.PlayAnimation(new AnimationDataController.PlayerAnimationData("RunCycle", true, false, 1f, 0f), null, true);
        m_Morocco.transform.DOLocalMoveX(m_Pod.transform.localPosition.x - JUMP_OFFSET, m_MoroccoRunDuration).SetEase(Ease.Linear).OnComplete(MoroccoReachedPod);

        // With the default timings the bots start 2.25 seconds after the run begins and take 1.75
        // seconds, ending at 4 seconds. OnKill clears the field when the tween completes or is
        // killed, so BurstForward only kills a tween that is still live.
        m_BotMovementTween = m_Bots.transform.DOLocalMoveX(0f, m_MoroccoRunDuration).SetEase(Ease.Linear).SetDelay(m_BotEnterDelay).OnKill(() => { m_BotMovementTween = null; });
    }

    private void MoroccoReachedPod()
    {
        List<AnimationDataController.PlayerAnimationData> jumpSequence = new List<AnimationDataController.PlayerAnimationData>();
        jumpSequence.Add(new AnimationDataController.PlayerAnimationData("JumpStart", false, false, 1f, 0f));
        jumpSequence.Add(new AnimationDataController.PlayerAnimationData("Jump", false, true, 1f, 0f));
        jumpSequence.Add(new AnimationDataController.PlayerAnimationData("JumpEnd", false, true, 1f, 0f));

        m_Morocco.PlayAnimationSequence(jumpSequence);
        m_MoroccoJumpSequence = DOTween.Sequence();
        // With a 1-second jump each half lasts 0.5 seconds: a rise to pod y plus 200, then a fall
        // to the enter anchor while shrinking to 0.15 scale.
        m_MoroccoJumpSequence.Append(m_Morocco.transform.DOLocalMoveY(m_Pod.transform.localPosition.y + 200f, m_MoroccoJumpDuration / 2f).SetEase(Ease.OutCirc));
        m_MoroccoJumpSequence.Append(m_Morocco.transform.DOLocalMoveY(m_EnterPodAnchor.localPosition.y, m_MoroccoJumpDuration / 2f).SetEase(Ease.InCirc));
        m_MoroccoJumpSequence.Join(m_Morocco.transform.DOScale(new Vector3(0.15f, 0.15f, 0.15f), m_MoroccoJumpDuration / 2f).SetEase(Ease.InQuint));
        // The x move spans the whole jump, inserted at 0; MoroccoEnteredPod runs once, from the
        // sequence's own OnComplete.
        m_MoroccoJumpSequence.Insert(0f, m_Morocco.transform.DOLocalMoveX(m_Pod.transform.localPosition.x - 75f, m_MoroccoJumpDuration));
        m_MoroccoJumpSequence.OnComplete(MoroccoEnteredPod);
    }

    private void MoroccoEnteredPod()
    {
        // Morocco is hidden and the pod's animation takes over the visual.
        m_Morocco.gameObject.SetActive(false);

        List<AnimationDataController.PlayerAnimationData> podRunSequence = new List<AnimationDataController.PlayerAnimationData>();
        podRunSequence.Add(new AnimationDataController.PlayerAnimationData("StartToBotRunCycle", false, false, 1f, 0f));
        podRunSequence.Add(new AnimationDataController.PlayerAnimationData("BotRunCycle", true, true, 1f, 0f));

        m_Pod.PlayAnimationSequence(podRunSequence,BurstForward);
    }

    private void BurstForward()
    {
        // Bursts to a 2.5 speed multiplier; IntroComplete lowers it to bot speed once the burst
        // duration has passed.
        SpeedController.Instance.SetSpeedMultiplier(2.5f, 10f, Ease.InOutQuad, false);
        CoroutineUtils.CoroutineRunner.DelayedInvokation(IntroComplete, m_PodBurstDuration);

        if (m_BotMovementTween != null)
        {
            // The slide-in tween is stopped so it does not compete with the push-back move below.
            m_BotMovementTween.Kill();
        }

        m_Bots.transform.DOLocalMoveX(-1000f, m_PodBurstDuration);
    }

    private void IntroComplete()
    {
        SpeedController.Instance.SetSpeedMultiplier(GameConstants.BOT_SPEED, 10f, Ease.InOutQuad, false);
        // Calls the base implementation that the override skipped at the start, so the base intro
        // logic runs only after the pod burst.
        base.StartIntroSequence();
    }
}
