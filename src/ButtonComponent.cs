/// <summary>
/// Holds the states a button reports to its observers.
/// </summary>
public class ButtonComponent
{
    public enum ButtonState
    {
        ButtonUp,
        ButtonDown,
        ButtonFire,
        ButtonCancel
    }
}
