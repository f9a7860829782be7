/*
 * When a double jump follows the special power while QuickShadow's special mode is active and not
 * finishing, the flame FX container is shrunk to zero and tweened back to full size over 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class QuickShadowDoubleJumpState : DoubleJumpingSubState
{
    protected Transform m_SpecialFXContainer;

    public override void OnBegin()
    {
        base.OnBegin();

        if (m_SpecialFXContainer == null)
        {
            // Looked up once, including inactive children, and then cached.
            m_SpecialFXContainer = Character.gameObject.GetComponentInChildren<QuickShadowSpecialModeState>(true).SpecialFlameFXContainer;
        }

        if (Character.CharacterState.PreviousSubStateId == eCharacterSubStateId.USING_SPECIAL_POWER &&
            Character.SpecialModeActivated && !Character.SpecialModeFinishing)
        {
            m_SpecialFXContainer.transform.localScale = Vector3.zero;
            m_SpecialFXContainer.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutExpo);
        }
    }
}
