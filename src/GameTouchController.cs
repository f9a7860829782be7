/*
 * Turns touch events into tap and swipe callbacks for a character. Initialize registers a
 * TouchableComponent and stores the callbacks. OnTouchBegan anchors the start position, and
 * OnTouchMoved fires at most one swipe per anchor once the drag reaches 35 units. It then
 * re-anchors and starts a 0.3 second timer; when that timer expires, the same held touch may swipe
 * again. OnTouchEnded reports a tap only if no swipe happened anywhere in the gesture, and CleanUp
 * releases the registration.
 */
using UnityEngine;
using System;

public class GameTouchController : MonoBehaviour, ITouchable
{
    /// <summary>
    /// Seconds a held touch must wait after a swipe before OnTouchMoved can detect another one.
    /// </summary>
    protected const float TIME_TO_SWIPE_RESET = 0.3f;
    protected Vector3 m_InitialTouchPosition;
    public Action m_OnTap;
    public Action m_OnSwipeUp;
    public Action m_OnSwipeDown;
    public Action m_OnSwipeRight;
    protected TouchableComponent m_TouchComponent;

    protected bool m_HasSwiped;
    private bool m_DownSwipeEnabled = true;
    private bool m_UpSwipeEnabled = true;
    /// <summary>
    /// Off by default, unlike up and down. It also gates detection itself, so while it is off a
    /// rightward drag never counts as a right swipe and can only fire as vertical once yDelta
    /// reaches 35.
    /// </summary>
    private bool m_RightSwipeEnabled;

    private Timer m_ResetTimer;
    private bool m_ResetSwipe;
    /// <summary>
    /// Keeps earlier swipes of the same touch after a timer reset clears m_HasSwiped, so releasing
    /// after any swipe still suppresses the tap.
    /// </summary>
    private bool m_SwipedInGesture;

    #region Monobehavior Callbacks
    private void Awake()
    {
        m_ResetTimer = new Timer(TIME_TO_SWIPE_RESET);
        m_ResetTimer.IsHandlingPauseManager = true;
        m_ResetTimer.m_OnDone += ResetSwipe;
    }

    private void Update()
    {
        if (m_ResetTimer != null)
        {
            m_ResetTimer.Update();
        }
    }

    private void OnDestroy()
    {
        m_ResetTimer.m_OnDone -= ResetSwipe;

        m_OnTap = null;
        m_OnSwipeUp = null;
        m_OnSwipeDown = null;
        m_OnSwipeRight = null;
    }
    #endregion

    // Setups up delegates.
    public void Initialize(Action onTap, Action onSwipeUp, Action onSwipeDown, Action onSwipeRight)
    {
        RegisterTouchComponent();

        // Clearing before adding replaces the previous callbacks instead of stacking them. The
        // component is registered only once, because RegisterTouchComponent checks for an existing
        // one.
        m_OnTap = null;
        m_OnSwipeUp = null;
        m_OnSwipeDown = null;
        m_OnSwipeRight = null;

        m_OnTap += onTap;
        m_OnSwipeUp += onSwipeUp;
        m_OnSwipeDown += onSwipeDown;
        m_OnSwipeRight += onSwipeRight;
    }
    public void CleanUp()
    {
        UnregisterTouchComponent();
    }

    // Disables the down swipe for the input mapper.
    public void DisableDownSwipe()
    {
        m_DownSwipeEnabled = false;
    }

    // Re-enables the down swipe after it has been disabled.
    public void EnableDownSwipe()
    {
        m_DownSwipeEnabled = true;
    }

    // Disables the up swipe for the input mapper.
    public void DisableUpSwipe()
    {
        m_UpSwipeEnabled = false;
    }

    // Re-enables the up swipe after it has been disabled.
    public void EnableUpSwipe()
    {
        m_UpSwipeEnabled = true;
    }

    // Disables the right swipe for the input mapper.
    public void DisableRightSwipe()
    {
        m_RightSwipeEnabled = false;
    }

    // Re-enables the right swipe after it has been disabled.
    public void EnableRightSwipe()
    {
        m_RightSwipeEnabled = true;
    }

    protected void OnScreenTapped()
    {
        m_OnTap.SafeInvoke();
    }

    protected void OnScreenSwipedUp()
    {
        if (m_UpSwipeEnabled)
        {
            m_OnSwipeUp.SafeInvoke();
        }
    }

    protected void OnScreenSwipedDown()
    {
        if (m_DownSwipeEnabled)
        {
            m_OnSwipeDown.SafeInvoke();
        }
    }

    protected void OnScreenSwipedRight()
    {
        if (m_RightSwipeEnabled)
        {
            m_OnSwipeRight.SafeInvoke();
        }
    }

    private void RegisterTouchComponent()
    {
        if (m_TouchComponent == null)
        {
            m_TouchComponent = new TouchableComponent(this, true);
            m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface6);

            m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = true;
        }
    }

    private void UnregisterTouchComponent()
    {
        if (m_TouchComponent != null)
        {
            m_TouchComponent.UnregisterTouchComponent();
            m_TouchComponent = null;
        }
    }

    void ResetSwipe()
    {
        m_ResetSwipe = true;
        // Stopping the timer here leaves it idle until the next swipe restarts it.
        m_ResetTimer.Stop();
    }

    /// <summary>
    /// Records the initial position of the touch.
    /// </summary>
    public bool OnTouchBegan(TouchEvent evt)
    {
        m_HasSwiped = false;
        m_ResetSwipe = false;
        m_SwipedInGesture = false;
        m_InitialTouchPosition = evt.position;
        return true; // Return true so that the touch is picked up by this mapper.
    }

    /// <summary>
    /// Determines the state of a swipe.
    /// </summary>
    public void OnTouchMoved(TouchEvent evt)
    {
        // Once the timer has expired, the current position becomes the new anchor and any prior
        // swipe is folded into m_SwipedInGesture.
        if (m_ResetSwipe)
        {
            m_ResetSwipe = false;
            m_SwipedInGesture |= m_HasSwiped;
            m_HasSwiped = false;
            m_InitialTouchPosition = evt.position;
        }

        if (m_HasSwiped)
        {
            return;
        }
        float xDelta = Mathf.Abs(evt.position.x - m_InitialTouchPosition.x);
        float yDelta = Mathf.Abs(evt.position.y - m_InitialTouchPosition.y);


        // Example from an anchor at (100,100): moving to (140,120) gives xDelta 40 and yDelta 20,
        // a right swipe if enabled. Moving to (110,60) gives xDelta 10 and yDelta 40, which is
        // handled below as a down swipe.
        if (m_RightSwipeEnabled && xDelta >= 35 && evt.position.x > m_InitialTouchPosition.x && xDelta >= yDelta)
        {
            m_HasSwiped = true;
            OnScreenSwipedRight();

            m_InitialTouchPosition = evt.position;
            m_ResetTimer.Restart();
        }

        // The !m_HasSwiped check keeps one move from firing both a right and a vertical swipe.
        if (!m_HasSwiped && yDelta >= 35)
        {
            // Set even when that vertical direction is disabled, so a disabled swipe still
            // consumes the gesture and prevents a tap on release.
            m_HasSwiped = true;

            if (evt.position.y > m_InitialTouchPosition.y)
            {
                OnScreenSwipedUp();
            }
            else
            {
                OnScreenSwipedDown();
            }

            m_InitialTouchPosition = evt.position;
            m_ResetTimer.Restart();
        }
    }

    /// <summary>
    /// Calls OnScreenTapped() if the player never swiped, otherwise resets the swipe.
    /// </summary>
    public void OnTouchEnded(TouchEvent evt)
    {
        // Stopping here keeps a pending reset from firing after the finger lifts.
        m_ResetTimer.Stop();

        if (!m_HasSwiped && !m_SwipedInGesture)
        {
            OnScreenTapped();
        }
        else
        {
            ResetSwipe();
        }
    }
}
