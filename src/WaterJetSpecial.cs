/*
 * Drives a water jet whose particles play and stop with the special. Delayed coroutines switch the
 * hit collider: ActivateCollider enables it 0.1 seconds later, and StopSpecial disables it 0.6
 * seconds later. Only one such coroutine is kept at a time, so a newer request cancels a pending
 * one. Setters let callers tune particle lifetime, size and rotation, and the collider position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CoroutineUtils;

public class WaterJetSpecial : BaseSpecial
{
	[SerializeField]
	protected BoxCollider2D m_Collider = null;
	[SerializeField]
	protected List<ParticleSystem> m_JetParticles = null;

	private Coroutine m_SetColliderActiveAfterDelayCoroutine;

	public BoxCollider2D Collider { get { return m_Collider; } }

	protected virtual void Awake()
	{
		m_Collider.enabled = false;
	}

	public override void StartSpecial(Transform anchor = null)
	{
		base.StartSpecial(anchor);

		for (int i = 0; i < m_JetParticles.Count; ++i)
		{
			m_JetParticles[i].Play();
		}
	}

	public void ActivateCollider()
	{
		// Cancelling the pending switch first means that a stop followed quickly by an activate
		// ends with the collider enabled, rather than disabled by the older 0.6-second wait.
		if (m_SetColliderActiveAfterDelayCoroutine != null)
		{
			StopCoroutine(m_SetColliderActiveAfterDelayCoroutine);
			m_SetColliderActiveAfterDelayCoroutine = null;
		}

		m_SetColliderActiveAfterDelayCoroutine = StartCoroutine(SetColliderActiveAfterDelay(true));
	}

	public override void StopSpecial()
	{
		base.StopSpecial();

		for (int i = 0; i < m_JetParticles.Count; ++i)
		{
			m_JetParticles[i].Stop();
		}

		if (m_SetColliderActiveAfterDelayCoroutine != null)
		{
			StopCoroutine(m_SetColliderActiveAfterDelayCoroutine);
			m_SetColliderActiveAfterDelayCoroutine = null;
		}
		m_SetColliderActiveAfterDelayCoroutine = StartCoroutine(SetColliderActiveAfterDelay(false));
	}

	public void SetParticleLifeTime(float lifeTime)
	{
		for (int i = 0; i < m_JetParticles.Count; ++i)
		{
			m_JetParticles[i].startLifetime = lifeTime;
		}
	}

	public void SetParticleStartSize(float startSize)
	{
		for (int i = 0; i < m_JetParticles.Count; ++i)
			m_JetParticles[i].startSize = startSize;
	}

	public void SetParticleStartRotation(float rotation)
	{
		for (int i = 0; i < m_JetParticles.Count; ++i)
			m_JetParticles[i].startRotation = rotation;
	}

	public void SetColliderPosition(Vector3 position)
	{
		m_Collider.transform.position = position;
	}

	protected IEnumerator SetColliderActiveAfterDelay(bool activate)
	{
		yield return new WaitForSeconds(activate ? 0.1f : 0.6f);

		m_Collider.enabled = activate;
	}
}
