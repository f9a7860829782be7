using System.Collections.Generic;

/// <summary>
/// A touchable registered with the TouchManager. A new touch goes to the handlers in priority order,
/// the lowest value first (the game's own touch controller, Interface6, comes after the UI swipe
/// areas); one that takes it and swallows touches keeps it from the handlers below. A handler follows one
/// touch at a time unless it handles multiple touches.
/// </summary>
public class TouchHandler
{
    public enum Priority
    {
        Medium,
        Interface5,
        Interface6
    }

    #region Members

    public bool m_swallowsTouches = true;
    public bool m_HandleMultipleTouch;

    private readonly ITouchable m_Touchable;
    private readonly Priority m_Priority;
    private readonly List<int> m_Fingers = new List<int>();

    #endregion

    #region Properties

    public Priority HandlerPriority
    {
        get { return m_Priority; }
    }

    #endregion

    #region Constructors

    public TouchHandler(ITouchable touchable, Priority priority)
    {
        m_Touchable = touchable;
        m_Priority = priority;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Offers a new touch; true when this handler took it. Only the touchables of the flow's top view
    /// take one: a view stacked over another (a popup, the pause menu) covers its buttons and swipes.
    /// </summary>
    public bool TouchBegan(TouchEvent evt)
    {
        UnityEngine.Component component = m_Touchable as UnityEngine.Component;
        View view = component != null ? component.GetComponentInParent<View>() : null;
        if ((m_Fingers.Count > 0 && !m_HandleMultipleTouch) || (view != null && view != FlowManager.Instance.CurrentView))
        {
            return false;
        }

        if (m_Touchable.OnTouchBegan(evt))
        {
            m_Fingers.Add(evt.fingerId);
            return true;
        }
        return false;
    }

    public void TouchMoved(TouchEvent evt)
    {
        if (m_Fingers.Contains(evt.fingerId))
        {
            m_Touchable.OnTouchMoved(evt);
        }
    }

    public void TouchEnded(TouchEvent evt)
    {
        if (m_Fingers.Remove(evt.fingerId))
        {
            m_Touchable.OnTouchEnded(evt);
        }
    }

    /// <summary>
    /// Forgets the touches it follows without telling the touchable.
    /// </summary>
    public void CancelTouches()
    {
        m_Fingers.Clear();
    }

    #endregion
}
