/*
 * Scales a particle system by one ratio: Initialize records the start size, lifetime, shape radius
 * and texture-sheet cycles, and UpdateSystem sets each to its recorded value times the ratio, so
 * repeated calls never compound. Initialize must run first.
 */
using UnityEngine;

public class ScalableParticleSystem : MonoBehaviour 
{
	#region Members

	[SerializeField]
	protected ParticleSystem m_ParticleSystem = null;

    private float m_InitialLifeTime = 0f;
    private float m_InitialSize = 0f;
    private float m_InitialRadius = 0f;
    private float m_InitialUVCycles = 0f;

    private ParticleSystem.ShapeModule m_ShapeModule;
    private ParticleSystem.TextureSheetAnimationModule m_TextureSheetModule;

	#endregion

	#region Methods

    public void Initialize()
    {
        m_InitialSize = m_ParticleSystem.startSize;
        m_InitialLifeTime = m_ParticleSystem.startLifetime;
        m_InitialRadius = m_ParticleSystem.shape.radius;
        m_InitialUVCycles = m_ParticleSystem.textureSheetAnimation.cycleCount;

        // The module structs write through to the particle system, so they are cached once for
        // UpdateSystem.
        m_ShapeModule = m_ParticleSystem.shape;
        m_TextureSheetModule = m_ParticleSystem.textureSheetAnimation;
    }   

    public void UpdateSystem(float ratio)
    {
        m_ParticleSystem.startSize = m_InitialSize * ratio;
        m_ParticleSystem.startLifetime = m_InitialLifeTime * ratio;
        m_ShapeModule.radius = m_InitialRadius * ratio;
        // The cycle count is truncated, e.g. 3 cycles at ratio 0.5 give 1.
        m_TextureSheetModule.cycleCount = (int)(m_InitialUVCycles * ratio);
    }

	#endregion
}
