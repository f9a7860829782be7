/*
 * Starts and stops particle systems together with the base show and hide, plus an optional
 * ToggableParticles effect. An immediate hide clears particles at once. A timed hide clears only
 * systems whose particles could outlive the fade. A timed hide also schedules OnHidden at 1.1
 * times the duration.
 */
using CoroutineUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleVisualElement : BaseDisasterVisualElement
{
    #region Data Members

    [SerializeField] protected List<ParticleSystem> m_Particles;
	[SerializeField] protected ToggableParticles m_ToggableParticles = null;

    #endregion

    public override void Show(bool showImmediate = false, float duration = 1.0f, Action OnShown = null)
	{
        base.Show(showImmediate, duration, OnShown);
		if(m_ToggableParticles != null)
		{
			m_ToggableParticles.PlayGFX(true, showImmediate);
		}
		for(int i = 0; i < m_Particles.Count; ++i)
		{
			m_Particles[i].Play(true);
		}
	}

	public override void Hide(bool hideImmediate = false, float duration = 1.0f, Action OnHidden = null)
	{
        base.Hide(hideImmediate, duration, OnHidden);
		if(m_ToggableParticles != null)
		{
			m_ToggableParticles.PlayGFX(false, hideImmediate);
		}
		for(int i = 0; i < m_Particles.Count; ++i)
		{
			m_Particles[i].Stop(true);
			if(hideImmediate)
			{
				m_Particles[i].Clear(true);
			}
            else
            {
                // Particles whose maximum lifetime is at least the fade duration are cleared. With
                // a 1 s fade, a lifetime of 2 s is cleared and one of 0.5 s is left to expire.
                if(m_Particles[i].main.startLifetime.constantMax >= duration)
                {
                    m_Particles[i].Clear(true);
                }
            }
		}
		// OnHidden is also passed to base.Hide, and here it is scheduled again after duration ×
		// 1.1, for example at 1.1 s for a 1 s fade.
		if(!hideImmediate && OnHidden != null)
		{
			CoroutineRunner.DelayedInvokation(() => 
			{
				OnHidden();
			}, duration * 1.1f);
		}
	}
}
