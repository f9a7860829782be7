using UnityEngine;

namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// Configuration that the settings hand to their configurable parts.
    /// </summary>
    public class SettingsConfiguration : ScriptableObject
    {
        #region Members

        [SerializeField]
        private string m_AgeGateFlowAction = "GO_TO_AGE_GATE";

        #endregion

        #region Properties

        public string AgeGateFlowAction
        {
            get { return m_AgeGateFlowAction; }
        }

        #endregion
    }
}
