using System;
using TelraTia.BelnoTra;
using UnityEngine;

/// <summary>
/// A button pressed by touch (or by a direct call): down, then fire and up when released on it,
/// or cancel when the touch leaves it. Each event sets State, switches the sprite, runs its
/// response and notifies the observers; fire also releases the button effects on its object. A
/// disabled button ignores presses.
/// </summary>
public class UIButton : Subject, ITouchable, IBUIButton
{
    #region Members

    [SerializeField]
    protected string m_ButtonUpSpriteName;
    [SerializeField]
    protected string m_ButtonDownSpriteName;
    [SerializeField]
    protected bool m_IsEnabled = true;
    // The size of the button's art, before its transform's scale.
    [SerializeField]
    protected Vector2 m_Size = Vector2.one;

    protected AlriLix m_Sprite;
    protected ButtonComponent.ButtonState m_State = ButtonComponent.ButtonState.ButtonUp;
    protected bool m_IsPressed;

    public Action ButtonDownResponse;
    public Action ButtonUpResponse;
    public Action ButtonFiredResponse;
    public Action ButtonCancelResponse;

    public event Action<IBUIButton> Released;

    // The camera that shows the button; the main camera when not set.
    [SerializeField]
    protected Camera m_Camera;
    protected TouchableComponent m_TouchComponent;

    #endregion

    #region Properties

    public ButtonComponent.ButtonState State
    {
        get { return m_State; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        m_Sprite = GetComponent<AlriLix>();
    }

    protected virtual void OnEnable()
    {
        if (m_TouchComponent == null)
        {
            m_TouchComponent = new TouchableComponent(this, true);
        }
        // Before the game's touch controller (Interface6), which takes every touch: a touch that
        // misses the buttons goes on to it.
        m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface5);
    }

    protected virtual void OnDisable()
    {
        m_TouchComponent.UnregisterTouchComponent();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Released = null;
        ButtonDownResponse = null;
        ButtonUpResponse = null;
        ButtonFiredResponse = null;
        ButtonCancelResponse = null;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// A disabled (locked) button takes no press; one already held is cancelled.
    /// </summary>
    public virtual void SetEnabled(bool isEnabled)
    {
        m_IsEnabled = isEnabled;
        if (!isEnabled && m_IsPressed)
        {
            OnButtonCancel();
        }
    }

    /// <summary>
    /// Returns false when the press is refused (button disabled).
    /// </summary>
    public virtual bool OnButtonDown()
    {
        if (!m_IsEnabled)
        {
            return false;
        }
        m_IsPressed = true;
        SwitchSprite(m_ButtonDownSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonDown, ButtonDownResponse);
        return true;
    }

    public virtual void OnButtonUp()
    {
        m_IsPressed = false;
        SwitchSprite(m_ButtonUpSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonUp, ButtonUpResponse);
    }

    public virtual void OnButtonFire()
    {
        SetState(ButtonComponent.ButtonState.ButtonFire, ButtonFiredResponse);
        Released.SafeInvoke(this);
    }

    public virtual void OnButtonCancel()
    {
        m_IsPressed = false;
        SwitchSprite(m_ButtonUpSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonCancel, ButtonCancelResponse);
    }

    /// <summary>
    /// Shows the named sprite on the button's sprite renderer; an empty name keeps the sprite.
    /// </summary>
    public virtual void SwitchSprite(string name)
    {
        if (m_Sprite != null && !string.IsNullOrEmpty(name))
        {
            m_Sprite.SwitchSprite(name);
        }
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return IsTouched(evt) && OnButtonDown();
    }

    /// <summary>
    /// A press that slides off the button is cancelled.
    /// </summary>
    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_IsPressed && !IsTouched(evt))
        {
            OnButtonCancel();
        }
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_IsPressed)
        {
            if (IsTouched(evt))
            {
                OnButtonFire();
                OnButtonUp();
            }
            else
            {
                OnButtonCancel();
            }
        }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The button is a quad of m_Size scaled by its transform, touchable while its collider (if any)
    /// is enabled; scaled to nothing (hidden) it has no place to touch.
    /// </summary>
    protected bool IsTouched(TouchEvent evt)
    {
        Collider buttonCollider = GetComponentInChildren<Collider>();
        Camera buttonCamera = m_Camera != null ? m_Camera : Camera.main;
        if ((buttonCollider != null && !buttonCollider.enabled) || buttonCamera == null)
        {
            return false;
        }
        Vector3 screenPosition = buttonCamera.WorldToScreenPoint(transform.position);
        Vector3 touched = buttonCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, screenPosition.z));
        Vector3 halfSize = Vector3.Scale(transform.lossyScale, m_Size) * 0.5f;
        return Mathf.Abs(touched.x - transform.position.x) < Mathf.Abs(halfSize.x)
            && Mathf.Abs(touched.y - transform.position.y) < Mathf.Abs(halfSize.y);
    }

    protected void SetState(ButtonComponent.ButtonState state, Action response)
    {
        m_State = state;
        response.SafeInvoke();
        NotifyObservers(new sNotification(state.ToString()));
    }

    #endregion
}
