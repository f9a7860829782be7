/// <summary>
/// Help state that also finishes as soon as the civilian collides with the bot.
/// </summary>
public class CivilianHelpState : CivilianState
{
	public override void OnCollisionWithBot()
	{
		base.OnCollisionWithBot();

		m_IsDone = true;
	}
}
