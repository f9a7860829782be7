using System;
using UnityEngine;

/// <summary>
/// Scenery that scrolls left at its base speed times the game speed; when its end anchor passes
/// the left screen edge it tells its controller, which places it again on the right.
/// </summary>
public class MovingObject : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected Transform m_BeginAnchor;
    [SerializeField]
    protected Transform m_EndAnchor;
    [SerializeField]
    protected float m_BaseSpeed = 100f;

    protected float m_SpeedMultiplier = 1f;
    protected float m_LeftScreenEdge;
    protected bool m_IsInitialized;

    public Action<MovingObject> m_OnOutOfScreen;

    #endregion

    #region Properties / Accessors

    public float BaseSpeed
    {
        get { return m_BaseSpeed; }
        set { m_BaseSpeed = value; }
    }

    public float SpeedMultiplier
    {
        get { return m_SpeedMultiplier; }
        set { m_SpeedMultiplier = value; }
    }

    public float MovementSpeed
    {
        get { return m_BaseSpeed * m_SpeedMultiplier; }
    }

    /// <summary>
    /// World distance between the two anchors.
    /// </summary>
    public float Width
    {
        get { return Mathf.Abs(m_EndAnchor.position.x - m_BeginAnchor.position.x); }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Update()
    {
        if (!m_IsInitialized)
        {
            return;
        }

        UpdatePosition();

        if (m_EndAnchor.position.x < m_LeftScreenEdge)
        {
            m_OnOutOfScreen.SafeInvoke(this);
        }
    }

    protected virtual void OnDestroy()
    {
        m_OnOutOfScreen = null;
    }

    #endregion

    #region Public Methods

    public virtual void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
    {
        m_LeftScreenEdge = leftScreenEdge;
        m_SpeedMultiplier = speedMultiplier;
        m_IsInitialized = true;
    }

    #endregion

    #region Protected Methods

    protected virtual void UpdatePosition()
    {
    }

    #endregion
}
