using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Accessories of a puppet, each shown for one theme (a level name) or for the default theme
/// (empty name).
/// </summary>
public class CharacterCustomization
{
    [System.Serializable]
    public class Accessory
    {
        public string m_Theme = string.Empty;
        public GameObject m_Object;
    }

    public class Customizer : MonoBehaviour
    {
        #region Members

        [SerializeField]
        protected List<Accessory> m_Accessories = new List<Accessory>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts with every accessory hidden.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < m_Accessories.Count; i++)
            {
                if (m_Accessories[i].m_Object != null)
                {
                    m_Accessories[i].m_Object.SetActive(false);
                }
            }
        }

        public void EnableAllAccessoriesForTheme(string theme)
        {
            for (int i = 0; i < m_Accessories.Count; i++)
            {
                if (m_Accessories[i].m_Object != null)
                {
                    m_Accessories[i].m_Object.SetActive(m_Accessories[i].m_Theme == theme);
                }
            }
        }

        #endregion
    }
}
