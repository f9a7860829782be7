using UnityEngine;

/// <summary>
/// The current character has won its part against the boss (the Morbot King lost a part, or died):
/// the next character of the team takes over, or the outro starts after the last one.
/// </summary>
public class GamePlayWinningState : State
{
    #region Members
    [SerializeField]
    [TypeSafeEnum(typeof(eGamePlayStateID))]
    protected string m_GamePlayStateId = eGamePlayStateID.WINNING;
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
        GamePlayContext.OnCharacterObjectiveAccomplished();
    }
    #endregion
}
