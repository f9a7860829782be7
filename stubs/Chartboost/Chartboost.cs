// Stand-in for the Chartboost ads SDK (ChartboostSDK): no ad or "more apps" page is ever shown, so none is ever
// reported closed.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
    }

    public static class Chartboost
    {
        /// <summary>Raised when a "more apps" page is closed.</summary>
        public static event Action<CBLocation> didCloseMoreApps;
    }
}
