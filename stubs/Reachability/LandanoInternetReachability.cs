// Stand-in for the network reachability service (Landano): reports what the host or a test sets
// (stand-in only IsInternetReachable setter), telling registered callbacks on each change.
public class LandanoInternetReachability
{
    #region Members

    public delegate void OnReacheabiltyChanged(bool isReachable);

    private static LandanoInternetReachability s_Instance;

    private OnReacheabiltyChanged m_Callbacks;
    private bool m_IsInternetReachable = true;

    #endregion

    #region Properties

    public static LandanoInternetReachability Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new LandanoInternetReachability();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Setting it is stand-in only: the host or a test decides whether the internet is reachable.
    /// </summary>
    public bool IsInternetReachable
    {
        get { return m_IsInternetReachable; }
        set
        {
            if (m_IsInternetReachable != value)
            {
                m_IsInternetReachable = value;
                if (m_Callbacks != null)
                {
                    m_Callbacks(value);
                }
            }
        }
    }

    #endregion

    #region Public Methods

    public void RegisterCallback(OnReacheabiltyChanged callback)
    {
        m_Callbacks += callback;
    }

    public void UnRegisterCallback(OnReacheabiltyChanged callback)
    {
        m_Callbacks -= callback;
    }

    #endregion
}
