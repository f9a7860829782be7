using DG.Tweening;
using UnityEngine;

/// <summary>
/// The gameplay camera (orthographic): its screen edges in world space, zooms and shakes.
/// </summary>
public class MiniGameCameraHandler : MonoBehaviour
{
    #region Members

    public enum eCameraLimit
    {
        LEFT,
        RIGHT
    }

    protected static MiniGameCameraHandler m_Instance;

    [SerializeField]
    protected Camera m_GameCamera;
    [SerializeField]
    protected float m_BaseCameraSize = 700f;
    [SerializeField]
    protected float m_MinZoomOutSize = 700f;
    [SerializeField]
    protected float m_MaxZoomOutSize = 900f;

    protected Vector3 m_BasePosition;
    protected Tweener m_ZoomTweener;
    protected Tweener m_MoveTweener;
    protected Tweener m_ShakeTweener;

    #endregion

    #region Properties / Accessors

    public static MiniGameCameraHandler Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<MiniGameCameraHandler>();
            }
            return m_Instance;
        }
    }

    public Camera GameCamera
    {
        get { return m_GameCamera; }
    }

    /// <summary>
    /// Setting it resizes the camera at once (4:3 screens use a larger size).
    /// </summary>
    public float BaseCameraSize
    {
        get { return m_BaseCameraSize; }
        set
        {
            m_BaseCameraSize = value;
            m_GameCamera.orthographicSize = value;
        }
    }

    #endregion

    #region Unity Life Cycle

    protected void Awake()
    {
        m_Instance = this;
        if (m_GameCamera == null)
        {
            m_GameCamera = GetComponentInChildren<Camera>();
        }
        m_GameCamera.orthographicSize = m_BaseCameraSize;
        m_BasePosition = m_GameCamera.transform.position;
    }

    protected void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Edge of the view at the base size and position, as a world point.
    /// </summary>
    public Vector3 GetCameraLimit(eCameraLimit limit)
    {
        return new Vector3(EdgeAt(limit, m_BaseCameraSize, m_BasePosition), m_BasePosition.y, 0f);
    }

    /// <summary>
    /// Edge of the view as the camera is now.
    /// </summary>
    public float GetCameraEdge(eCameraLimit limit)
    {
        return EdgeAt(limit, m_GameCamera.orthographicSize, m_GameCamera.transform.position);
    }

    /// <summary>
    /// Edge of the view at the widest zoom, measured from the base position or from where the
    /// camera is now.
    /// </summary>
    public float GetCameraEdgeOnMaxZoomOut(eCameraLimit limit, bool fromBasePosition)
    {
        return EdgeAt(limit, Mathf.Max(m_MaxZoomOutSize, m_BaseCameraSize), fromBasePosition ? m_BasePosition : m_GameCamera.transform.position);
    }

    public float GetCameraEdgeOnMinZoomOut(eCameraLimit limit, bool fromBasePosition)
    {
        return EdgeAt(limit, m_MinZoomOutSize, fromBasePosition ? m_BasePosition : m_GameCamera.transform.position);
    }

    /// <summary>
    /// Moves and resizes the camera over the duration; in real time when the game time is being
    /// slowed or stopped.
    /// </summary>
    public void Zoom(float size, Vector3 position, float duration = 0.5f, bool isIndependentUpdate = false, float delay = 0f)
    {
        if (m_ZoomTweener != null)
        {
            m_ZoomTweener.Kill();
        }
        if (m_MoveTweener != null)
        {
            m_MoveTweener.Kill();
        }

        m_ZoomTweener = m_GameCamera.DOOrthoSize(size, duration).SetDelay(delay).SetUpdate(UpdateType.Normal, isIndependentUpdate).OnKill(() => { m_ZoomTweener = null; });
        m_MoveTweener = m_GameCamera.transform.DOMove(position, duration).SetDelay(delay).SetUpdate(UpdateType.Normal, isIndependentUpdate).OnKill(() => { m_MoveTweener = null; });
    }

    public void ShakeCamera(float duration)
    {
        ShakeCamera(duration, 10f, 1, Ease.Linear);
    }

    public void ShakeCamera(float duration, float amount, int loops, Ease ease)
    {
        if (m_ShakeTweener != null)
        {
            m_ShakeTweener.Kill(true);
        }

        m_ShakeTweener = m_GameCamera.transform.DOShakePosition(duration, new Vector3(amount, amount, 0f), 10, 90, false, true)
            .SetLoops(loops).SetEase(ease).OnKill(() => { m_ShakeTweener = null; });
    }

    #endregion

    #region Protected Methods

    protected float EdgeAt(eCameraLimit limit, float orthographicSize, Vector3 position)
    {
        float halfWidth = orthographicSize * m_GameCamera.aspect;
        return limit == eCameraLimit.LEFT ? position.x - halfWidth : position.x + halfWidth;
    }

    #endregion
}
