/*
 * Fades its renderer's material alpha: Show and Hide call FadeTo, which starts from the current
 * alpha and resets the clock, and Update lerps each frame until the ratio reaches one, so a fade
 * begun midway continues from the alpha already reached.
 */
using UnityEngine;

/// <summary>
/// Fades the alpha of its renderer's material in (Show) or out (Hide) over a duration.
/// </summary>
public class MaterialFadeComponent : MonoBehaviour
{
    #region Members

    // Alpha of the material when shown.
    [SerializeField]
    protected float m_ShownAlpha = 1f;

    protected Material m_Material;
    protected float m_FromAlpha;
    protected float m_ToAlpha;
    protected float m_Duration;
    protected float m_Time;
    protected bool m_IsFading;

    #endregion

    #region Unity Life Cycle

    protected virtual void Update()
    {
        if (m_IsFading)
        {
            m_Time += Time.deltaTime;
            // A zero duration jumps straight to the target; with a duration of 0.5 seconds and
            // 0.25 elapsed, the ratio is 0.5, halfway.
            float ratio = m_Duration > 0f ? Mathf.Clamp01(m_Time / m_Duration) : 1f;
            SetAlpha(Mathf.Lerp(m_FromAlpha, m_ToAlpha, ratio));
            m_IsFading = ratio < 1f;
        }
    }

    #endregion

    #region Public Methods

    public void Show(float duration)
    {
        FadeTo(m_ShownAlpha, duration);
    }

    public void Hide(float duration)
    {
        FadeTo(0f, duration);
    }

    #endregion

    #region Protected Methods

    protected void FadeTo(float alpha, float duration)
    {
        if (m_Material == null)
        {
            // Fetched on the first fade, so it is set before Update ever calls SetAlpha.
            m_Material = GetComponent<Renderer>().material;
        }
        m_FromAlpha = m_Material.color.a;
        m_ToAlpha = alpha;
        m_Duration = duration;
        m_Time = 0f;
        m_IsFading = true;
    }

    protected void SetAlpha(float alpha)
    {
        Color color = m_Material.color;
        color.a = alpha;
        m_Material.color = color;
    }

    #endregion
}
