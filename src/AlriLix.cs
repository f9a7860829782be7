using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite renderer component: shows one named sprite of its sprite collection on the object's
/// mesh renderer, tinted by color. The sprite art itself is not part of the scripts; the collection
/// keeps the sprite names, whose index is the sprite id.
/// </summary>
public class AlriLix : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected List<string> m_SpriteNames = new List<string>();
    [SerializeField]
    protected string m_CurrentSprite;
    [SerializeField]
    protected Color m_Color = Color.white;

    protected MeshRenderer m_MeshRenderer;

    #endregion

    #region Properties

    /// <summary>
    /// Name of the sprite shown; setting it takes effect on Refresh.
    /// </summary>
    public string CurrentSprite
    {
        get { return m_CurrentSprite; }
        set { m_CurrentSprite = value; }
    }

    /// <summary>
    /// Index of the shown sprite in the collection (-1 when it is not in it).
    /// </summary>
    public int SpriteId
    {
        get { return GetSpriteIdFromName(m_CurrentSprite); }
        set
        {
            m_CurrentSprite = value >= 0 && value < m_SpriteNames.Count ? m_SpriteNames[value] : null;
            Refresh();
        }
    }

    public Color color
    {
        get { return m_Color; }
        set
        {
            m_Color = value;
            Refresh();
        }
    }

    public float Alpha
    {
        get { return m_Color.a; }
        set
        {
            m_Color.a = value;
            Refresh();
        }
    }

    public MeshRenderer MeshRenderer
    {
        get
        {
            if (m_MeshRenderer == null)
            {
                m_MeshRenderer = GetComponent<MeshRenderer>();
                if (m_MeshRenderer == null)
                {
                    m_MeshRenderer = gameObject.AddComponent<MeshRenderer>();
                }
            }
            return m_MeshRenderer;
        }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        Refresh();
    }

    #endregion

    #region Public Methods

    public void SwitchSprite(string name)
    {
        m_CurrentSprite = name;
        Refresh();
    }

    public int GetSpriteIdFromName(string name)
    {
        return m_SpriteNames.IndexOf(name);
    }

    /// <summary>
    /// Applies the current sprite and color to the renderer.
    /// </summary>
    public void Refresh()
    {
        Material material = MeshRenderer.material;
        if (material != null)
        {
            material.color = m_Color;
        }
    }

    #endregion
}
