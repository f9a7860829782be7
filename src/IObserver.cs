/// <summary>
/// Receives notifications from the subjects it is registered to.
/// </summary>
public interface IObserver
{
    void OnNotify(ISubject subject, object args);
}
