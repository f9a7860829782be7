/*
 * Shows and hides an interface object by setting Animator triggers, and relies on animation events
 * to report when each transition finishes. TransitionIn activates the object and stores the
 * completion actions before setting its trigger. The clips must call ANIM_TransitionInComplete or
 * ANIM_TransitionOutComplete, which run and clear the stored actions. The out event also
 * deactivates the object. ChangeColor separately tweens the fill material's color with DOTween.
 */
using System;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class HolographicInterfaceController : MonoBehaviour
{
    private const string TRANSITION_IN_TRIGGER = "TransitionIn";
    private const string TRANSITION_OUT_TRIGGER = "TransitionOut";

    [SerializeField] private MeshRenderer m_Fill;

    private Animator m_Animator;

    private Action m_OnTransitionComplete;
    private Action m_OnTransitionInComplete;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();

        // The object starts hidden, so it stays invisible until a TransitionIn call reactivates
        // it.
        gameObject.SetActive(false);
    }

    public void TransitionIn(Action onComplete = null, Action onTransitionInComplete = null)
    {
        gameObject.SetActive(true);

        m_OnTransitionComplete = onComplete;
        m_OnTransitionInComplete = onTransitionInComplete;
        m_Animator.SetTrigger(TRANSITION_IN_TRIGGER);
    }

    public void TransitionIn(Color backgroundColor, Action onComplete = null, Action onTransitionInComplete = null)
    {
        gameObject.SetActive(true);

        TransitionIn(onComplete, onTransitionInComplete);
    }

    public void TransitionOut(Action onComplete = null)
    {
        // This replaces any action still pending from an unfinished TransitionIn, so that action
        // will not run.
        m_OnTransitionComplete = onComplete;
        m_Animator.SetTrigger(TRANSITION_OUT_TRIGGER);
        // Clearing the in-complete action means only onComplete runs when the out clip fires its
        // event.
        m_OnTransitionInComplete = null;
    }

    public void InstantTransitionIn()
    {
        m_Animator.Play("InterfaceIn");
    }

    public void InstantTransitionOut()
    {
        m_Animator.Play("InterfaceOut");
    }

    public void ChangeColor(Color newColor, float duration = 0.5f, Action onComplete = null)
    {
        // Renderer.material gives this renderer its own material instance, so the tween does not
        // recolour other objects that share the asset.
        m_Fill.material.DOColor(newColor, duration).OnComplete(() =>
        {
            onComplete.SafeInvoke();
        });
    }

    public void ANIM_TransitionInComplete()
    {
        TransitionComplete();
    }

    public void ANIM_TransitionOutComplete()
    {
        TransitionComplete();

        // The object is deactivated only after the callbacks have run, so they still run while it
        // is active.
        gameObject.SetActive(false);
    }

    private void TransitionComplete()
    {
        m_OnTransitionComplete.SafeInvoke();
        // Each stored action is cleared after it runs, so it fires at most once per transition.
        m_OnTransitionComplete = null;

        m_OnTransitionInComplete.SafeInvoke();
        m_OnTransitionInComplete = null;
    }
}
