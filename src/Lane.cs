using UnityEngine;

/// <summary>
/// This class represent a lane for the Endless runner, Rainbow Road
/// and Enchanted Woods. Lanes are the middle, top and bottom ground of the main scene
/// </summary>
public class Lane : MonoBehaviour
{
    [SerializeField] protected GameEnums.eLane m_LaneType;
    [SerializeField] protected Transform m_CharacterAnchor;
    [SerializeField] protected GameObject m_Shadow;
    [SerializeField] protected GameObject m_Overlay;
    [SerializeField] protected Transform m_CameraOffset;
    /// <summary>
    /// Lanes are valid by default; something else has to clear this flag to leave the lane out of a
    /// run.
    /// </summary>
    protected bool m_IsValide = true;

    #region Accessors

    /// <summary>
    /// This field determines if this lane will be used during one run
    /// </summary>
    public bool IsValide
    {
        get { return m_IsValide; }
        set { m_IsValide = value; }
    }

    /// <summary>
    /// Accessing the LaneType of this lane
    /// </summary>
    public GameEnums.eLane LaneType
    {
        get { return m_LaneType; }
    }

    /// <summary>
    /// Accessing the Character Anchor of this lane
    /// </summary>
    public Transform CharacterAnchor
    {
        get { return m_CharacterAnchor; }
        set { m_CharacterAnchor = value; }
    }

    /// <summary>
    /// Accessing the Camera Offset of this lane
    /// </summary>
    public Transform CameraOffset
    {
        get { return m_CameraOffset; }
    }
    #endregion
    #region Public

    /// <summary>
    /// Initalizes the lane.
    /// </summary>
    public virtual void Init()
    {
        
    }

    /// <summary>
    /// Sets the shadow of this lane
    /// </summary>
    /// <param name="show">If the developer wants to show or hide the lane's shadow</param>
    public virtual void SetShadow(bool show)
    {
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(show);
        }
    }

    /// <summary>
    /// Shows or hides the lane's overlay
    /// </summary>
    /// <param name="show">Wether to show or hide the overlay</param>
    public virtual void ShowOverlay(bool show)
    {
        if (m_Overlay != null)
        {
            m_Overlay.SetActive(show);
        }
    }

    #endregion


}
