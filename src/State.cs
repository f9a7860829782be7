using UnityEngine;

/// <summary>
/// One state of a Context. The context calls OnBegin when it enters the state, UpdateState and
/// LateUpdateState every frame while it is current, and OnEnd when it leaves. A state sets m_IsDone
/// (with m_NextStateID) to ask its context to move on. Subclasses give their id to StateId in Awake
/// from their own inspector field. Observers may register to a state.
/// </summary>
public class State : MonoBehaviour, IObserver, ISubject
{
    #region Members

    protected string m_StateId;
    protected bool m_IsDone;
    protected bool m_IsRunning;
    protected TypeSafeEnum m_NextStateID;
    protected Context m_CurrentContext;

    private readonly ObserverList m_Observers = new ObserverList();

    #endregion

    #region Properties

    public string StateId
    {
        get { return m_StateId; }
        set { m_StateId = value; }
    }

    public bool IsDone
    {
        get { return m_IsDone; }
    }

    /// <summary>
    /// Ids are inspector strings; an empty one means no next state.
    /// </summary>
    public string NextStateID
    {
        get { return GetNextStateId(); }
        set { m_NextStateID = string.IsNullOrEmpty(value) ? null : (TypeSafeEnum)value; }
    }

    public virtual Context CurrentContext
    {
        get { return m_CurrentContext; }
        set { m_CurrentContext = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void OnDestroy()
    {
        m_Observers.Clear();
    }

    #endregion

    #region Public Methods

    public virtual void AssignContext(Context context)
    {
        CurrentContext = context;
    }

    public string GetNextStateId()
    {
        return m_NextStateID != null ? m_NextStateID.Value : null;
    }

    public virtual void OnBegin()
    {
        m_IsDone = false;
        m_IsRunning = true;
    }

    public virtual void UpdateState()
    {
    }

    public virtual void LateUpdateState()
    {
    }

    public virtual void OnEnd()
    {
        m_IsRunning = false;
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }

    public void RegisterObserver(IObserver observer)
    {
        m_Observers.Register(observer);
    }

    public void UnregisterObserver(IObserver observer)
    {
        m_Observers.Unregister(observer);
    }

    public void NotifyObservers(sNotification notification)
    {
        m_Observers.Notify(this, notification);
    }

    #endregion
}
