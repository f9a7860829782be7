// Stand-in for the game's Chartboost wrapper: Chartboost's more-apps page is off, so the game uses
// its own more-apps menu (MoreAppsManager).
public static class CBWrapper
{
    #region Properties

    public static bool IsChartboostMoreAppsEnabled
    {
        get { return false; }
    }

    #endregion
}
