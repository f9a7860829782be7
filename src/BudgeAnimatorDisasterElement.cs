/*
 * Shows the element by switching an AnimationDataController's object on and playing the serialized
 * animation, and hides it by stopping the animation and switching the object off; the duration and
 * callback are only forwarded to the base.
 */
using System;
using UnityEngine;

public class BudgeAnimatorDisasterElement : BaseDisasterVisualElement
{
    [SerializeField]
    private AnimationDataController m_AnimationDataController;

    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_AnimationData;


    #region Show/Hiding
    public override void Show(bool showImmediate = false, float duration = 1.0f, Action OnShown = null)
    {
        base.Show(showImmediate, duration, OnShown);

        m_AnimationDataController.gameObject.SetActive(true);
        m_AnimationDataController.PlayAnimation(m_AnimationData);
    }

    public override void Hide(bool hideImmediate = false, float duration = 1.0f, Action OnHidden = null)
    {
        // The animation is stopped before the object is deactivated, the reverse of the order used
        // in Show.
        m_AnimationDataController.StopAnimation();
        m_AnimationDataController.gameObject.SetActive(false);

        base.Hide(hideImmediate, duration, OnHidden);
    }
    #endregion
}
