using UnityEngine;

/// <summary>
/// End of the mission: the HUD closes, then the scene goes back to the menu where the payoff
/// plays. Leader fights and the king override the sequence.
/// </summary>
public class GamePlayOutroState : State
{
    #region Members

    [SerializeField]
    [TypeSafeEnum(typeof(eGamePlayStateID))]
    protected string m_GamePlayStateId = eGamePlayStateID.OUTRO;

    #endregion

    #region Properties / Accessors

    public GamePlayContext GamePlayContext
    {
        get { return m_CurrentContext as GamePlayContext; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        StateId = m_GamePlayStateId;
    }

    #endregion

    #region Public Methods

    public override void OnBegin()
    {
        base.OnBegin();
        StartOutroSequence();
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }

    #endregion

    #region Protected Methods

    protected virtual void StartOutroSequence()
    {
        GameUI.Instance.m_OnGameUIHidden += new GameUI.OnGameUIHidden(OnOutroSequenceDone);
        GameUI.Instance.OnCharacterObjectiveAccomplished();
        GameUI.Instance.HideMissionPanel();
    }

    protected virtual void OnOutroSequenceDone()
    {
        GameUI.Instance.m_OnGameUIHidden -= new GameUI.OnGameUIHidden(OnOutroSequenceDone);
        GamePlayContext.OnMissionCompleted();
    }

    #endregion
}
