// Stand-in for the native app bridge (Budge.UI.NativeApp): the native side sends app events such as
// deep links to one listener component. There is no native side here; the stand-in only keeps the
// listener.
using UnityEngine;

namespace Budge.UI
{
    public static class NativeApp
    {
        #region Members

        private static MonoBehaviour s_Listener;

        #endregion

        #region Public Methods

        public static void SetListener(MonoBehaviour listener)
        {
            s_Listener = listener;
        }

        #endregion
    }
}
