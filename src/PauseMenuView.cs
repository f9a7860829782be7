/*
 * Runs a pause overlay that pauses all audio while it is open and offers resume, restart-level and
 * go-home choices. While open, the view observes its three buttons and routes the flow manager's
 * back-button event to the resume handler; closing the view undoes both and resumes audio. Each
 * tap handler clears the back-button handlers, disables the buttons, logs telemetry and triggers
 * the flow's CLOSE action, then resumes the PauseManager. Restart and home also pass a parameter
 * dictionary with the player's choice stored under PARAMETER_KEY.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Voiceovers;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class PauseMenuView : View
{
    /// <summary>
    /// Key under which the restart and home handlers store the player's choice in the CLOSE
    /// parameters; RESET_LEVEL_KEY or GOTO_MAIN_MENU_KEY is the stored value.
    /// </summary>
    public const string PARAMETER_KEY = "PauseMenuParameter";
    public const string RESET_LEVEL_KEY = "ResetLevel";
    public const string GOTO_MAIN_MENU_KEY = "GoToMainMenu";

    private const string CLOSE_ACTION = "CLOSE";
    private const string HOME_ACTION = "HOME";

    [SerializeField] private UIButton m_ResetLevelButton;
    [SerializeField] private UIButton m_ResumeButton;
    [SerializeField] private UIButton m_HomeButton;

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Only the ButtonFire state counts as a tap, so other state notifications from the same
        // buttons are ignored.
        if (subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire)
        {
            // Buttons are matched by reference against the serialized fields, so a notifying
            // button that is not one of the three does nothing.
            if ((UIButton)subject == m_ResumeButton)
            {
                ResumeButtonTapped();
            }
            else if ((UIButton)subject == m_ResetLevelButton)
            {
                ResetLevelTapped();
            }
            else if ((UIButton)subject == m_HomeButton)
            {
                HomeButtonTapped();
            }
        }
    }

    protected override void OnViewOpened()
    {
        // The back button acts the same as tapping Resume for as long as the view is open;
        // OnViewClosed removes this subscription.
        FlowManager.Instance.OnBackButtonPressed += ResumeButtonTapped;

        base.OnViewOpened();
        // Registers this view as observer and enables the buttons; DisableButtons in OnViewClosed
        // and in each tap handler reverses both.
        EnableButtons();

        AudioManager.Instance.PauseAll();
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        // Only this view's handler is removed here, so other subscribers stay attached.
        FlowManager.Instance.OnBackButtonPressed -= ResumeButtonTapped;
        AudioManager.Instance.ResumeAll();
        DisableButtons();
    }

    #region Observer management

    protected void RegisterButtons()
    {
        // The null checks let the prefab leave any of the three buttons unassigned.
        if (m_ResumeButton != null)
        {
            m_ResumeButton.RegisterObserver(this);
        }

        if (m_ResetLevelButton != null)
        {
            m_ResetLevelButton.RegisterObserver(this);
        }

        if (m_HomeButton != null)
        {
            m_HomeButton.RegisterObserver(this);
        }
    }

    protected void UnregisterButtons()
    {
        if (m_ResumeButton != null)
        {
            m_ResumeButton.UnregisterObserver(this);
        }

        if (m_ResetLevelButton != null)
        {
            m_ResetLevelButton.UnregisterObserver(this);
        }

        if (m_HomeButton != null)
        {
            m_HomeButton.UnregisterObserver(this);
        }
    }

    protected void EnableButtons()
    {
        // Observer registration comes before enabling, so a button that fires as soon as it is
        // enabled already reaches OnNotify.
        RegisterButtons();

        if (m_ResumeButton != null)
        {
            m_ResumeButton.SetEnabled(true);
        }

        if (m_ResetLevelButton != null)
        {
            m_ResetLevelButton.SetEnabled(true);
        }

        if (m_HomeButton != null)
        {
            m_HomeButton.SetEnabled(true);
        }
    }

    protected void DisableButtons()
    {
        // Unregistering first means a disabled button can no longer reach OnNotify.
        UnregisterButtons();

        if (m_ResumeButton != null)
        {
            m_ResumeButton.SetEnabled(false);
        }

        if (m_ResetLevelButton != null)
        {
            m_ResetLevelButton.SetEnabled(false);
        }

        if (m_HomeButton != null)
        {
            m_HomeButton.SetEnabled(false);
        }
    }

    #endregion

    #region UI Callbacks

    protected virtual void ResumeButtonTapped()
    {
        // Assigning null drops every subscriber of the event, not only this view's, so a back
        // press during the close transition cannot run this handler again.
        FlowManager.Instance.OnBackButtonPressed = null;

        // Disabling the buttons before the close action stops a second tap from starting another
        // handler while the view closes.
        DisableButtons();

        Telemetry.PauseButton_Tapped("Resume");
        FlowManager.Instance.TriggerAction(CLOSE_ACTION, null, null, LoadSceneMode.Additive);

        PauseManager.Instance.Resume();
    }

    protected virtual void ResetLevelTapped()
    {
        // This view is closing: its back handlers must not outlive it.
        FlowManager.Instance.OnBackButtonPressed = null;

        DisableButtons();

        Telemetry.PauseButton_Tapped("Start Over");

        // Voiceovers are unloaded here because the game scene is left; the resume path keeps them.
        SingletonComponent<VoiceoverManager>.Instance.UnloadAllVoiceovers(false);

        var parameters = new Dictionary<string, object>
        {
            {PARAMETER_KEY, RESET_LEVEL_KEY},
            {"PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE}
        };

        FlowManager.Instance.TriggerAction(CLOSE_ACTION, parameters, null, LoadSceneMode.Additive);
        // Audio is stopped after the close is requested and before the game is unpaused.
        AudioManager.Instance.StopAllAudio();
        PauseManager.Instance.Resume();
    }

    protected virtual void HomeButtonTapped()
    {
        FlowManager.Instance.OnBackButtonPressed = null;
        DisableButtons();

        Telemetry.PauseButton_Tapped("Home");

        SingletonComponent<VoiceoverManager>.Instance.UnloadAllVoiceovers(false);

        var parameters = new Dictionary<string, object>
        {
            {PARAMETER_KEY, GOTO_MAIN_MENU_KEY},
            {"PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU}
        };

        FlowManager.Instance.TriggerAction(CLOSE_ACTION, parameters, null, LoadSceneMode.Additive);
        AudioManager.Instance.StopAllAudio();

        PauseManager.Instance.Resume();
    }

    #endregion
}
