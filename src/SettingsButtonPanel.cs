/*
 * When the panel's button fires, the panel hides itself, and once the hide completes it opens
 * settings. If the current view is the FTUX game scene, it first zeroes the time scale and pauses
 * voice-overs. Settings are opened additively unless the button has an age-gate effect, and the
 * more-apps button is then hidden. ReverseScreenSide mirrors the panel to the other side
 * horizontally.
 */
using UnityEngine;

public class SettingsButtonPanel : UIButtonPanel
{      
    protected bool m_IsButtonFired;
    private const string GO_TO_SETTINGS_ACTION = "GO_TO_SETTINGS";
    
    // OnButtonFire
    protected override void OnButtonFire()
    {
        base.OnButtonFire();
        
        // The flag limits the completion handler to hides that a button fire caused.
        m_IsButtonFired = true;
        m_PanelAnimationCompleteDelegate += OnPanelHiddenAfterButtonFired;
        Hide(true,true);
    }

    // OnPanelHiddenAfterButtonFired
    protected virtual void OnPanelHiddenAfterButtonFired(bool isHidden)
    {
        if (isHidden && m_IsButtonFired)
        {
            // The flag is reset first, so a later, unrelated hide does not open settings again.
            m_IsButtonFired = false;

            if (FlowManager.Instance.CurrentView.Key == "FTUX_GAME_SCENE")
            {
                SingletonComponent<TimeScaleController>.Instance.SetTimeScale(0f,0f);
                VOController.PauseVOs();
            }
            // A button with an age gate in front of the settings opens them once the gate is passed.
            if (m_UIButton.GetComponent<TelraTia.Settings.ButtonEffects.AgeGateButtonEffect>() == null)
            {
                FlowManager.Instance.TriggerAction(GO_TO_SETTINGS_ACTION, null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            MoreAppsManager.Instance.HideMoreAppsButtonImmediately();
        }
    }

    //Flip it horizontally
    public void ReverseScreenSide()
    {
        Vector3 panelScale = transform.localScale;
        // Mirroring negates the x of the scale, of the local position and of the hidden offset.
        transform.localScale = new Vector3( panelScale.x * -1, panelScale.y, panelScale.z );

        Vector3 panelPos = transform.localPosition;
        transform.localPosition = new Vector3( panelPos.x * -1, panelPos.y, panelPos.z );

        Vector3 diff = m_HiddenPositionDiff;
        m_HiddenPositionDiff = new Vector3( diff.x * -1, diff.y, diff.z );

        // m_DisplayedPosition is rebuilt from the mirrored position, in local or world space as
        // m_IsLocal selects; a hidden panel adds diff, the offset as it was before this call.
        if( m_IsLocal )
        {
            if( m_IsHidden )
            {
                m_DisplayedPosition = transform.localPosition + diff;
            }
            else
            {
                m_DisplayedPosition = transform.localPosition;
            }
        }
        else
        {
            if( m_IsHidden )
            {
                m_DisplayedPosition = transform.position + diff;
            }
            else
            {
                m_DisplayedPosition = transform.position;
            }
        }
    }
}
