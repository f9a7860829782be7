/*
 * Shows a strike effect: Init stops every listed particle system with its children and hides the
 * object, and Play shows it again, restarts the particles and plays the optional sound through
 * AudioManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effect where an incident strikes: hidden by Init, shown by Play.
/// </summary>
public class Impact : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<ParticleSystem> m_Particles = new List<ParticleSystem>();
    [SerializeField]
    protected AudioClip m_ImpactSFX = null;
    #endregion

    #region Public Methods
    public void Init()
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Stop(true);
        }
        gameObject.SetActive(false);
    }

    public void Play()
    {
        // Activated first, because particles on an inactive object would not play.
        gameObject.SetActive(true);
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Play(true);
        }
        if (m_ImpactSFX != null)
        {
            AudioManager.Instance.PlaySFX(m_ImpactSFX);
        }
    }
    #endregion
}
