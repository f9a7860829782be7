/*
 * Plays dust particles at the anchor when the special starts. While m_DustTimer runs, it moves the
 * dust anchor onto the moving anchor on each timer update. The dust stops when the timer ends or
 * when the special stops. The timer callbacks are wired on the first start, and Update has to tick
 * the timer for any of this to happen.
 */
using System.Collections.Generic;
using UnityEngine;

public class BladeHelicopterJumpSpecial : BaseSpecial
{
    [SerializeField]
    protected Transform                 m_DustAnchor;

    protected bool                      m_IsInit = false;
    [SerializeField]
    protected List<ParticleSystem>      m_DustParticles = new List<ParticleSystem>();
    protected Timer                     m_DustTimer = new Timer(0.7f);


    void Update()
    {
        m_DustTimer.Update();        
    }

    public override void StartSpecial(Transform anchor = null)
    {
        base.StartSpecial(anchor);        

        if (!m_IsInit)
        {
            Init();
        }

        for (int i = 0; i < m_DustParticles.Count; ++i)
        {
            m_DustParticles[i].Play();
        }

        // Snaps to the start position at once; after that, OnTimerUpdate keeps it on m_Anchor.
        m_DustAnchor.transform.position = anchor.transform.position;
        m_DustTimer.Start();        
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        for (int i = 0; i < m_DustParticles.Count; ++i)
        {
            m_DustParticles[i].Stop();
        }
    }

    protected void Init()
    {
        m_IsInit = true;

        m_DustTimer.m_OnDone = OnTimerEnded;
        m_DustTimer.m_OnUpdate = OnTimerUpdate;
    }

    protected void OnTimerUpdate()
    {
        m_DustAnchor.transform.position = m_Anchor.transform.position;
    }

    protected void OnTimerEnded()
    {
        for (int i = 0; i < m_DustParticles.Count; ++i)
        {
            m_DustParticles[i].Stop();
        }
    }
}
