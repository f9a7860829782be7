/// <summary>
/// Morbot state ids. Each static field is a separate instance, and strings convert to them through
/// ImplicitOperator.
/// </summary>
public class eMorebotStateId : TypeSafeEnum
{
    /// <summary>
    /// Lets a Morebot state id be given as a string, as in eMorebotStateId id = someString.
    /// TypeSafeEnum.ImplicitOperator does the lookup itself, and this wrapper only narrows its
    /// result to this type.
    /// </summary>
    public static implicit operator eMorebotStateId(string value)
    {
        // The as cast gives null instead of throwing when the looked-up value is null or belongs
        // to another TypeSafeEnum subclass. A caller comparing the result against NONE or any
        // other field must therefore handle null as well.
        return ImplicitOperator(value) as eMorebotStateId;
    }


    public static readonly eMorebotStateId NONE = new eMorebotStateId();
    public static readonly eMorebotStateId FLYING = new eMorebotStateId();
    public static readonly eMorebotStateId FLYING_MACHINE = new eMorebotStateId();
    public static readonly eMorebotStateId FLY_TO_SHOOT = new eMorebotStateId();
    public static readonly eMorebotStateId FLY_HIT = new eMorebotStateId();
    public static readonly eMorebotStateId FLY_KO = new eMorebotStateId();
    public static readonly eMorebotStateId CHARGE_SHOOT_BOT = new eMorebotStateId();
    public static readonly eMorebotStateId CHARGE_SHOOT_BOT_NO_RECOIL = new eMorebotStateId();
    public static readonly eMorebotStateId CHARGE_SHOOT_ROAD = new eMorebotStateId();
    public static readonly eMorebotStateId SHOOT_BOT_TO_SHOOT_ROAD = new eMorebotStateId();
    public static readonly eMorebotStateId SHOOT_ROAD_TO_SHOOT_BOT = new eMorebotStateId();
    public static readonly eMorebotStateId GUN_JAM = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_GROUND_IDLE_TO_SHOOT = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_GROUND_LOOK_BACK_AND_RUN = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_SHOOT_STATE_GROUND = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_SHOOT_STATE_LEFT = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_SHOOT_STATE_LEFT_TO_RIGHT = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_SHOOT_STATE_RIGHT = new eMorebotStateId();
    public static readonly eMorebotStateId INTRO_SHOOT_STATE_RIGHT_IDLE = new eMorebotStateId();
}
