/*
 * Pauses the game through PauseManager once the base age-gate view has loaded, and resumes it
 * after the base close handling has run.
 */
using TelraTia.AgeGates.Legacy.Views;
using System.Collections.Generic;

public class CustomSequenceAgeGatePopupView : SequenceAgeGateView
{
    public override void OnViewLoaded (Dictionary<string, object> parameters)
    {
        base.OnViewLoaded (parameters);
        PauseManager.Instance.Pause();
    }

    protected override void OnViewClosed ()
    {
        base.OnViewClosed ();
        PauseManager.Instance.Resume();
    }
}
