using UnityEngine;

/// <summary>
/// A component that is both a subject and an observer, relaying events between others.
/// </summary>
public class SubjectObserver : MonoBehaviour, ISubject, IObserver
{
    #region Members

    private readonly ObserverList m_Observers = new ObserverList();

    #endregion

    #region Unity Life Cycle

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
        m_Observers.Clear();
    }

    #endregion

    #region Public Methods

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

    public virtual void OnNotify(ISubject subject, object args)
    {
    }

    #endregion
}
