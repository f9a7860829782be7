/*
 * Forwards parameterless public calls to the assigned CodyController. The StateChange methods
 * choose between bringing Cody in with a state and switching the state of a Cody who is already
 * in.
 */
using UnityEngine;

public class CodyTestController : MonoBehaviour 
{
	[SerializeField]
	private CodyController m_Cody;

	[SerializeField]
	private Transform m_PointTarget;

	public void PointAtRandom()
	{
		// Integer Random.Range excludes its max, so each local coordinate is a whole number from
		// -300 to 299. Cody is then given the moved target's world position.
		m_PointTarget.localPosition = new Vector3((float)Random.Range(-300, 300), (float)Random.Range(-300, 300), 0);
		m_Cody.PointAtTarget(m_PointTarget.position);
	}

	public void PlayIn()
	{
		m_Cody.PlayIn(CodyController.eCodyState.HAPPY);
	}

	public void PlayOut()
	{
		m_Cody.PlayOut();
	}

	public void PlayIdle()
	{
		m_Cody.PlayIdle();
	}

	public void PlayTalk()
	{
		m_Cody.PlayTalk();
	}

	public void PlayTalkFor2Seconds()
	{
		m_Cody.PlayTalkForDuration(2);
	}

	public void PlayVictoryPose()
	{
		m_Cody.PlayVictoryPose();
	}

	/// <summary>
	/// Calls PlayIn when Cody is not in and ChangeState otherwise; the three methods below repeat
	/// this with their own state.
	/// </summary>
	public void StateChange_Happy()
	{
		if(!m_Cody.IsCodyIn) {
			m_Cody.PlayIn(CodyController.eCodyState.HAPPY);
		} else {
			m_Cody.ChangeState(CodyController.eCodyState.HAPPY);
		}
	}

	public void StateChange_Stressed()
	{
		if(!m_Cody.IsCodyIn) {
			m_Cody.PlayIn(CodyController.eCodyState.STRESSED);
		} else {
			m_Cody.ChangeState(CodyController.eCodyState.STRESSED);
		}
	}

	public void StateChange_Point()
	{
		if(!m_Cody.IsCodyIn) {
			m_Cody.PlayIn(CodyController.eCodyState.POINT);
		} else {
			m_Cody.ChangeState(CodyController.eCodyState.POINT);
		}
	}

	public void StateChange_ComeOn()
	{
		if(!m_Cody.IsCodyIn) {
			m_Cody.PlayIn(CodyController.eCodyState.COME_ON);
		} else {
			m_Cody.ChangeState(CodyController.eCodyState.COME_ON);
		}
	}
}
