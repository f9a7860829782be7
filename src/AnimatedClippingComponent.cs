using System;
using UnityEngine;

/// <summary>
/// Reveals (Show) or clips away (Hide) its renderer's material over a duration by moving the top of
/// the material's visible band (the sprite shaders' "_PositionTop") between 0 (clipped) and 1.
/// </summary>
public class AnimatedClippingComponent : MonoBehaviour
{
    #region Members

    [SerializeField]
    protected string m_ClippingProperty = "_PositionTop";

    protected Material m_Material;
    protected float m_From;
    protected float m_To;
    protected float m_Duration;
    protected float m_Time;
    protected bool m_IsAnimating;
    protected Action m_OnDone;

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        UpdateMaterialReference();
    }

    protected virtual void Update()
    {
        if (m_IsAnimating)
        {
            m_Time += Time.deltaTime;
            float ratio = m_Duration > 0f ? Mathf.Clamp01(m_Time / m_Duration) : 1f;
            m_Material.SetFloat(m_ClippingProperty, Mathf.Lerp(m_From, m_To, ratio));
            if (ratio >= 1f)
            {
                m_IsAnimating = false;
                Action onDone = m_OnDone;
                m_OnDone = null;
                onDone.SafeInvoke();
            }
        }
    }

    #endregion

    #region Public Methods

    public void Show(float duration, Action onDone = null)
    {
        AnimateTo(1f, duration, onDone);
    }

    public void Hide(float duration, Action onDone = null)
    {
        AnimateTo(0f, duration, onDone);
    }

    /// <summary>
    /// Takes the renderer's current material, after it was swapped.
    /// </summary>
    public void UpdateMaterialReference()
    {
        m_Material = GetComponent<Renderer>().material;
    }

    #endregion

    #region Protected Methods

    protected void AnimateTo(float value, float duration, Action onDone)
    {
        m_From = m_Material.HasProperty(m_ClippingProperty) ? m_Material.GetFloat(m_ClippingProperty) : 1f - value;
        m_To = value;
        m_Duration = duration;
        m_Time = 0f;
        m_OnDone = onDone;
        m_IsAnimating = true;
    }

    #endregion
}
