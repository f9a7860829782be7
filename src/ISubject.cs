/// <summary>
/// Sends notifications to its registered observers.
/// </summary>
public interface ISubject
{
    void RegisterObserver(IObserver observer);
    void UnregisterObserver(IObserver observer);
    void NotifyObservers(sNotification notification);
}
