// Stand-in for the native app bridge (Budge.UI.NativeApp): the native side sends app events such as
// deep links to one listener component. There is no native side here, so the listener gets no events.
using UnityEngine;

namespace Budge.UI
{
    public static class NativeApp
    {
        #region Public Methods

        public static void SetListener(MonoBehaviour listener)
        {
        }

        #endregion
    }
}
