using UnityEngine;

/// <summary>
/// One state of a morbot: plays its start, loop and end animations on the morbot puppet, and tells
/// its observers when it begins (args[0] is the state).
/// </summary>
public class MorbotState : State
{
    #region Members
    public const string STATE_BEGIN_NOTIFICATION = "MorbotStateBegin";

    [Header("StateId")]
    [SerializeField]
    [TypeSafeEnum(typeof(eMorebotStateId))]
    protected string m_MorbotStateId;
    [SerializeField]
    [TypeSafeEnum(typeof(eMorebotStateId))]
    protected string m_OnEndState;

    [Header("Animation")]
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_StartAnimation = new AnimationDataController.PlayerAnimationData();
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_LoopAnimation = new AnimationDataController.PlayerAnimationData();
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_EndAnimation = new AnimationDataController.PlayerAnimationData();

    protected bool m_SkipEndAnimation;
    protected float m_EndAnimationSpeedMultiplier = 1f;
    #endregion

    #region Properties
    public MorbotContext MorbotContext { get { return m_CurrentContext as MorbotContext; } }

    /// <summary>
    /// Set by the context just before it leaves this state, for switches that must look instant.
    /// </summary>
    public bool SkipEndAnimation
    {
        get { return m_SkipEndAnimation; }
        set { m_SkipEndAnimation = value; }
    }

    public float EndAnimationLength
    {
        get { return MorbotContext.AnimationController.GetAnimationLength(m_EndAnimation); }
    }

    /// <summary>
    /// Makes the state's clips fit a given transition time; back to 1 when the state ends.
    /// </summary>
    public float EndAnimationSpeedMultiplier
    {
        get { return m_EndAnimationSpeedMultiplier; }
        set { m_EndAnimationSpeedMultiplier = value; }
    }
    #endregion

    #region Unity Life Cycle
    protected virtual void Awake()
    {
        StateId = m_MorbotStateId;
    }
    #endregion

    #region Public Methods
    public override void OnBegin()
    {
        base.OnBegin();
        NextStateID = m_OnEndState;
        NotifyObservers(new sNotification(STATE_BEGIN_NOTIFICATION, this));
        PlayStartAnimation();
    }

    public override void OnEnd()
    {
        if (!m_SkipEndAnimation)
        {
            PlayAnimation(m_EndAnimation, null);
        }
        m_SkipEndAnimation = false;
        m_EndAnimationSpeedMultiplier = 1f;
        base.OnEnd();
    }
    #endregion

    #region Protected Methods
    protected virtual void PlayStartAnimation()
    {
        if (!PlayAnimation(m_StartAnimation, PlayLoopAnimation))
        {
            PlayLoopAnimation();
        }
    }

    /// <summary>
    /// A state without a looping clip is done after its loop clip, and moves on to its end state.
    /// </summary>
    protected virtual void PlayLoopAnimation()
    {
        if (m_LoopAnimation != null && m_LoopAnimation.m_Loop)
        {
            PlayAnimation(m_LoopAnimation, null);
        }
        else if (!PlayAnimation(m_LoopAnimation, OnLoopAnimationDone))
        {
            OnLoopAnimationDone();
        }
    }

    protected virtual void OnLoopAnimationDone()
    {
        m_IsDone = true;
    }

    protected bool PlayAnimation(AnimationDataController.PlayerAnimationData animation, System.Action onDone)
    {
        if (animation == null || string.IsNullOrEmpty(animation.m_AnimationName) || MorbotContext == null || MorbotContext.AnimationController == null)
        {
            return false;
        }

        animation.m_AnimationSpeedMultiplier = m_EndAnimationSpeedMultiplier;
        MorbotContext.AnimationController.PlayAnimation(animation, onDone, true);
        return true;
    }
    #endregion
}
