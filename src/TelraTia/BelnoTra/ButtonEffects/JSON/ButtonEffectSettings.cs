using System;

namespace TelraTia.BelnoTra.ButtonEffects.JSON
{
    /// <summary>
    /// One button effect's entry of the configuration, as read from JSON: a value left out keeps
    /// the effect's own.
    /// </summary>
    [Serializable]
    public class ButtonEffectSettings
    {
        #region Members

        public string FlowAction;
        public bool? AgeGate;

        #endregion

        #region Public Methods

        public void UseAgeGate(ref bool useAgeGate)
        {
            if (AgeGate.HasValue)
            {
                useAgeGate = AgeGate.Value;
            }
        }

        #endregion
    }
}
