/// <summary>
/// A component that is both a subject and an observer, relaying events between others.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
    #region Unity Life Cycle

    protected virtual void Start()
    {
    }

    #endregion

    #region Public Methods

    public virtual void OnNotify(ISubject subject, object args)
    {
    }

    #endregion
}
