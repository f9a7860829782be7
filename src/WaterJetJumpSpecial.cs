/*
 * Plays jet particles at the anchor. While m_JetTimer runs, it keeps them on the moving anchor and
 * raises their start lifetime from 0.17 to 0.32 seconds. The particles stop when the timer ends or
 * when StopSpecial is called. The timer callbacks are wired on the first start, and Update ticks
 * the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterJetJumpSpecial : BaseSpecial
{
    protected const float   MIN_LIFE_TIME = 0.17f;
    protected const float   MAX_LIFE_TIME = 0.32f;

    [SerializeField]
    protected Transform                 m_JetAnchor;

    protected bool                      m_IsInit = false;
    [SerializeField]
    protected List<ParticleSystem>      m_JetParticles = new List<ParticleSystem>();
    protected Timer                     m_JetTimer = new Timer(0.8f);


    public override void StartSpecial(Transform anchor = null)
    {
        base.StartSpecial(anchor);

        if (!m_IsInit)
        {
            Init();
        }

        for (int i = 0; i < m_JetParticles.Count; ++i)
        {
            m_JetParticles[i].Play();
        }

        // Placed at once; after that, OnTimerUpdate keeps it on m_Anchor.
        m_JetAnchor.transform.position = anchor.transform.position;
        m_JetTimer.Start();
    }

    public override void StopSpecial()
    {
        for (int i = 0; i < m_JetParticles.Count; ++i)
        {
            m_JetParticles[i].Stop();
        }
    }

    protected void Init()
    {
        m_IsInit = true;

        m_JetTimer.m_OnDone = OnTimerEnded;
        m_JetTimer.m_OnUpdate = OnTimerUpdate;
    }

    protected void OnTimerUpdate()
    {
        m_JetAnchor.transform.position = m_Anchor.transform.position;

        for (int i = 0; i < m_JetParticles.Count; ++i)
        {
            // Lifetime follows timer progress: at Ratio 0.5 it is 0.17 + 0.5 × 0.15 = 0.245
            // seconds. Mathf.Lerp clamps the ratio to the range 0 to 1.
            m_JetParticles[i].startLifetime = Mathf.Lerp(MIN_LIFE_TIME, MAX_LIFE_TIME, m_JetTimer.Ratio);
        }
    }

    protected void OnTimerEnded()
    {
        for (int i = 0; i < m_JetParticles.Count; ++i)
        {
            m_JetParticles[i].Stop();   
        }
    }

    protected void Update()
    {
        m_JetTimer.Update();
    }
}
