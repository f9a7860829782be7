/// <summary>
/// Links an ITouchable to the TouchManager through a TouchHandler of a chosen priority.
/// </summary>
public class TouchableComponent
{
    #region Members

    private readonly ITouchable m_Touchable;
    private readonly bool m_IsEnabled;
    private TouchHandler m_TouchHandler;

    #endregion

    #region Constructors

    /// <summary>
    /// A component created disabled registers nothing.
    /// </summary>
    public TouchableComponent(ITouchable touchable, bool isEnabled)
    {
        m_Touchable = touchable;
        m_IsEnabled = isEnabled;
    }

    #endregion

    #region Public Methods

    public void RegisterTouchComponent(TouchHandler.Priority priority)
    {
        if (m_TouchHandler == null)
        {
            m_TouchHandler = new TouchHandler(m_Touchable, priority);
        }

        if (m_IsEnabled)
        {
            TouchManager.Instance.RegisterHandler(m_TouchHandler);
        }
    }

    public void UnregisterTouchComponent()
    {
        if (m_TouchHandler != null && !TouchManager.IsInstanceNull)
        {
            TouchManager.Instance.UnregisterHandler(m_TouchHandler);
        }
    }

    public TouchHandler getTouchHandler()
    {
        return m_TouchHandler;
    }

    #endregion
}
