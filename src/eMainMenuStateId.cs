/// <summary>
/// Type-safe enum of main menu state identifiers: each static readonly field is a distinct
/// instance, and the implicit conversion from string casts ImplicitOperator's result with as, so a
/// result of another type becomes null.
/// </summary>
public class eMainMenuStateId : TypeSafeEnum
{
    public static implicit operator eMainMenuStateId(string value)
    {
        return ImplicitOperator(value) as eMainMenuStateId;
    }

    public eMainMenuStateId() {}

    public static readonly eMainMenuStateId DISASTER_MENU_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId CHARACTER_SELECTION_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId CHARACTER_PAYOFF_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId DISASTER_PAYOFF_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId NEW_DISASTER_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId FTUX_DISASTER_MENU_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId POST_FTUX_DISASTER_MENU_STATE = new eMainMenuStateId();
    public static readonly eMainMenuStateId MARKETING_STATE = new eMainMenuStateId();
}
