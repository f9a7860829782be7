/// <summary>
/// Cockpit idle state that ends early: an obstacle collision leads to COCKPIT_COLLISION, and the
/// character's special mode leads to COCKPIT_CHEERING.
/// </summary>
public class CivilianCockpitIdleState : CivilianState
{
    public override void OnCollisionWithObstacle()
    {
        base.OnCollisionWithObstacle();

        m_NextStateID = eCivilianStateId.COCKPIT_COLLISION.ToString();
        m_IsDone = true;
    }

    public override void OnCharacterSpecialModeActivation()
    {
        base.OnCharacterSpecialModeActivation();

        m_NextStateID = eCivilianStateId.COCKPIT_CHEERING.ToString();
        m_IsDone = true;
    }
}
