// Stand-in for the Chartboost ads SDK (ChartboostSDK): no ad or "more apps" page is ever shown; each request says
// so in the log, and a "more apps" request is reported closed at once so the game carries on.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        #region Members

        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

        private readonly string m_Name;

        #endregion

        private CBLocation(string name)
        {
            m_Name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            return new CBLocation(name);
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    public static class Chartboost
    {
        /// <summary>Raised when a "more apps" page is closed.</summary>
        public static event Action<CBLocation> didCloseMoreApps;

        public static bool hasMoreApps(CBLocation location)
        {
            return false;
        }

        public static void cacheMoreApps(CBLocation location)
        {
        }

        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost stand-in: the \"more apps\" page at " + location + " is not shown (no ads in this build).");
            if (didCloseMoreApps != null)
            {
                didCloseMoreApps(location);
            }
        }
    }
}
