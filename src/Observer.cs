using UnityEngine;

/// <summary>
/// A component that listens to subjects; subclasses register where they need to and handle
/// OnNotify.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
    #region Unity Life Cycle

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    #endregion

    #region Public Methods

    public virtual void OnNotify(ISubject aSubject, object aArgs)
    {
    }

    #endregion
}
