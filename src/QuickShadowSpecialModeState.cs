/*
 * Shows QuickShadow's flame container for the length of the special mode. It grows from nothing
 * when the mode begins and is hidden when the mode ends.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// QuickShadow's special mode: its flame effects are shown while the mode lasts.
/// </summary>
public class QuickShadowSpecialModeState : CharacterState
{
    #region Members
    [Header("Flames")]
    [SerializeField]
    protected Transform m_SpecialFlameFXContainer;
    #endregion

    #region Properties
    public Transform SpecialFlameFXContainer { get { return m_SpecialFlameFXContainer; } }
    #endregion

    #region Public Methods
    public override void OnBegin()
    {
        base.OnBegin();

        if (m_SpecialFlameFXContainer != null)
        {
            m_SpecialFlameFXContainer.gameObject.SetActive(true);
            // Resetting to zero on each begin restarts the half-second InOutExpo grow, even if the
            // container was left at full size.
            m_SpecialFlameFXContainer.localScale = Vector3.zero;
            m_SpecialFlameFXContainer.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutExpo);
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        if (m_SpecialFlameFXContainer != null)
        {
            // Only the container is hidden here; its scale is reset again on the next begin.
            m_SpecialFlameFXContainer.gameObject.SetActive(false);
        }
    }
    #endregion
}
