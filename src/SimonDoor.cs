using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Door controller for the Simon minigame.
/// </summary>
public class SimonDoor : MonoBehaviour
{
    protected const float DOOR_OPENING_SPEED = 300.0f;
    protected const float MIN_COLORATION_DURATION = 0.2f;
    protected const float MAX_COLORATION_DURATION = 0.8f;


    #region Properties
    /// <summary>
    /// Returns whether or not the door is open and playing its alarm effect.
    /// </summary>
    public bool IsDoorActivated
    {
        // Also stays true after the timer is stopped, when Timer keeps IsStarted set.
        get { return m_DoorTimer.IsStarted; }
    }
    #endregion


    [SerializeField] private List<LensFlare> m_LensFlares = new List<LensFlare>();
    [SerializeField] protected Transform m_Door = null;
    [SerializeField] protected Transform m_OpenedPosition = null;
    [SerializeField] protected Transform m_ClosedPosition = null;
    [SerializeField] protected Transform m_ShutPosition = null;
    [SerializeField] protected Renderer m_RedInterior = null;
    [SerializeField] protected List<Renderer> m_SideLights = null;

    protected Tweener m_ColorationTween = null;
    protected List<Tweener> m_SideTweens = new List<Tweener>();
    protected Timer m_DoorTimer = new Timer(0.0f);
    protected Action m_OnDoorTimerDone = null;
    /// <summary>
    /// Red interior peaks at half alpha, while side lights peak at full alpha.
    /// </summary>
    protected Color m_RedInteriorMaxColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
    protected List<SimonButton> m_Buttons = null;


    protected void Update()
    {
        m_DoorTimer.Update();
    }

    private void OnDestroy()
    {
        m_OnDoorTimerDone = null;
    }

    // - INITIALIZATION ---------------------------------------------------------------------------------------
    public void Initialize(Action onTimerDone, List<SimonButton> buttons)
    {
        m_Buttons = buttons;
        m_OnDoorTimerDone = onTimerDone;

        m_DoorTimer.m_OnDone = OnDoorTimerEnded;
        m_DoorTimer.m_OnUpdate = () =>
        {
            // Ratio runs 0 to 1, so the door slides from open to closed as time runs out.
            m_Door.transform.position = Vector3.Lerp(m_OpenedPosition.position, m_ClosedPosition.position,
                                                     m_DoorTimer.Ratio);
        };
        // Close Door
        m_Door.transform.position = m_ShutPosition.position;


        // Reset red lights colors
        m_RedInterior.material = new Material(m_RedInterior.material);
        // Each renderer gets its own material copy, so fading it does not change other objects
        // sharing the asset.
        m_RedInterior.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // Reset sides lights colors
        for (int i = 0; i < m_SideLights.Count; i++)
        {
            m_SideLights[i].material = new Material(m_SideLights[i].material);
            m_SideLights[i].material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        // Update lens flares color according to the new current color of the lightsin each side of the bug hatch
        UpdateLensFlares(m_SideLights[0].material.color);
    }
    // --------------------------------------------------------------------------------------- INITIALIZATION -


    #region Methods
    // - OPENING AND CLOSING DOOR -----------------------------------------------------------------------------
    /// <summary>
    /// Open the door. This indicates the validation of the Simon level.
    /// </summary>
    public void OpenDoor(Action onOpened)
    {
        AudioManager.Instance.PlaySFX("TRR_WMG_HatchOpen", false, 0.0f, 1.0f);
        // Speed-based, so the time depends on distance at 300 units per second, not a fixed
        // duration.
        m_Door.DOMove(m_OpenedPosition.position, DOOR_OPENING_SPEED).
               SetSpeedBased().
               OnComplete(() => { onOpened.SafeInvoke(); }).
               SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Close the door. Shows the failure state of the Simon level.
    /// </summary>
    /// <param name="onClosed">Delegate called once the door is closed.</param>
    public void CloseDoor(Action onClosed)
    {
        m_Door.DOMove(m_ShutPosition.position, DOOR_OPENING_SPEED).
               SetSpeedBased().
               OnComplete(() => { onClosed.SafeInvoke(); }).
               SetEase(Ease.OutQuad);
    }
    // ----------------------------------------------------------------------------- OPENING AND CLOSING DOOR -

    /// <summary>
    /// Starts the timer triggering the colorations alert and the door closing.
    /// </summary>
    /// <param name="duration">Duration.</param>
    public void StartTimer(float duration)
    {
        // A second call while running is ignored, so the blink chain is never doubled.
        if (!m_DoorTimer.IsStarted)
        {
            m_DoorTimer.Start(duration);

            FlashAlarmLights(MAX_COLORATION_DURATION);
        }
    }

    /// <summary>
    /// Stops the door timer.
    /// </summary>
    public void Stop()
    {
        m_DoorTimer.Stop();
        TurnOffAlarmLights();
        UpdateLensFlares(m_SideLights[0].material.color);
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Called when the timer has ended.
    /// </summary>
    protected void OnDoorTimerEnded()
    {
        for (int i = 0; i < m_Buttons.Count; i++)
        {
            m_Buttons[i].PlayShutterCloseAnimation();
        }
        // Waits 0.4 s so the button shutters start closing before the door slams.
        CoroutineUtils.CoroutineRunner.DelayedInvokation(ShutDoor, 0.4f);
    }

    protected void ShutDoor()
    {
        // Twice the normal speed to make the slam faster than opening.
        m_Door.DOMove(m_ShutPosition.position, 600.0f).
            SetSpeedBased().
               OnComplete(() =>
               {
                   // The lights are only turned off here, after the slam, so they keep blinking
                   // while the door moves.
                   TurnOffAlarmLights();

                   // Loops are stopped after reporting failure, and the close sound plays after
                   // that.
                   m_OnDoorTimerDone.SafeInvoke();
                   AudioManager.Instance.StopAllLoopingSFX();
                   AudioManager.Instance.PlaySFX("TRR_WMG_HatchClose", false, 0.0f, 1.0f);
               });
    }
    #endregion


    #region Sub Methods
    /// <summary>
    /// Speeds up the flash frequency of the red lights.
    /// </summary>
    protected void UpdateInteriorFlashFrequency()
    {
        // Flash time shrinks from 0.8 s to 0.2 s as time runs out; at ratio 0.5 it is 0.5 s.
        FlashAlarmLights(Mathf.Lerp(MAX_COLORATION_DURATION, MIN_COLORATION_DURATION, m_DoorTimer.Ratio));
    }

    /// <summary>
    /// One flash of the red interior, up and back in two yoyo loops of duration; its completion
    /// starts the next flash at a new speed. Side lights restart with each interior flash, so both
    /// stay in step.
    /// </summary>
    protected void FlashAlarmLights(float duration)
    {
        UpdateSideLightsFlashFrequency(duration);

        Tweener colorationTween = m_RedInterior.material.DOColor(m_RedInteriorMaxColor, duration).SetLoops(2, LoopType.Yoyo).
                                                                                            OnComplete(UpdateInteriorFlashFrequency);
        m_ColorationTween = colorationTween;
        // A completed flash is killed after its OnComplete has stored the next one, so only the
        // held flash clears the field.
        colorationTween.OnKill(() => { if (m_ColorationTween == colorationTween) { m_ColorationTween = null; } });
    }

    /// <summary>
    /// Kills the red and side light flashes and turns all the alarm lights off.
    /// </summary>
    protected void TurnOffAlarmLights()
    {
        if (m_ColorationTween != null)
        {
            m_ColorationTween.Kill();
        }
        for (int i = 0; i < m_SideTweens.Count; i++)
        {
            if (m_SideTweens[i] != null)
            {
                m_SideTweens[i].Kill();
            }
            m_SideTweens[i] = null;
            m_SideLights[i].material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        m_RedInterior.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    /// <summary>
    /// Updates the alarm lights flashing frequency.
    /// </summary>
    /// <param name="duration">New duration of the side lights blinking.</param>
    protected void UpdateSideLightsFlashFrequency(float duration)
    {
        for (int i = 0; i < m_SideLights.Count; i++)
        {
            // Each side light gets its own tween, but only light 0 drives the flares.
            Tweener tween = m_SideLights[i].material.DOColor(new Color(1.0f, 1.0f, 1.0f, 1.0f), duration).SetLoops(2, LoopType.Yoyo).OnUpdate(() =>
                                                               {
                                                                   UpdateLensFlares(m_SideLights[0].material.color);
                                                               });
            // The tween list grows on the first pass and is reused after, one slot per light.
            if (m_SideTweens.Count <= i)
            {
                m_SideTweens.Add(tween);
            }
            else
            {
                if (m_SideTweens[i] != null)
                {
                    // The old tween is killed so two tweens never fight over the same material.
                    m_SideTweens[i].Kill();
                }
                m_SideTweens[i] = null;
                m_SideTweens[i] = tween;
            }
        }
    }

    private void UpdateLensFlares(Color newColor)
    {
        for (int i = 0; i < m_LensFlares.Count; i++)
        {
            float alpha = newColor.a;
            m_LensFlares[i].color = new Color(alpha, alpha, alpha);
        }
    }
    #endregion
}
