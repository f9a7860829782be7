using UnityEngine;

/// <summary>
/// Intro of a character's part: a special event or leader fight plays its intro first, then the
/// character comes out of its portal and the play state begins.
/// </summary>
public class GamePlayIntroState : GamePlayBaseState
{
    #region Members

    [SerializeField]
    [TypeSafeEnum(typeof(eGamePlayStateID))]
    protected string m_OnIntroDoneStateId = eGamePlayStateID.PLAY;

    protected Character m_IntroCharacter;

    #endregion

    #region Constructors

    public GamePlayIntroState() : base(eGamePlayStateID.INTRO)
    {
    }

    #endregion

    #region Public Methods

    public override void OnBegin()
    {
        base.OnBegin();
        NextStateID = m_OnIntroDoneStateId;
        EmptyTrack();
        StartIntroSequence();
    }

    public override void OnEnd()
    {
        if (m_IntroCharacter != null)
        {
            m_IntroCharacter.OnJumpOutBridgeCompleteDelegate -= OnCharacterOutOfPortal;
            m_IntroCharacter = null;
        }

        base.OnEnd();
    }

    #endregion

    #region Protected Methods

    protected virtual void StartIntroSequence()
    {
        GameEnums.ePlayStateType playStateType = GamePlayContext.CurrentPlayStateType;

        if (playStateType == GameEnums.ePlayStateType.SPECIAL_EVENT || playStateType == GameEnums.ePlayStateType.MORBOT_LEADER)
        {
            SpecialEventController.Instance.m_OnSpecialEventIntroEndDelegate += OnSpecialEventIntroEnded;
            SpecialEventController.Instance.PlayIntro(playStateType);
        }
        else
        {
            ReleaseCharacter();
        }
    }

    protected virtual void OnIntroSequenceDone()
    {
        m_IsDone = true;
    }

    /// <summary>
    /// The character waits at its portal until auto-jump is set; the intro ends once it is out.
    /// </summary>
    protected void ReleaseCharacter()
    {
        m_IntroCharacter = GamePlayContext.CurrentCharacter;
        m_IntroCharacter.OnJumpOutBridgeCompleteDelegate += OnCharacterOutOfPortal;
        m_IntroCharacter.IsAutoJumpOutOfPortal = true;
    }

    protected void OnCharacterOutOfPortal()
    {
        m_IntroCharacter.OnJumpOutBridgeCompleteDelegate -= OnCharacterOutOfPortal;
        m_IntroCharacter = null;
        OnIntroSequenceDone();
    }

    protected void OnSpecialEventIntroEnded(SpecialEvent specialEvent)
    {
        SpecialEventController.Instance.m_OnSpecialEventIntroEndDelegate -= OnSpecialEventIntroEnded;
        ReleaseCharacter();
    }

    #endregion
}
