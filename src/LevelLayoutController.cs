/*
 * Sets up a level's moving objects and ambient particles and keeps them in step with game speed.
 * Init subscribes to SpeedController and hands each moving object the camera's left and right
 * edges at full zoom-out, plus the current speed multiplier. After that, every speed change is
 * forwarded to the moving objects and switches the ambient particles' velocity modules on or off.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelLayoutController : MonoBehaviour
{
    [SerializeField] protected GameObject m_UpperLane;
    [SerializeField] protected GameObject m_LowerLane;
    [SerializeField] protected List<MovingObjectController> m_MovingObjectControllers = new List<MovingObjectController>();
    [SerializeField] protected List<ToggableParticles> m_LevelAmbianceParticles = new List<ToggableParticles>();

    #region Accessors

    public GameObject UpperLane
    {
        get { return m_UpperLane; }
    }

    public GameObject LowerLane
    {
        get { return m_LowerLane; }
    }
    #endregion

    public virtual void Init()
    {
        // Each call adds another subscription, so calling Init twice makes every speed change
        // reach the handler twice.
        SpeedController.Instance.m_OnSpeedChange += OnSpeedControllerChange;

        float rightBounds = MiniGameCameraHandler.Instance.GetCameraEdgeOnMaxZoomOut(MiniGameCameraHandler.eCameraLimit.RIGHT, true);
        float leftBounds = MiniGameCameraHandler.Instance.GetCameraEdgeOnMaxZoomOut(MiniGameCameraHandler.eCameraLimit.LEFT, true);

        for (int i = 0; i < m_MovingObjectControllers.Count; ++i)
        {
            m_MovingObjectControllers[i].Init(rightBounds, leftBounds, SpeedController.Instance.GetSpeedMultiplier());
        }
    }

    protected virtual void OnSpeedControllerChange(float speed)
    {
        for (int i = 0; i < m_MovingObjectControllers.Count; ++i)
        {
            m_MovingObjectControllers[i].OnSpeedChange(speed);
        }

        // Only a speed of exactly zero disables the velocity modules. Any other value, negative
        // included, enables them.
        if (speed == 0)
        {
            ActivateAmbiantParticlesVelocityModule(false);
        }
        else
        {
            ActivateAmbiantParticlesVelocityModule(true);
        }
    }

    protected void ActivateAmbiantParticlesVelocityModule(bool isEnabled)
    {
        for (int i=0;i<  m_LevelAmbianceParticles.Count; i++)
        {
            var ambianceParticles = m_LevelAmbianceParticles[i].Particles;
            for (int j = 0; j < ambianceParticles.Count; ++j)
            {
                // The module is a struct copy, but setting enabled on it still changes the
                // particle system, as with Unity's particle modules in general.
                var velModule = ambianceParticles[j].velocityOverLifetime;
                velModule.enabled = isEnabled;
            }
        }
    }
}
