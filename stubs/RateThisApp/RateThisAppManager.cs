// Stand-in for the rating prompt service: counts game loops but never shows the prompt, and says so.
using UnityEngine;

namespace Bravinex.GenericFunctions
{
    public class RateThisAppManager
    {
        #region Members

        private static RateThisAppManager s_Instance;

        public int GameLoopsCompleted;

        #endregion

        #region Properties

        public static RateThisAppManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new RateThisAppManager();
                }
                return s_Instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True only when the prompt was shown; it never is here.
        /// </summary>
        public bool TriggerPopup()
        {
            Debug.Log(string.Format("RateThisAppManager: rating prompt not shown ({0} game loops)", GameLoopsCompleted));
            return false;
        }

        #endregion
    }
}
