// Stand-in for the network reachability service (Landano): reachability never changes here, so registered
// callbacks are never called.
public class LandanoInternetReachability
{
    #region Members

    public delegate void OnReacheabiltyChanged(bool isReachable);

    private static LandanoInternetReachability s_Instance;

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

    #endregion

    #region Public Methods

    public void RegisterCallback(OnReacheabiltyChanged callback)
    {
    }

    public void UnRegisterCallback(OnReacheabiltyChanged callback)
    {
    }

    #endregion
}
