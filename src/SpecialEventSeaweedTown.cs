/*
 * A Seaweed Town special event that brings in heavy rain and darkness on Begin and removes them
 * when it ends.
 */
using UnityEngine;

public class SpecialEventSeaweedTown : SpecialEventMultipleIncidents
{
    protected const float HideX = 3250;

    [SerializeField]
    protected ParticleSystem m_CloudParticles = null;

    #region Public Methods

    public override void Begin()
    {
        // Heavy rain starts at x 3250 and slides to x 0 over 4 s, after which light rain stops.
        // The darken overlay reaches alpha 1 over 1 s.
        WeaterController.Instance.InitHeavyRainPosition(HideX);
        WeaterController.Instance.StartHeavyRain();

        base.Begin();

        WeaterController.Instance.UpdateDarken(1, 1);
        WeaterController.Instance.MoveHeavyRain(0, 4, IntroEventDone);
        m_CloudParticles.Play();
    }
    #endregion

    #region Protected Methods

    protected override void OnEnd()
    {
        base.OnEnd();

        // Heavy rain slides to x -3250 over 2 s and then stops, while the darken overlay fades to
        // 0 over 4 s.
        WeaterController.Instance.MoveHeavyRain(-HideX, 2, OnHeavyRainHidden);
        WeaterController.Instance.UpdateDarken(0, 4, null);
        WeaterController.Instance.StartLightRain();
        m_CloudParticles.Stop();
    }

    protected virtual void IntroEventDone()
    {
        WeaterController.Instance.StopLightRain();
    }

    protected virtual void OnHeavyRainHidden()
    {
        WeaterController.Instance.StopHeavyRain();
    }
    #endregion
}
