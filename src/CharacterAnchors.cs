/*
 * Keeps five inspector-set transforms, each behind a read-only property; nothing here assigns or
 * checks them, so an anchor left unset reads as null to callers.
 */
using UnityEngine;

/// <summary>
/// Points on a character where effects and shadows attach.
/// </summary>
public class CharacterAnchors : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected Transform m_SpecialPowerAnchor;
    [SerializeField]
    protected Transform m_DoubleJumpAnchor;
    /// <summary>
    /// There is one shadow anchor per mode (bot, vehicle, special), so a shadow can follow
    /// whichever shape the character is in.
    /// </summary>
    [SerializeField]
    protected Transform m_BotShadowAnchor;
    [SerializeField]
    protected Transform m_VehicleShadowAnchor;
    [SerializeField]
    protected Transform m_SpecialShadowAnchor;

    #endregion

    #region Properties / Accessors

    public Transform SpecialPowerAnchor { get { return m_SpecialPowerAnchor; } }
    public Transform DoubleJumpAnchor { get { return m_DoubleJumpAnchor; } }
    public Transform BotShadowAnchor { get { return m_BotShadowAnchor; } }
    public Transform VehicleShadowAnchor { get { return m_VehicleShadowAnchor; } }
    public Transform SpecialShadowAnchor { get { return m_SpecialShadowAnchor; } }

    #endregion
}
