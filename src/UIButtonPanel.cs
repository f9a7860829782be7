/*
 * Wraps a CustomGameButton in a panel and turns its raw events into three actions: down, fired and
 * released. m_IsDown records whether a press has started, so the fired and released actions run
 * only after a down, and the down action runs once per press. Button events are subscribed in
 * Start and unsubscribed in OnDestroy, which also clears the actions. Show and Hide enable or
 * disable the button alongside the panel.
 */
using System;
using UnityEngine;

public class UIButtonPanel : GameUIPanel
{
    [SerializeField]
    protected CustomGameButton  m_UIButton;                //  Button gameObject.

    public Action               m_OnButtonFired     = null; //  Action that will be played when button is fired.
    public Action               m_OnButtonDown      = null; //  Action that will be played when button is pressed.
    public Action               m_OnButtonReleased  = null; //  Action that will be played when button is released.

    protected bool              m_IsDown            = false;//  True if button is currently being held.

    public UIButton UIButton
    {
        get
        {
            return m_UIButton;
        }
    }

    public bool IsButtonHeld
    {
        get
        {
            return m_IsDown;
        }
    }
#region MonoBehavior Virtual Methods
    protected override void Start()
    {
        base.Start();
        if(m_UIButton != null)
        {
            m_UIButton.ButtonFiredResponse += OnButtonFire;
            // Both a cancel and a button-up count as a release.
            m_UIButton.ButtonCancelResponse += OnButtonRelease;
            m_UIButton.ButtonUpResponse += OnButtonRelease;
            m_UIButton.ButtonDownResponse += OnButtonPressedDown;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(m_UIButton != null)
        {
            m_UIButton.ButtonFiredResponse -= OnButtonFire;
            m_UIButton.ButtonCancelResponse -= OnButtonRelease;
            m_UIButton.ButtonUpResponse -= OnButtonRelease;
            m_UIButton.ButtonDownResponse -= OnButtonPressedDown;
        }

        m_OnButtonFired = null;
        m_OnButtonDown = null;
        m_OnButtonReleased = null;
    }

#endregion

#region Virtual Methods
    /// <summary>
    /// Does nothing when there is no button or no top icon.
    /// </summary>
    public void SetButtonIcon (string buttonIcon)
    {
        if (m_UIButton != null && m_UIButton.TopIcon != null)
        {
            m_UIButton.TopIcon.SwitchSprite(buttonIcon);
        }
    }
    
    public override void Show(bool playSFX = true, bool canPause = true)
    {    
        base.Show(playSFX, canPause);
        if(m_UIButton != null) 
        {
            m_UIButton.SetEnabled(true);
        }
    }

    public override void Hide(float duration, bool playSFX = true, bool canPause = true)
    {
        base.Hide(duration, playSFX, canPause);
        if(m_UIButton != null)
        {        
            m_UIButton.SetEnabled(false);
        }
    }
#endregion

#region Interface Methods
    /// <summary>
    /// Empty hooks for subclasses to override.
    /// </summary>
    public virtual void OnFocusGain()
    {
    }

    public virtual void OnFocusLost()
    {
    }
#endregion

#region Callbacks
    /// <summary>
    /// After a fire, m_IsDown is false, so a following up event runs no release action; down, fire,
    /// up therefore runs the down action, then the fired action, and nothing else.
    /// </summary>
    protected virtual void OnButtonFire ()
    {
        //  Action that the button is supported to do will be called here
        if(m_OnButtonFired != null && m_IsDown)
        {
            m_OnButtonFired();
        }

        m_IsDown = false;
    }

    protected virtual void OnButtonPressedDown()
    {
        // Repeated down events while the button is held do not run the down action again.
        if(m_OnButtonDown != null && !m_IsDown)
        {
            m_OnButtonDown();
        }

        m_IsDown = true;
    }

    protected virtual void OnButtonRelease()
    {
        if (m_OnButtonReleased != null && m_IsDown) 
        {
            m_OnButtonReleased();
        }

        m_IsDown = false;
    }
#endregion
}
