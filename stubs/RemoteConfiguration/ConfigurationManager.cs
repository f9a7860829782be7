// Stand-in for the remote configuration service: answers from a local table of defaults; a key the
// table lacks gets the caller's default.
using System.Collections.Generic;

namespace Bravinex.GenericFunctions
{
    public class ConfigurationManager
    {
        #region Members

        private static ConfigurationManager s_Instance;

        private readonly Dictionary<string, bool> m_BoolDefaults = new Dictionary<string, bool>
        {
            { "RateThisAppForPaidUsers", false }
        };

        #endregion

        #region Properties

        public static ConfigurationManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new ConfigurationManager();
                }
                return s_Instance;
            }
        }

        #endregion

        #region Public Methods

        public bool GetBoolValue(string key, bool defaultValue)
        {
            bool value;
            return m_BoolDefaults.TryGetValue(key, out value) ? value : defaultValue;
        }

        #endregion
    }
}
