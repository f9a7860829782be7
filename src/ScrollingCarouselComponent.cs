using UnityEngine;

/// <summary>
/// Scrolls its children sideways in an endless loop: a child leaving one end of the strip comes
/// back at the other, so the row of pictures never runs out.
/// </summary>
public class ScrollingCarouselComponent : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected float m_Speed = 50f;
    [SerializeField]
    protected float m_StripWidth = 1000f;

    protected bool m_IsScrolling;

    #endregion

    #region Unity Life Cycle

    protected void Update()
    {
        if (!m_IsScrolling || m_StripWidth <= 0f)
        {
            return;
        }

        float halfWidth = m_StripWidth * 0.5f;
        float step = m_Speed * Time.deltaTime;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Vector3 position = child.localPosition;
            position.x -= step;

            // Wraps to the other end of the strip once past the left edge.
            if (position.x < -halfWidth)
            {
                position.x += m_StripWidth;
            }

            child.localPosition = position;
        }
    }

    #endregion

    #region Public Methods

    public void StartScrolling()
    {
        m_IsScrolling = true;
    }

    public void StopScrolling()
    {
        m_IsScrolling = false;
    }

    #endregion
}
