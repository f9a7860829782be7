/*
 * Tints each non-null entry of a serialized list. Collect turns the entries white, while Reset and
 * OnValidate restore the configured disabled colour. Null slots are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class FtuxObjective : MonoBehaviour
{
    [SerializeField] private Color m_DisabledColor;

    // List of all images affected by this component.
    [SerializeField] private List<AlriLix> m_SpriteCollection;

    /// <summary>
    /// Unity runs this in the editor when serialized values change, so the disabled tint is
    /// previewed without entering play mode.
    /// </summary>
    private void OnValidate()
    {
        for (int i = 0, length = m_SpriteCollection.Count; i < length; ++i)
        {
            if (m_SpriteCollection[i] != null)
            {
                m_SpriteCollection[i].color = m_DisabledColor;
            }
        }
    }

    public void Collect()
    {
        for (int i = 0, length = m_SpriteCollection.Count; i < length; ++i)
        {
            if (m_SpriteCollection[i] != null)
            {
                m_SpriteCollection[i].color = Color.white;
            }
        }
    }

    public void Reset()
    {
        for (int i = 0, length = m_SpriteCollection.Count; i < length; ++i)
        {
            if (m_SpriteCollection[i] != null)
            {
                m_SpriteCollection[i].color = m_DisabledColor;
            }
        }
    }
}
