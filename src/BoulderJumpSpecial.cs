/*
 * Plays every dust particle system at the given anchor's position when the special starts;
 * stopping goes only through the base sound logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoulderJumpSpecial : BaseSpecial
{
	[SerializeField]
	protected Transform m_FXAnchor = null;
	[SerializeField]
	protected List<ParticleSystem> m_DustParticles = null;

	public override void StartSpecial(Transform anchor = null)
	{
		base.StartSpecial(anchor);

		m_FXAnchor.transform.position = m_Anchor.transform.position;

		for (int i = 0; i < m_DustParticles.Count; ++i)
		{
			m_DustParticles[i].Play();
		}
	}
}
