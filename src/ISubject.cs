/// <summary>
/// Sends notifications to its registered observers.
/// </summary>
public interface ISubject
{
}
