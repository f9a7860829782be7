// Stand-in for the network reachability service (Budge): reports what the host or a test sets.
public class BudgeInternetReachability
{
    #region Members

    private static BudgeInternetReachability s_Instance;

    #endregion

    #region Properties

    public static BudgeInternetReachability Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BudgeInternetReachability();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Setting it is stand-in only: the host or a test decides whether the internet is reachable.
    /// </summary>
    public bool IsInternetReachable { get; set; } = true;

    #endregion
}
