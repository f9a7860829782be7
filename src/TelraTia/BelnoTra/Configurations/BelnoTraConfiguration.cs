using System.Collections.Generic;
using TelraTia.BelnoTra.ButtonEffects.JSON;

namespace TelraTia.BelnoTra.Configurations
{
    /// <summary>
    /// Configuration of the UI library: settings of the button effects by their config ID.
    /// </summary>
    public class BelnoTraConfiguration
    {
        #region Members

        private readonly Dictionary<string, ButtonEffectSettings> m_ButtonEffectsSettings = new Dictionary<string, ButtonEffectSettings>();

        #endregion

        #region Properties

        public Dictionary<string, ButtonEffectSettings> ButtonEffectsSettings
        {
            get { return m_ButtonEffectsSettings; }
        }

        #endregion
    }
}
