using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen the FlowManager puts up between views where its table asks: Show covers the screen and
/// calls back once it is covered, Hide uncovers it and calls back once it is clear. The base covers
/// and uncovers at once; subclasses animate the sequences and call OnShown / OnHidden when done.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    #region Members

    private Action m_OnShownCallback;
    private Action m_OnHiddenCallback;

    #endregion

    #region Public Methods

    public virtual void Show(Action onShown, Dictionary<string, object> flowParameters)
    {
        m_OnShownCallback = onShown;
        gameObject.SetActive(true);
        OnShowSequenceStarted();
    }

    public void Hide(Action onHidden)
    {
        m_OnHiddenCallback = onHidden;
        StartHideSequence();
    }

    #endregion

    #region Protected Methods

    protected virtual void OnShowSequenceStarted()
    {
        OnShown();
    }

    protected virtual void OnShown()
    {
        Action onShown = m_OnShownCallback;
        m_OnShownCallback = null;
        onShown.SafeInvoke();
    }

    protected virtual void StartHideSequence()
    {
        OnHidingSequenceStarted();
    }

    protected virtual void OnHidingSequenceStarted()
    {
        OnHidden();
    }

    protected virtual void OnHidden()
    {
        Action onHidden = m_OnHiddenCallback;
        m_OnHiddenCallback = null;
        onHidden.SafeInvoke();
    }

    #endregion
}
