using UnityEngine;

/// <summary>
/// Keeps an object at the same place on screen when the screen is wider or narrower than the one
/// it was laid out for: its x is scaled by the camera's aspect over the reference aspect. Owners
/// disable it while they move the object themselves.
/// </summary>
public class RepositionToResizeCam : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected Camera m_Camera;
    [SerializeField]
    protected float m_ReferenceAspect = 16f / 9f;

    protected Vector3 m_LayoutPosition;

    #endregion

    #region Unity Life Cycle

    protected void Awake()
    {
        m_LayoutPosition = transform.localPosition;
    }

    protected void LateUpdate()
    {
        Camera camera = m_Camera != null ? m_Camera : Camera.main;
        if (camera == null || m_ReferenceAspect <= 0f)
        {
            return;
        }

        Vector3 position = transform.localPosition;
        position.x = m_LayoutPosition.x * (camera.aspect / m_ReferenceAspect);
        transform.localPosition = position;
    }

    #endregion
}
