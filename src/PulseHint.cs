using DG.Tweening;
using UnityEngine;

/// <summary>
/// Draws the eye to an object by pulsing its scale around InitialScale. One pulse grows the object
/// and brings it back; IsLooping repeats the pulse m_LoopCount times, IsInfiniteLooping until
/// StopHint.
/// </summary>
public class PulseHint : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected float m_PulseScaleFactor = 1.15f;
    [SerializeField]
    protected float m_PulseDuration = 0.4f;
    [SerializeField]
    protected int m_LoopCount = 3;

    protected Vector3 m_InitialScale = Vector3.one;
    protected bool m_IsLooping;
    protected bool m_IsInfiniteLooping;
    protected Tweener m_Tweener;

    #endregion

    #region Properties

    /// <summary>
    /// The scale the object pulses around and goes back to when the hint stops.
    /// </summary>
    public Vector3 InitialScale
    {
        get { return m_InitialScale; }
        set { m_InitialScale = value; }
    }

    public bool IsLooping
    {
        get { return m_IsLooping; }
        set { m_IsLooping = value; }
    }

    public bool IsInfiniteLooping
    {
        get { return m_IsInfiniteLooping; }
        set { m_IsInfiniteLooping = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected void OnDestroy()
    {
        KillTween();
    }

    #endregion

    #region Public Methods

    public void StartHint()
    {
        KillTween();
        transform.localScale = m_InitialScale;

        // A pulse is out and back, so each pulse is two yoyo loops.
        int loops = 2;
        if (m_IsLooping)
        {
            loops = m_IsInfiniteLooping ? -1 : m_LoopCount * 2;
        }

        m_Tweener = transform.DOScale(m_InitialScale * m_PulseScaleFactor, m_PulseDuration)
            .SetEase(Ease.InOutQuad)
            .SetLoops(loops, LoopType.Yoyo)
            .OnComplete(OnHintCompleted);
    }

    public void StopHint()
    {
        if (m_Tweener == null)
        {
            return;
        }

        KillTween();
        transform.localScale = m_InitialScale;
    }

    #endregion

    #region Private Methods

    private void OnHintCompleted()
    {
        m_Tweener = null;
        transform.localScale = m_InitialScale;
    }

    private void KillTween()
    {
        if (m_Tweener != null)
        {
            Tweener tweener = m_Tweener;
            m_Tweener = null;
            tweener.Kill(false);
        }
    }

    #endregion
}
