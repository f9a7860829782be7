/*
 * Holds references to a top particle anchor and to foam and top particle systems, and its Awake
 * does nothing.
 */
using UnityEngine;

public class TidalWaveFX : MonoBehaviour
{
    [SerializeField]
    protected Transform m_TopParticleAnchor = null;

    [SerializeField]
    protected ParticleSystem m_FoamParticles = null;

    [SerializeField]
    protected ParticleSystem m_TopParticles = null;

    #region MonoBehaviour

    protected void Awake()
    {
    }
    #endregion
}
