/// <summary>
/// The current character has won its part against the boss (the Morbot King lost a part, or died):
/// the next character of the team takes over, or the outro starts after the last one.
/// </summary>
public class GamePlayWinningState : GamePlayBaseState
{
    #region Constructors
    public GamePlayWinningState() : base(eGamePlayStateID.WINNING)
    {
    }
    #endregion

    #region Public Methods
    public override void OnBegin()
    {
        base.OnBegin();
        GamePlayContext.OnCharacterObjectiveAccomplished();
    }
    #endregion
}
