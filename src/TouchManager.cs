/*
 * Reads the touches from Unity's Input each frame and routes them by phase. A new touch goes down
 * the sorted handlers until one that takes it also swallows touches. Moves, ends and cancels go to
 * every handler, and each handler passes on only the fingers it took. IsHandlingTouches gates only
 * new touches, so touches already followed still get their moves and ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the screen touches every frame and hands them to the registered touch handlers in their
/// priority order. While touches are not handled (menu transitions), new touches are ignored.
/// </summary>
public class TouchManager : SingletonComponent<TouchManager>
{
    #region Members

    private bool m_IsHandlingTouches = true;
    private readonly List<TouchHandler> m_Handlers = new List<TouchHandler>();

    #endregion

    #region Properties

    public bool IsHandlingTouches
    {
        get { return m_IsHandlingTouches; }
        set { m_IsHandlingTouches = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            TouchEvent evt = new TouchEvent(touch.fingerId, touch.position);

            // Stationary touches match no case and reach no handler.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (m_IsHandlingTouches)
                    {
                        DispatchBegan(evt);
                    }
                    break;
                case TouchPhase.Moved:
                    // Not gated by IsHandlingTouches, so a touch taken before handling was
                    // switched off can still move and end.
                    DispatchToAll(evt, false);
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    DispatchToAll(evt, true);
                    break;
            }
        }
    }

    #endregion

    #region Public Methods

    public void RegisterHandler(TouchHandler handler)
    {
        if (!m_Handlers.Contains(handler))
        {
            // Kept sorted by priority, lowest value first; equal priorities keep their order.
            int index = 0;
            // Example: inserting Interface5 into [Medium, Interface6] stops at index 1, since
            // Interface6 is greater, giving [Medium, Interface5, Interface6].
            while (index < m_Handlers.Count && m_Handlers[index].HandlerPriority <= handler.HandlerPriority)
            {
                index++;
            }
            m_Handlers.Insert(index, handler);
        }
    }

    public void UnregisterHandler(TouchHandler handler)
    {
        // The handler's fingers are cleared, so its touchable never gets OnTouchEnded for touches
        // still in progress.
        handler.CancelTouches();
        m_Handlers.Remove(handler);
    }

    /// <summary>
    /// Drops every touch in progress: no handler hears of them again.
    /// </summary>
    public void CancelAllTouches()
    {
        for (int i = 0; i < m_Handlers.Count; i++)
        {
            m_Handlers[i].CancelTouches();
        }
    }

    #endregion

    #region Private Methods

    private void DispatchBegan(TouchEvent evt)
    {
        // A copy, so a callback that registers or unregisters handlers doesn't change the list
        // being walked.
        TouchHandler[] handlers = m_Handlers.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            // A handler that declines, or takes the touch without swallowing, lets the ones after
            // it be offered it too.
            if (handlers[i].TouchBegan(evt) && handlers[i].m_swallowsTouches)
            {
                break;
            }
        }
    }

    private void DispatchToAll(TouchEvent evt, bool ended)
    {
        TouchHandler[] handlers = m_Handlers.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            if (ended)
            {
                handlers[i].TouchEnded(evt);
            }
            else
            {
                handlers[i].TouchMoved(evt);
            }
        }
    }

    #endregion
}
