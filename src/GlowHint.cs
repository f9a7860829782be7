/*
 * Fades the glow renderer's material alpha with a DOTween tween. StartHint shows the renderer at
 * alpha 0 and fades to 1 with Yoyo loops: 2 loops go in then out once, and -1 never ends. A
 * finished tween hides the renderer and clears m_Tweener. StopHint, destroy and each new start
 * first kill the running tween, so only one tween drives the material.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Glow behind a button that fades in and out to hint at it. Without IsLooping it glows once;
/// with it, it keeps glowing until StopHint.
/// </summary>
public class GlowHint : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected Renderer m_Glow;
    [SerializeField]
    protected float m_GlowDuration = 0.5f;

    /// <summary>
    /// Read only when StartHint builds the tween, so a change takes effect at the next start.
    /// </summary>
    protected bool m_IsLooping;
    protected Tweener m_Tweener;

    #endregion

    #region Properties

    public bool IsLooping
    {
        get { return m_IsLooping; }
        set { m_IsLooping = value; }
    }

    #endregion

    #region Unity Life Cycle

    protected void Awake()
    {
        if (m_Glow == null)
        {
            m_Glow = GetComponent<Renderer>();
        }

        SetGlowVisible(false);
    }

    protected void OnDestroy()
    {
        KillTween();
    }

    #endregion

    #region Public Methods

    public void StartHint()
    {
        // A second StartHint restarts the fade from alpha 0 instead of adding a tween on the same
        // material.
        KillTween();

        if (m_Glow == null)
        {
            return;
        }

        SetGlowVisible(true);
        SetAlpha(0f);

        // Fade in and out once, or forever while looping.
        m_Tweener = m_Glow.material.DOFade(1f, m_GlowDuration)
            .SetEase(Ease.InOutQuad)
            .SetLoops(m_IsLooping ? -1 : 2, LoopType.Yoyo)
            .OnComplete(OnHintCompleted);
    }

    public void StopHint()
    {
        KillTween();
        SetGlowVisible(false);
    }

    #endregion

    #region Private Methods

    private void OnHintCompleted()
    {
        m_Tweener = null;
        SetGlowVisible(false);
    }

    private void KillTween()
    {
        if (m_Tweener != null)
        {
            // The field is cleared before the kill. Kill(false) does not complete the tween, so
            // OnHintCompleted does not run; StopHint hides the glow itself.
            Tweener tweener = m_Tweener;
            m_Tweener = null;
            tweener.Kill(false);
        }
    }

    private void SetGlowVisible(bool isVisible)
    {
        if (m_Glow != null)
        {
            m_Glow.enabled = isVisible;
        }
    }

    private void SetAlpha(float alpha)
    {
        Color color = m_Glow.material.color;
        color.a = alpha;
        m_Glow.material.color = color;
    }

    #endregion
}
