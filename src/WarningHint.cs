/*
 * Pulses a warning sprite's alpha between 1 and 0.3, each fade lasting 0.5 s, until Stop fades it
 * to 0. Each finished fade starts the next one in the opposite direction. Init makes the sprite
 * fully transparent.
 */
using UnityEngine;
using DG.Tweening;

public class WarningHint : MonoBehaviour
{
    protected const float MIN_ALPHA = 0.3f;

    [SerializeField] protected AlriLix m_WarningSprite;

    protected bool m_IsPlaying;
    protected bool m_Stopping;
    protected float m_CurrentRatio;

    protected Tweener m_Tweener;

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
    }

    #region Public

    public void Init()
    {
        Color color = m_WarningSprite.MeshRenderer.material.color;
        m_WarningSprite.MeshRenderer.material.color = new Color(color.r, color.g, color.b, 0);
    }

    public void Play()
    {
        // Play also restarts a hint that is still fading out after Stop.
        if (!m_IsPlaying || m_Stopping)
        {
            m_IsPlaying = true;
            m_Stopping = false;
            AnimateHint(true);
        }
    }

    public void Stop()
    {
        if (m_IsPlaying)
        {
            m_Stopping = true;
            if (m_Tweener != null)
            {
                m_Tweener.Kill(false);
            }
            AnimateHint(false);
        }
    }
    #endregion

    #region Protected

    protected void AnimateHint(bool isShown)
    {
        float alpha = 0;
        // While stopping, the target alpha is 0, whatever isShown says.
        if (!m_Stopping)
        {
            alpha = (isShown) ? 1 : MIN_ALPHA;
        }

        if (m_Tweener != null)
        {
            m_Tweener.Kill(false);
        }

        Tweener tweener = m_WarningSprite.MeshRenderer.material.DOFade(alpha, 0.5f);
        m_Tweener = tweener;
        // Clears the field only if it still holds this tween, so killing an old tween can't null a
        // newer one.
        tweener.OnKill(() => { if (m_Tweener == tweener) { m_Tweener = null; } });

        if (m_Stopping) {
            m_Tweener.OnComplete(OnHintCompleted);
        }
        else {
            m_Tweener.OnComplete(() => { AnimateHint(!isShown); });
        }
    }

    protected virtual void OnHintCompleted()
    {
        // Both flags drop only once the fade to 0 has completed, so IsPlaying stays true during
        // it.
        m_IsPlaying = false;
        m_Stopping = false;
    }
    #endregion

}
