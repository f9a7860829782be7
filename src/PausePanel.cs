/*
 * Pause button that also answers the back button outside FTUX levels. Show and focus gain add
 * OnButtonFire to the back-button event, and focus loss clears it. Firing pauses the game, sets
 * the time scale to zero and loads the pause flow additively.
 */
using UnityEngine.SceneManagement;
public class PausePanel : UIButtonPanel
{
    #region Class Variables
    private const string PAUSE_ACTION = "PAUSE";
    #endregion
    #region Class Methods

    public override void Show(bool playSFX = true, bool canPause = true)
    {
        if (DisasterManager.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            FlowManager.Instance.OnBackButtonPressed += OnButtonFire;
        }
        base.Show(playSFX, canPause);
    }
    public override void OnFocusGain()
    {
        base.OnFocusGain();
        if (DisasterManager.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            FlowManager.Instance.OnBackButtonPressed += OnButtonFire;
        }
    }
    public override void OnFocusLost()
    {
        base.OnFocusLost();
        if (DisasterManager.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            // Assigning null drops every handler on the event, not only this panel's.
            FlowManager.Instance.OnBackButtonPressed = null;
        }
    }
    protected override void OnButtonFire()
    {
        // Cleared before anything else, so back presses do nothing until Show or a focus gain adds
        // the handler again.
        FlowManager.Instance.OnBackButtonPressed = null;
        base.OnButtonFire();
        PauseManager.Instance.Pause();
        TimeScaleController.Instance.SetTimeScale(0f, 0f);
		FlowManager.Instance.TriggerAction( PAUSE_ACTION, null, null, LoadSceneMode.Additive );
    }
    #endregion
}
