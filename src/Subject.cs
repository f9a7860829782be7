using UnityEngine;

/// <summary>
/// A component that observers register to; it tells them of its events by notifications.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
    #region Members

    private readonly ObserverList m_Observers = new ObserverList();

    #endregion

    #region Unity Life Cycle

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

    #endregion
}
