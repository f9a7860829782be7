using System;
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Base class for the element that will be visible in disaster scenes.
/// </summary>
public class BaseDisasterVisualElement : MonoBehaviour
{
    /// <summary>
    /// The base Show and Hide do nothing; subclasses choose whether to call the callbacks.
    /// </summary>
    public virtual void Show(bool showImmediate = false, float duration = 1.0f, Action OnShown = null) 
    {
    }

    public virtual void Hide(bool hideImmediate = false, float duration = 1.0f, Action OnHidden = null) 
    { 
    }

    /// <summary>
    /// Returns null rather than an iterator, so a subclass must not start it or iterate its result.
    /// </summary>
    protected virtual IEnumerator TransitionIn(float duration = 1.0f, Action OnTransitionFinished = null)
    {
        return null;
    }

    protected virtual IEnumerator TransitionOut(float duration = 1.0f, Action OnTransitionFinished = null)
    {
        return null;
    }
}
