using System;
using System.Collections.Generic;

/// <summary>
/// Root component of a view's scene. The FlowManager loads the scene, hands the action's parameters
/// to OnViewLoaded, opens the view, takes focus away while another view is stacked over it, gives it
/// back with the closing parameters, and closes it.
/// </summary>
public class View : Observer
{
    #region Members

    protected string m_Key;

    private Action m_OnClosed;

    #endregion

    #region Properties

    /// <summary>
    /// The view key of the flow table; also the name of the view's scene.
    /// </summary>
    public string Key
    {
        get { return m_Key; }
        set { m_Key = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
    }

    #endregion

    #region Public Methods

    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
    }

    /// <summary>
    /// The view over this one was closed with these parameters.
    /// </summary>
    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        OnFocusGain();
    }

    /// <summary>
    /// Another view is being stacked over this one with these parameters.
    /// </summary>
    public virtual void LoseFocus(Dictionary<string, object> parameters)
    {
        OnFocusLost();
    }

    /// <summary>
    /// Called by the FlowManager once the view is loaded and any loading screen is gone.
    /// </summary>
    public void Open()
    {
        OnViewOpened();
    }

    /// <summary>
    /// Called by the FlowManager: runs the closing sequence, then onClosed so the scene can unload.
    /// </summary>
    public void Close(Action onClosed)
    {
        m_OnClosed = onClosed;
        StartClosingSequence();
    }

    #endregion

    #region Protected Methods

    protected virtual void OnViewOpened()
    {
    }

    protected virtual void OnFocusGain()
    {
    }

    protected virtual void OnFocusLost()
    {
    }

    /// <summary>
    /// The base closes at once; a view with a closing animation overrides this and calls the base
    /// when the animation is done.
    /// </summary>
    protected virtual void StartClosingSequence()
    {
        OnViewClosed();

        Action onClosed = m_OnClosed;
        m_OnClosed = null;
        onClosed.SafeInvoke();
    }

    protected virtual void OnViewClosed()
    {
    }

    #endregion
}
