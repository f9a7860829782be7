/*
 * Plays the optional running particle system while the running sub-state is active and stops it
 * when the state ends; with no system assigned, only the base behaviour runs.
 */
using UnityEngine;

public class QuickShadowRunningSubState : RunningSubState
{
    [SerializeField]
    private ParticleSystem m_RunningParticleSystem;

    public override void OnBegin()
    {
        base.OnBegin();

        if (m_RunningParticleSystem != null)
        {
            m_RunningParticleSystem.Play();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        if (m_RunningParticleSystem != null)
        {
            m_RunningParticleSystem.Stop();
        }
    }
}
