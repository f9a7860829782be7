/*
 * Popup built on PauseMenuView that, on opening, routes the back button to the home action,
 * enables its buttons and pauses all audio.
 */
using UnityEngine;

public class FailPopupView : PauseMenuView 
{
    #region Methods

    protected override void OnViewOpened()
    {
        FlowManager.Instance.OnBackButtonPressed += HomeButtonTapped;
        base.OnViewOpened();
        EnableButtons();

        AudioManager.Instance.PauseAll();
    }

    protected override void HomeButtonTapped()
    {
        // Assigning null drops every back-button handler, not just this one.
        FlowManager.Instance.OnBackButtonPressed = null;
        base.HomeButtonTapped();
    }

    #endregion    
}
