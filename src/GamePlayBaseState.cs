using UnityEngine;

/// <summary>
/// Base of the gameplay context's states: each copies its inspector id into StateId so the context
/// can look it up, and reaches its context as a GamePlayContext.
/// </summary>
public abstract class GamePlayBaseState : State
{
    #region Members

    [SerializeField]
    [TypeSafeEnum(typeof(eGamePlayStateID))]
    protected string m_GamePlayStateId;

    #endregion

    #region Constructors

    /// <summary>
    /// The id each state has until the inspector gives another.
    /// </summary>
    protected GamePlayBaseState(string gamePlayStateId)
    {
        m_GamePlayStateId = gamePlayStateId;
    }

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

    #region Protected Methods

    /// <summary>
    /// Intros and outros play on an empty track: the units not seen yet are dropped, empty ones
    /// follow, and what is left on screen is cleared, so that nothing reaches the character.
    /// </summary>
    protected void EmptyTrack()
    {
        SequenceController.Instance.RemoveUnseenUnits();
        SequenceController.Instance.ForceEmptySequences();
        SequenceController.Instance.ClearStage();
    }

    #endregion
}
