/*
 * Switches groups of particle systems on and off by the current quality level, extending the GFX
 * toggle with three tier lists set in the inspector. On Awake, tiers the level won't use are
 * stopped, cleared and capped at zero particles. After that, ActivateGFX plays or stops the active
 * tier, plus the lower tiers outside the GAME_SCENE view. Both paths read m_CurrentLevel and the
 * current view key.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggableParticles : ToggableGFX
{
    /// <summary>
    /// Union of the three tier lists, built on the first read of Particles and never rebuilt, so
    /// later edits to the tier lists don't show in it.
    /// </summary>
    protected List<ParticleSystem> m_AllParticles;

    [SerializeField]
    protected List<ParticleSystem> m_ParticlesHighEnd = new List<ParticleSystem>();

    [SerializeField]
    protected List<ParticleSystem> m_ParticlesMidEnd = new List<ParticleSystem>();
    
    [SerializeField]
    protected List<ParticleSystem> m_ParticlesLowEnd = new List<ParticleSystem>();

    /// <summary>
    /// Order is high, then mid, then low; a system assigned to two tiers appears twice.
    /// </summary>
    public List<ParticleSystem> Particles
    {
        get
        {
            if (m_AllParticles == null)
            {
                m_AllParticles = new List<ParticleSystem>();
                m_AllParticles.AddRange(m_ParticlesHighEnd);
                m_AllParticles.AddRange(m_ParticlesMidEnd);
                m_AllParticles.AddRange(m_ParticlesLowEnd);
            }

            return m_AllParticles;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Runs after base.Awake so the inherited setup happens first, then silences tiers the
        // current level won't drive.
        DeactivateOnAwakeParticleSystemsIfRequired();
    }

    private void OnDestroy()
    {
        // The cached m_AllParticles keeps its own references, so it still holds the systems after
        // these lists are dropped.
        m_ParticlesHighEnd.Clear();
        m_ParticlesHighEnd = null;
        m_ParticlesMidEnd.Clear();
        m_ParticlesMidEnd = null;
        m_ParticlesLowEnd.Clear();
        m_ParticlesLowEnd = null;
    }

    protected override void ActivateGFX(bool isActive, bool immediate = false)
    {
        base.ActivateGFX (isActive);

        // Each level drives its own tier, and mid and high also drive every lower tier except in
        // the GAME_SCENE view; for example, HIGH_END in a menu plays all three lists, but in
        // GAME_SCENE only the high list.
        switch (m_CurrentLevel)
        {
            case eLevel.LOW_END:
            ProcessParticleList(m_ParticlesLowEnd, isActive, immediate);
            break;

            case eLevel.MID_END:
            ProcessParticleList(m_ParticlesMidEnd, isActive, immediate);
            if (FlowManager.Instance.CurrentView.Key != "GAME_SCENE")
            {
                ProcessParticleList(m_ParticlesLowEnd, isActive, immediate);
            }
            break;

            case eLevel.HIGH_END:
            ProcessParticleList(m_ParticlesHighEnd, isActive, immediate);
            if (FlowManager.Instance.CurrentView.Key != "GAME_SCENE")
            {
                ProcessParticleList(m_ParticlesMidEnd, isActive, immediate);
                ProcessParticleList(m_ParticlesLowEnd, isActive, immediate);
            }
            break;

        }
    }

    protected void ProcessParticleList(List<ParticleSystem> particleList, bool isActive, bool immeditate = false)
    {
        for(int i = 0; i < particleList.Count; i++)
        {
            ActivateParticleGFX(particleList[i], isActive, immeditate);
        }
    }

    protected void ActivateParticleGFX(ParticleSystem particles, bool isActive, bool immediate = false)
    {
        if(isActive)
        {
            // Passing true makes child systems follow the parent.
            particles.Play(true);
        }
        else
        {
            particles.Stop(true);
            // Stop lets live particles fade out; immediate also clears the ones already on screen.
            if (immediate)
            {
                particles.Clear(true);
            }
        }
    }

    protected void DeactivateOnAwakeParticleSystemsIfRequired()
    {
        // Mirrors ActivateGFX: lower levels shut every higher tier, and HIGH_END shuts mid and low
        // only in GAME_SCENE, the one case where ActivateGFX leaves them alone.
        switch (m_CurrentLevel)
        {
            case eLevel.LOW_END:
            DeactivateOnAwakeParticleSystemsIfRequired(m_ParticlesHighEnd);
            DeactivateOnAwakeParticleSystemsIfRequired(m_ParticlesMidEnd);
            break;

            case eLevel.MID_END:
            DeactivateOnAwakeParticleSystemsIfRequired(m_ParticlesHighEnd);
            break;

            case eLevel.HIGH_END:
                if(FlowManager.Instance.CurrentView.Key == "GAME_SCENE")
                {
                    DeactivateOnAwakeParticleSystemsIfRequired(m_ParticlesMidEnd);
                    DeactivateOnAwakeParticleSystemsIfRequired(m_ParticlesLowEnd);
                }
            break;
        }
    }

    protected void DeactivateOnAwakeParticleSystemsIfRequired(List<ParticleSystem> particleList)
    {
        for (int i = 0; i < particleList.Count; i++)
        {
            // Only systems that start by themselves need an explicit stop and clear; null
            // inspector slots are skipped.
            if (particleList[i] != null && particleList[i].playOnAwake)
            {
                ActivateParticleGFX(particleList[i], false, true);
            }

            if (particleList[i] != null)
            {
                // The cap applies to every non-null entry, so even a later Play on an unused tier
                // emits nothing.
                particleList[i].maxParticles = 0;
            }
        }
    }
}
