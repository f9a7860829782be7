/*
 * Fades one renderer's material between transparent and m_FullColor's alpha with DOTween;
 * Initialize must run first, since it gives the renderer its own material copy and starts it at
 * alpha 0.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Controls the alpha of the panels.
/// </summary>
public class IntroFadeController : MonoBehaviour
{
    [SerializeField]
    protected Renderer m_Renderer;
    [SerializeField]
    protected Color m_FullColor;

    public void Initialize()
    {
        m_Renderer.material = new Material(m_Renderer.material);

        Color transparentColor = m_FullColor;
        transparentColor.a = 0;

        m_Renderer.material.color = transparentColor;
    }

    public void FadeIn(float duration)
    {
        m_Renderer.material.DOFade(m_FullColor.a, duration);
    }

    public void FadeOut(float duration)
    {
        m_Renderer.material.DOFade(0, duration);
    }
}
