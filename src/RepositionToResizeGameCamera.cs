using UnityEngine;

/// <summary>
/// Keeps an object (the lanes with their characters) at the same distance from the left edge of
/// the game camera while the camera zooms.
/// </summary>
public class RepositionToResizeGameCamera : MonoBehaviour
{
    #region Members

    protected bool m_IsUpdating = true;
    protected float m_OffsetFromLeftEdge;
    protected bool m_HasOffset;

    #endregion

    #region Properties / Accessors

    public bool IsUpdating
    {
        get { return m_IsUpdating; }
        set { m_IsUpdating = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected void Start()
    {
        m_OffsetFromLeftEdge = transform.position.x - MiniGameCameraHandler.Instance.GetCameraLimit(MiniGameCameraHandler.eCameraLimit.LEFT).x;
        m_HasOffset = true;
    }

    protected void LateUpdate()
    {
        if (!m_IsUpdating || !m_HasOffset)
        {
            return;
        }

        Vector3 position = transform.position;
        position.x = MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT) + m_OffsetFromLeftEdge;
        transform.position = position;
    }

    #endregion
}
