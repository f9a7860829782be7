/*
 * Moves a particle system with the anchor plus m_PositionOffset while the special is active.
 * Playback is delayed: the particles start m_StartDelay seconds after StartSpecial, through
 * CoroutineRunner, and StopSpecial stops them.
 */
using UnityEngine;
using CoroutineUtils;

public class OptimusWingBladeJumpSpecial : BaseSpecial
{
    [SerializeField]
    private ParticleSystem  m_ParticleSystem = null;

    private bool            m_IsActivated = false;

    [SerializeField]
    private Vector3         m_PositionOffset = Vector3.zero;

    [SerializeField]
    private float           m_StartDelay = 0.5f;

    void Awake()
    {
        m_ParticleSystem.Stop();
    }

    void Update()
    {
        if (!m_IsActivated)
            return;

        m_ParticleSystem.transform.position = m_Anchor.position + m_PositionOffset;
    }

    public override void StartSpecial(Transform anchor)
    {
        base.StartSpecial(anchor);

        m_IsActivated = true;
        // Position tracking starts at once; only the Play call waits for the delay (0.5 seconds by
        // default).
        CoroutineRunner.DelayedInvokation(RunSpecialLogic, m_StartDelay);
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        m_IsActivated = false;
        m_ParticleSystem.Stop();
    }

    private void RunSpecialLogic()
    {
        m_ParticleSystem.Play();
    }
}
