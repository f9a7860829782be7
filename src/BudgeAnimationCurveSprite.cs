using UnityEngine;

/// <summary>
/// A sprite whose tint and alpha animation curves drive; color and Alpha set the tint on its
/// renderer's material.
/// </summary>
public class BudgeAnimationCurveSprite : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected Color m_Color = Color.white;

    // Looked up once: curves set the colour every frame of an animation.
    protected Renderer m_Renderer;

    #endregion

    #region Properties

    public Color color
    {
        get { return m_Color; }
        set
        {
            m_Color = value;
            Apply();
        }
    }

    public float Alpha
    {
        get { return m_Color.a; }
        set
        {
            m_Color.a = value;
            Apply();
        }
    }

    #endregion

    #region Protected Methods

    protected void Apply()
    {
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<Renderer>();
        }
        if (m_Renderer != null)
        {
            m_Renderer.material.color = m_Color;
        }
    }

    #endregion
}
