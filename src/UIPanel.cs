using UnityEngine;

/// <summary>
/// A panel that slides between its displayed position and its hidden position
/// (displayed + m_HiddenPositionDiff) over m_AnimationDuration, then reports whether it is hidden.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public delegate void PanelAnimationCompleteDelegate(bool isHidden);

    #region Members

    [SerializeField]
    public float m_AnimationDuration = 0.5f;
    [SerializeField]
    public Vector3 m_HiddenPositionDiff;
    // Positions are read and written in local space unless the panel is set to world space.
    [SerializeField]
    protected bool m_IsLocal = true;
    // Set in the inspector for a panel that starts hidden.
    [SerializeField]
    protected bool m_IsHidden;
    [SerializeField]
    protected AudioClip m_ShowSFX;
    [SerializeField]
    protected AudioClip m_HideSFX;

    protected Vector3 m_DisplayedPosition;
    protected bool m_IsInitialized;
    protected PanelAnimationCompleteDelegate m_PanelAnimationCompleteDelegate;

    protected bool m_IsAnimating;
    protected bool m_AnimationCanPause;
    protected float m_AnimationTime;
    protected float m_CurrentDuration;
    protected Vector3 m_AnimationFrom;
    protected Vector3 m_AnimationTo;

    #endregion

    #region Properties

    public bool IsHidden
    {
        get { return m_IsHidden; }
    }

    /// <summary>
    /// Called with IsHidden each time a show or hide animation completes.
    /// </summary>
    public PanelAnimationCompleteDelegate PanelAnimationComplete
    {
        get { return m_PanelAnimationCompleteDelegate; }
        set { m_PanelAnimationCompleteDelegate = value; }
    }

    protected Vector3 HiddenPosition
    {
        get { return m_DisplayedPosition + m_HiddenPositionDiff; }
    }

    protected Vector3 CurrentPosition
    {
        get { return m_IsLocal ? transform.localPosition : transform.position; }
        set
        {
            if (m_IsLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Start()
    {
        Initialize();
    }

    protected virtual void Update()
    {
        if (!m_IsAnimating)
        {
            return;
        }
        // A pausable animation follows the game's time scale; the others run in real time.
        m_AnimationTime += m_AnimationCanPause ? Time.deltaTime : Time.unscaledDeltaTime;
        float ratio = Mathf.Clamp01(m_AnimationTime / m_CurrentDuration);
        CurrentPosition = Vector3.Lerp(m_AnimationFrom, m_AnimationTo, Mathf.SmoothStep(0f, 1f, ratio));
        if (ratio >= 1f)
        {
            m_IsAnimating = false;
            InterpolationCompleteDelegate(gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        m_PanelAnimationCompleteDelegate = null;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Takes the current position as the displayed one (once); a panel set as hidden moves there.
    /// </summary>
    public virtual void Initialize()
    {
        if (m_IsInitialized)
        {
            return;
        }
        m_IsInitialized = true;
        m_DisplayedPosition = CurrentPosition;
        if (m_IsHidden)
        {
            CurrentPosition = HiddenPosition;
        }
    }

    public virtual void Show(bool playSFX = true, bool canPause = true)
    {
        Initialize();
        m_IsHidden = false;
        if (playSFX && m_ShowSFX != null)
        {
            AudioManager.Instance.PlaySFX(m_ShowSFX);
        }
        Animate(m_DisplayedPosition, m_AnimationDuration, canPause);
    }

    public virtual void Hide(bool playSFX = true, bool canPause = true)
    {
        Hide(m_AnimationDuration, playSFX, canPause);
    }

    public virtual void Hide(float duration, bool playSFX = true, bool canPause = true)
    {
        Initialize();
        m_IsHidden = true;
        if (playSFX && m_HideSFX != null)
        {
            AudioManager.Instance.PlaySFX(m_HideSFX);
        }
        Animate(HiddenPosition, duration, canPause);
    }

    /// <summary>
    /// Moves to the hidden position at once, without completion callback.
    /// </summary>
    public virtual void HideImmediate()
    {
        Initialize();
        m_IsHidden = true;
        m_IsAnimating = false;
        CurrentPosition = HiddenPosition;
    }

    #endregion

    #region Protected Methods

    protected void Animate(Vector3 target, float duration, bool canPause)
    {
        m_AnimationFrom = CurrentPosition;
        m_AnimationTo = target;
        m_AnimationTime = 0f;
        m_CurrentDuration = duration;
        m_AnimationCanPause = canPause;
        if (duration <= 0f)
        {
            m_IsAnimating = false;
            CurrentPosition = target;
            InterpolationCompleteDelegate(gameObject);
        }
        else
        {
            m_IsAnimating = true;
        }
    }

    protected virtual void InterpolationCompleteDelegate(GameObject animatedObject)
    {
        if (m_PanelAnimationCompleteDelegate != null)
        {
            m_PanelAnimationCompleteDelegate(m_IsHidden);
        }
    }

    #endregion
}
