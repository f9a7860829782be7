/// <summary>
/// Payoff landing state that uses CivilianState's animation sequence unchanged.
/// </summary>
public class CivilianPayoffLandingState : CivilianState
{
}
