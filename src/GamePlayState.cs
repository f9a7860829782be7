using UnityEngine;

/// <summary>
/// The play state of the gameplay context: the current character runs its part of the mission.
/// A mission part ends when its time line is full; a special event or leader fight ends when the
/// event does. Then the next character takes over, or the outro starts.
/// </summary>
public class GamePlayState : GamePlayBaseState
{
    #region Members

    [SerializeField]
    protected float m_MissionDuration = 60f;

    [SerializeField]
    protected int m_CiviliansToSave = 3;

    protected float m_ElapsedTime;
    protected int m_CiviliansSaved;
    protected bool m_ObjectiveAccomplished;
    protected GameEnums.ePlayStateType m_PlayStateType;

    #endregion

    #region Constructors

    public GamePlayState() : base(eGamePlayStateID.PLAY)
    {
    }

    #endregion

    #region Properties / Accessors

    public float ProgressionRatio
    {
        get { return m_MissionDuration > 0f ? Mathf.Clamp01(m_ElapsedTime / m_MissionDuration) : 1f; }
    }

    #endregion

    #region Public Methods

    public override void OnBegin()
    {
        base.OnBegin();

        m_ElapsedTime = 0f;
        m_CiviliansSaved = 0;
        m_ObjectiveAccomplished = false;
        m_PlayStateType = GamePlayContext.CurrentPlayStateType;

        // A mission part brings the mission's sequences back; special events and leader fights
        // throw their own hazards on the empty track the intro left.
        if (!IsSpecialEventPlayState)
        {
            SequenceController.Instance.PlayGamePlaySequences();
        }

        ActivateTouches();
        SpeedController.Instance.SetSpeedMultiplier(GamePlayContext.CurrentCharacter.GetSpeed(GamePlayContext.CurrentCharacter.CharacterState.StateId), 1f, DG.Tweening.Ease.InOutQuad, false);

        ShowMissionPanelOfPlayState();
        GameUI.Instance.ShowAllGameUI();
        GameUI.Instance.SwitchCharacter(GamePlayContext.CurrentCharacter);

        if (IsSpecialEventPlayState)
        {
            SpecialEventController.Instance.m_OnSpecialEventEndDelegate += OnSpecialEventEnded;
            SpecialEventController.Instance.StartSpecialEvent(m_PlayStateType);
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_ObjectiveAccomplished || PauseManager.Instance.IsPaused || IsSpecialEventPlayState || IsEvacuation)
        {
            return;
        }

        m_ElapsedTime += Time.deltaTime;
        GameUI.Instance.UpdateMission(ProgressionRatio, GamePlayContext.CurrentCharacter.LivesLeft);

        if (m_ElapsedTime >= m_MissionDuration)
        {
            OnObjectiveAccomplished();
        }
    }

    public override void OnEnd()
    {
        if (SpecialEventController.Instance != null)
        {
            SpecialEventController.Instance.m_OnSpecialEventEndDelegate -= OnSpecialEventEnded;
        }

        base.OnEnd();
    }

    public virtual void OnCivilianSaved(CivilianContext civilian)
    {
        m_CiviliansSaved++;
        GameUI.Instance.UpdateMission(ProgressionRatio, GamePlayContext.CurrentCharacter.LivesLeft, civilian);

        // Evacuations end with the last civilian of the part saved.
        if (IsEvacuation && !m_ObjectiveAccomplished && m_CiviliansSaved >= m_CiviliansToSave)
        {
            m_ObjectiveAccomplished = true;
            GamePlayContext.OnCharacterObjectiveAccomplished();
        }
    }

    #endregion

    #region Protected Methods

    protected bool IsEvacuation
    {
        get { return m_PlayStateType == GameEnums.ePlayStateType.MISSION && GamePlayContext.GameType == GameEnums.eGameType.EVACUATE_CITY; }
    }

    protected bool IsSpecialEventPlayState
    {
        get { return m_PlayStateType == GameEnums.ePlayStateType.SPECIAL_EVENT || m_PlayStateType == GameEnums.ePlayStateType.MORBOT_LEADER; }
    }

    /// <summary>
    /// Swipes reach the current character only while the touch controller is shown.
    /// </summary>
    protected void ActivateTouches()
    {
        GameUI.Instance.TouchController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Special events and leader fights have their own panel, which the game type preloads; a
    /// mission part after them gets the game type's panel back.
    /// </summary>
    protected void ShowMissionPanelOfPlayState()
    {
        GameEnums.eGameType current = GameUI.Instance.MissionUIPanel.GameType;
        if (m_PlayStateType == GameEnums.ePlayStateType.SPECIAL_EVENT && current != GameEnums.eGameType.SPECIAL_EVENT)
        {
            GameUI.Instance.SwitchMissionPanels(GameEnums.eGameType.SPECIAL_EVENT, true);
        }
        else if (m_PlayStateType == GameEnums.ePlayStateType.MORBOT_LEADER && current != GameEnums.eGameType.MORBOT_LEADER)
        {
            GameUI.Instance.SwitchMissionPanels(GameEnums.eGameType.MORBOT_LEADER, true);
        }
        else if (m_PlayStateType == GameEnums.ePlayStateType.MISSION &&
            (current == GameEnums.eGameType.SPECIAL_EVENT || current == GameEnums.eGameType.MORBOT_LEADER))
        {
            GameUI.Instance.SwitchMissionPanels(GamePlayContext.GameType, true);
        }
    }

    protected virtual void OnObjectiveAccomplished()
    {
        m_ObjectiveAccomplished = true;
        GameUI.Instance.UpdateMission(1f, GamePlayContext.CurrentCharacter.LivesLeft);
        GamePlayContext.OnCharacterObjectiveAccomplished();
    }

    protected virtual void OnSpecialEventEnded(SpecialEvent specialEvent)
    {
        SpecialEventController.Instance.m_OnSpecialEventEndDelegate -= OnSpecialEventEnded;
        OnObjectiveAccomplished();
    }

    #endregion
}
