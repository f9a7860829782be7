/*
 * Adds a cloud particle effect to the base intro, starting it after the base Play and stopping it
 * after the base Stop.
 */
using UnityEngine;

public class SpecialEventIntroControllerSeaweedTown : SpecialEventIntroController
{
    [SerializeField]
    protected ParticleSystem m_CloudParticles = null;

    #region PublicMethods

    public override void Play()
    {
        base.Play();

        m_CloudParticles.Play();
    }

    public override void Stop()
    {
        base.Stop();

        m_CloudParticles.Stop();
    }

    #endregion
}
