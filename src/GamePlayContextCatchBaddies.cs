using UnityEngine;
using DG.Tweening;

/// <summary>
/// Catch-baddies game: a group of morbots flies ahead of the team; as each character's part goes
/// on, the trail-off morbot drops back, and at the end of the part the character jumps on it. Each
/// catch is counted and the caught morbot leaves its anchor.
/// </summary>
public class GamePlayContextCatchBaddies : GamePlayContext
{
    #region Members
    protected const float MORBOT_GET_IN_POSITION_TIME = 1f;

    [Header("Catch Baddies")]
    [SerializeField]
    protected CatchMorbotSetup m_CatchMorbotSetup = null;
    [SerializeField]
    protected MorbotGroupController m_MorbotGroupController = null;
    [SerializeField]
    protected int m_NumberOfMorbots = 4;

    protected int m_CaughtMorbots;
    #endregion

    #region Properties / Accessors
    public CatchMorbotSetup CatchMorbotSetup { get { return m_CatchMorbotSetup; } }
    public MorbotGroupController MorbotGroupController { get { return m_MorbotGroupController; } }
    public int CaughtMorbots { get { return m_CaughtMorbots; } }
    #endregion

    #region Unity Life Cycle
    /// <summary>
    /// The group follows the progression of the current part.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        GamePlayState playState = m_CurrentState as GamePlayState;
        if (playState != null && m_MorbotGroupController != null)
        {
            m_MorbotGroupController.UpdateMorbotAnchors(playState.ProgressionRatio);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// A part ends with the catch of the trail-off morbot; the next character (or the outro) comes
    /// once the character has landed on it.
    /// </summary>
    public override void OnCharacterObjectiveAccomplished()
    {
        // The leader fight ends with the leader's own outro, not with a catch of the group.
        MorbotContext trailOffBot = m_MorbotGroupController != null ? m_MorbotGroupController.TrailOffBot : null;
        if (trailOffBot == null || CurrentCharacter == null || CurrentPlayStateType == GameEnums.ePlayStateType.MORBOT_LEADER)
        {
            base.OnCharacterObjectiveAccomplished();
            return;
        }

        trailOffBot.transform.DOMove(m_CatchMorbotSetup.MorbotAnchor.position, MORBOT_GET_IN_POSITION_TIME).SetEase(Ease.Linear);
        CurrentCharacter.OnCharacterCaughtMorbot = OnCharacterCaughtMorbot;
        CurrentCharacter.CharacterState.SetCurrentSubState(eCharacterSubStateId.CATCH_MORBOT);
    }

    /// <summary>
    /// Counts the trail-off morbot as caught: it leaves its anchor and the group picks the next one.
    /// </summary>
    public virtual void OnMorbotCaught()
    {
        MorbotContext caught = m_MorbotGroupController.TrailOffBot;
        if (caught == null)
        {
            return;
        }

        m_CaughtMorbots++;
        m_MorbotGroupController.RemoveTrailOffBot();
        m_MorbotGroupController.FindNextTrailOffBot();

        // The caught morbot stays behind with the track.
        caught.transform.SetParent(SequenceController.Instance.transform, true);
        SequenceController.Instance.AddMovingObject(caught.gameObject);
        caught.StopFlyingSFX();
        caught.SetCurrentState(eMorebotStateId.FLY_KO);
        AudioManager.Instance.PlaySFX("TRR_MB_JumpOnMorebot");
    }
    #endregion

    #region Protected Methods
    protected override void DoCustomInit()
    {
        base.DoCustomInit();

        m_CaughtMorbots = 0;
        if (m_MorbotGroupController != null)
        {
            m_MorbotGroupController.Initialize(m_NumberOfMorbots);
        }
    }

    protected void OnCharacterCaughtMorbot()
    {
        CurrentCharacter.OnCharacterCaughtMorbot = null;
        OnMorbotCaught();
        CurrentCharacter.CharacterState.SetCurrentSubState(eCharacterSubStateId.RUNNING);
        base.OnCharacterObjectiveAccomplished();
    }
    #endregion
}
