/// <summary>
/// String-backed ids of the character's sub-states (running, jumping, lane change ...).
/// </summary>
public class eCharacterSubStateId : TypeSafeEnum
{
    #region Values
    /// <summary>
    /// Each value is a separate instance made by the parameterless constructor. Values are told
    /// apart by reference, and a string maps to one through the conversion below.
    /// </summary>
    public static readonly eCharacterSubStateId NONE = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId RUNNING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId JUMPING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId JUMP_LANDING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId DOUBLE_JUMPING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId DOUBLE_JUMP_LANDING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId CHANGING_LANE = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId TRANSFORMING = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId HITTING_OBSTACLE = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId HITTING_OBSTACLE_JUMP = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId JUMPING_OUT_BRIDGE = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId JUMPING_IN_BRIDGE = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId USING_SPECIAL_POWER = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId CATCH_MORBOT = new eCharacterSubStateId();
    // Ids the characters' inspector data gives the transformation into and out of special mode.
    public static readonly eCharacterSubStateId TRANSFORMING_SPECIAL = new eCharacterSubStateId();
    public static readonly eCharacterSubStateId SPECIAL_DONE = new eCharacterSubStateId();
    #endregion

    #region Operators
    /// <summary>
    /// This lets a string, such as a field marked with TypeSafeEnumAttribute for this type, be
    /// assigned straight to an eCharacterSubStateId.
    /// </summary>
    public static implicit operator eCharacterSubStateId(string value)
    {
        // The cast uses "as", so a result of another TypeSafeEnum type becomes null instead of
        // throwing.
        return TypeSafeEnum.ImplicitOperator(value) as eCharacterSubStateId;
    }
    #endregion
}
