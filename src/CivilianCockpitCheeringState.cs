/// <summary>
/// Cockpit cheering state that uses CivilianState's animation sequence unchanged.
/// </summary>
public class CivilianCockpitCheeringState : CivilianState
{
}
