using UnityEngine;

/// <summary>
/// One fire of a burning scene; its size follows the ratio its controller tweens.
/// </summary>
public class DynamicFire : MonoBehaviour
{
    #region Members

    protected Vector3 m_InitialScale = Vector3.one;
    protected float m_Ratio = 1f;

    #endregion

    #region Properties / Accessors

    public float Ratio
    {
        get { return m_Ratio; }
        set
        {
            m_Ratio = value;
            transform.localScale = m_InitialScale * m_Ratio;
        }
    }

    #endregion

    #region Public Methods

    public void Init()
    {
        m_InitialScale = transform.localScale;
        m_Ratio = 1f;
    }

    #endregion
}
