using TelraTia.BelnoTra.Configurations;
using UnityEngine;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// Something a button does when it is released: listens to the IBUIButton on its object.
    /// </summary>
    public class BUIButtonEffect : MonoBehaviour
    {
        #region Members

        // Key of this effect's entry in the configuration's button effect settings.
        [SerializeField]
        protected string m_ConfigID;

        protected IBUIButton m_Button;

        #endregion

        #region Unity Life Cycle

        protected virtual void Awake()
        {
            m_Button = GetComponent<IBUIButton>();
            if (m_Button != null)
            {
                m_Button.Released += OnButtonReleased;
            }
        }

        protected virtual void OnDestroy()
        {
            if (m_Button != null)
            {
                m_Button.Released -= OnButtonReleased;
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void OnButtonReleased(IBUIButton button)
        {
        }

        /// <summary>
        /// Subclasses read their entry of the configuration here.
        /// </summary>
        protected virtual void OnConfigurationUpdated(BelnoTraConfiguration config)
        {
        }

        #endregion
    }
}
