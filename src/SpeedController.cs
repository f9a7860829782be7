using UnityEngine;
using System;

using DG.Tweening;

using CoroutineUtils;

/// <summary>
/// Controls the speed multiplier of Mini Games which require it during their lifecycle.
/// Create it whenever you need it.
/// Only feature right now is change of speed.
/// </summary>
public class SpeedController : MonoBehaviour
{
    private static SpeedController m_Instance = null;

    [ReadOnly]
    [SerializeField]
    protected float m_SpeedMultiplier = 1f;

    public Action<float> m_OnSpeedChange;
    public Action<float> m_OnSpeedChangeDone;

    protected Tweener m_Tweener;

    // PROPERTIES ------------------------------------------------------------
    public static SpeedController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // If none is found, a new GameObject is created. AddComponent runs Awake at once,
                // which assigns m_Instance before the return.
                m_Instance = FindObjectOfType<SpeedController>();
                if (m_Instance == null)
                {
                    GameObject controller = new GameObject("SpeedController");
                    controller.AddComponent<SpeedController>();
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// This checks without creating an instance, so it is usable during shutdown.
    /// </summary>
    public static bool IsInstanceNull { get { return m_Instance == null; } }

    protected float SpeedMultiplier
    {
        get
        {
            return m_SpeedMultiplier;
        }
        set
        {
            // Every write notifies m_OnSpeedChange, so listeners fire on each tween step.
            m_SpeedMultiplier = value;
            if (m_OnSpeedChange != null)
            {
                m_OnSpeedChange(m_SpeedMultiplier);
            }
        }
    }


    protected virtual void Awake()
    {
        // The first instance wins; later ones do not replace it.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    /// <summary>
    /// Unity Callback for when destroying the GameObject.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // This clears the static only when this object is the registered instance.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public virtual float GetSpeedMultiplier()
    {
        return m_SpeedMultiplier;
    }

    public virtual void SetSpeedMultiplier(float multiplier, float transitionSpeed = 10f, Ease easeType = Ease.InOutQuad, bool useTransitionSpeedAsTime = false)
    {
        // Any running transition is killed so two tweens never fight over the value.
        if (m_Tweener != null)
            m_Tweener.Kill();

        // Set the speed immediately
        if (transitionSpeed == 0 && useTransitionSpeedAsTime)
        {
            SpeedMultiplier = multiplier;
            return;
        }

        // When not treated as time, transitionSpeed is units per second. Going from 1 to 2 at the
        // default 10 takes 0.1 s.
        m_Tweener = DOTween.To(x => SpeedMultiplier = x, SpeedMultiplier, multiplier, transitionSpeed)
            .SetEase(easeType)
            .OnComplete(OnChangeSpeedDone)
            .SetSpeedBased(!useTransitionSpeedAsTime)
            .OnKill(() => m_Tweener = null);
    }

    /// <summary>
    /// Sets the SpeedMultiplier directly.
    /// </summary>
    /// <param name="multiplierRatio">Multiplier ratio.</param>
    protected virtual void OnSpeedChange(float multiplierRatio)
    {
        SpeedMultiplier = multiplierRatio;
    }

    /// <summary>
    /// Callback when speed change is done. Informs the listeners of the final speed multiplier.
    /// </summary>
    protected virtual void OnChangeSpeedDone()
    {
        if (m_OnSpeedChangeDone != null)
        {
            // This reports the final value after the tween has completed; it is not raised on an
            // instant set.
            m_OnSpeedChangeDone(m_SpeedMultiplier);
        }
    }
}
