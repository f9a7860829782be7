/// <summary>
/// End of the mission: the HUD closes, then the scene goes back to the menu where the payoff
/// plays. Leader fights and the king override the sequence.
/// </summary>
public class GamePlayOutroState : GamePlayBaseState
{
    #region Constructors

    public GamePlayOutroState() : base(eGamePlayStateID.OUTRO)
    {
    }

    #endregion

    #region Public Methods

    public override void OnBegin()
    {
        base.OnBegin();
        EmptyTrack();
        StartOutroSequence();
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
