/// <summary>
/// Base for main menu states: assigning `CurrentContext` also keeps a typed MainMenuContext
/// reference, and `Awake` copies the inspector state id into `StateId`. `UpdateState` runs
/// `UpdateStateLogic` only while the state is running and no intro or outro sequence is in
/// progress. Starting either sequence sets its flag and stops touch handling. Ending it clears the
/// flag and turns touches back on, and ending the outro also marks the state as done. Subclasses
/// override the sequence, focus and logic hooks, and they must call the End methods or touches stay
/// off.
/// </summary>
public class MainMenuState : State
{
    #region Members

    [TypeSafeEnumAttribute(typeof(eMainMenuStateId))]
    public string m_MainMenuStateId;
    protected MainMenuContext m_Context;
    protected bool m_IntroSequenceStarted;
    protected bool m_OutroSeuqenceStarted;

    #endregion

    #region Properties / Accessors

    public override Context CurrentContext
    {
        get { return m_CurrentContext; }
        set
        {
            m_CurrentContext = value;
            if (value is MainMenuContext)
            {
                m_Context = m_CurrentContext as MainMenuContext;
            }
        }
    }

    public MainMenuContext CurrentMainMenuContext
    {
       get { return CurrentContext as MainMenuContext; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        StateId = m_MainMenuStateId;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_IsRunning == false)
        {
            return;
        }

        if (m_IntroSequenceStarted ||
            m_OutroSeuqenceStarted)
        {
            return;
        }

        UpdateStateLogic();
    }

    #endregion

    #region Public Methods

    public virtual void OnFocusGain()
    { }

    public virtual void OnFocusLost()
    { }

    #endregion

    #region Virtual Methods

    protected virtual void StartIntroSequence()
    {
        m_IntroSequenceStarted = true;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
    }

    protected virtual void StartOutroSequence()
    {
        m_OutroSeuqenceStarted = true;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
    }

    protected virtual void EndIntroSequence()
    {
        m_IntroSequenceStarted = false;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
    }

    protected virtual void EndOutroSequence()
    {
        m_OutroSeuqenceStarted = false;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;

        m_IsDone = true;
    }

    protected virtual void UpdateStateLogic()
    { }

    

    #endregion
}
