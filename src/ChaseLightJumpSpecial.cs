/*
 * Keeps one particle system on the anchor while the special is active: start plays it, stop halts
 * it, and Update moves it each frame in between.
 */
using UnityEngine;

public class ChaseLightJumpSpecial : BaseSpecial
{
    [SerializeField]
    private ParticleSystem  m_ParticleSystem = null;

    private bool            m_IsActivated = false;

    [SerializeField]
    private float           m_Offset = -25f;

    void Awake()
    {
        m_ParticleSystem.Stop();
    }

    void Update()
    {
        if (!m_IsActivated)
            return;

        // Offset along x is m_Offset (by default 25 units to the left) plus a fixed 20 along z.
        m_ParticleSystem.transform.position = m_Anchor.position + new Vector3(m_Offset, 0f, 20f);
    }

    public override void StartSpecial(Transform anchor)
    {
        base.StartSpecial(anchor);

        m_IsActivated = true;
        m_ParticleSystem.Play();
    }

    public override void StopSpecial()
    {
        base.StopSpecial();

        m_IsActivated = false;
        m_ParticleSystem.Stop();
    }
}
