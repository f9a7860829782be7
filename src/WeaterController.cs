/*
 * A scene singleton, found on first use, that controls the weather effects. It starts and stops
 * light and heavy rain particles, slides the heavy-rain anchor along x, and fades the alpha of a
 * darkening overlay's material, using DOTween for the slide and the fade. Awake starts from a
 * clear state by fading the overlay to 0 over 0.1 s and stopping heavy rain. Each tween method
 * keeps one tween and one completion callback of its kind.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class WeaterController : MonoBehaviour
{
    [SerializeField]
    protected ParticleSystem m_LightRain = null;

    [SerializeField]
    protected ParticleSystem m_HeavyRain = null;

    [SerializeField]
    protected GameObject m_HeavyRainAnchor = null;

    [SerializeField]
    protected GameObject m_Darken = null;

    protected Action m_OnMoveDone;
    protected Action m_OnUpdateDarkenDone;

    protected Tweener m_DarkTweener;
    protected Tweener m_RainTweener;

    static WeaterController m_Instance = null;

    #region MonoBehaviour

    public static WeaterController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.FindObjectOfType<WeaterController>();
            }

            return m_Instance;
        }
    }

    protected virtual void Awake()
    {
        UpdateDarken(0, 0.1f);

        StopHeavyRain();
    }

    void OnDestroy()
    {
        m_OnMoveDone = null;
        m_OnUpdateDarkenDone = null;
    }

    #endregion

    #region Public Methods
    public virtual void StartLightRain()
    {
        m_LightRain.Play();
    }

    public virtual void StopLightRain()
    {
        m_LightRain.Stop();
    }

    public virtual void StartHeavyRain()
    {
        m_HeavyRain.Play();
    }

    public virtual void StopHeavyRain()
    {
        m_HeavyRain.Stop();
    }

    public virtual void UpdateDarken(float alpha, float time, Action onDone = null)
    {
        // The callback is replaced before the old tween is killed, and a killed tween does not
        // complete, so only the latest caller's callback runs.
        m_OnUpdateDarkenDone = onDone;

        if (m_DarkTweener != null)
        {
            m_DarkTweener.Kill();
        }

        // Renderer.material gives this renderer its own material instance, and that instance is
        // what the fade changes.
        m_DarkTweener = m_Darken.GetComponent<Renderer>().material.DOFade(alpha, time).SetEase(Ease.InOutQuad).OnComplete(OnUpdateDarkenDone);
    }

    public virtual void MoveHeavyRain(float positionX, float time, Action onDone = null)
    {
        m_OnMoveDone = onDone;

        if (m_RainTweener != null)
        {
            m_RainTweener.Kill();
        }

        // Moves in world space at constant speed, with y and z forced to 0.
        m_RainTweener = m_HeavyRainAnchor.transform.DOMove(new Vector3(positionX, 0, 0), time).SetEase(Ease.Linear).OnComplete(OnMoveDone);
    }

    public virtual void InitHeavyRainPosition(float posX)
    {
        m_HeavyRainAnchor.transform.position = new Vector3(posX, 0, 0);
    }
    #endregion

    #region Protected Methods

    protected virtual void OnMoveDone()
    {
        m_OnMoveDone.SafeInvoke();
    }

    protected virtual void OnUpdateDarkenDone()
    {
        m_OnUpdateDarkenDone.SafeInvoke();
    }
    #endregion
}
