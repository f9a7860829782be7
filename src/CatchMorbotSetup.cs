using UnityEngine;

/// <summary>
/// Scene anchors of the catch: where the bot and the morbot meet, and the path the bot jumps along.
/// </summary>
public class CatchMorbotSetup : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected Transform m_MorbotAnchor = null;
    [SerializeField]
    protected GameObject m_PlayerAnchor = null;
    [SerializeField]
    protected BezierPath m_Path = null;
    #endregion

    #region Properties
    public Transform MorbotAnchor { get { return m_MorbotAnchor; } }
    public GameObject PlayerAnchor { get { return m_PlayerAnchor; } }
    public BezierPath Path { get { return m_Path; } }
    #endregion
}
