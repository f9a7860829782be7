using System.Collections.Generic;

/// <summary>
/// The observer list shared by Subject, SubjectObserver, State and Context. Notifying walks a copy,
/// so an observer may unregister itself while it is notified.
/// </summary>
internal class ObserverList
{
    #region Members

    private readonly List<IObserver> m_Observers = new List<IObserver>();

    #endregion

    #region Public Methods

    public void Register(IObserver observer)
    {
        if (observer != null && !m_Observers.Contains(observer))
        {
            m_Observers.Add(observer);
        }
    }

    public void Unregister(IObserver observer)
    {
        m_Observers.Remove(observer);
    }

    public void Notify(ISubject subject, sNotification notification)
    {
        IObserver[] observers = m_Observers.ToArray();
        for (int i = 0; i < observers.Length; i++)
        {
            observers[i].OnNotify(subject, notification);
        }
    }

    public void Clear()
    {
        m_Observers.Clear();
    }

    #endregion
}
