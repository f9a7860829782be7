/*
 * Drives an energy meter from the collectable counter. A coroutine eases a visual ratio toward the
 * counter divided by the maximum count, and writes it to a fill property on a per-panel copy of
 * the meter material. When the visual ratio reaches full during PLAY and the character is not in
 * special mode, the panel enters a full state once: it starts an endless color flash, plays a
 * burning particle effect, tweens to the expanded size and fires the OnMeterFull callback.
 * OnCharacterInSpecialMode then starts counter depletion, and OnSpecialDone clears everything back
 * to normal size. Pooled trails fly from pickups to the meter while it is nearly empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using ObjectPool;

public class MeterUIPanel : UIButtonPanel
{
    #region Class Variables

    protected const string METER_COLORATION_LOOP_ANIM_ID = "MeterColorationLoop";
    protected const string METER_FILL_ANIM_ID = "MeterFillAnim";
    protected const string METER_FULL_ANIM_ID = "MeterFullAnim";
    protected const float METER_FILL_SPEED = 0.5f;
    protected const float METER_FULL_VALUE = 1.0f;
    protected const float METER_EMPTY_VALUE = 0.0f;
    protected const string METER_FILL_PROPERTY = "_PositionRight";
    protected const float METER_ANIMATION_DURATION = 0.5f;

    #region EDITOR_VARIABLES
    [SerializeField]
    protected Renderer m_MeterRenderer;
    [SerializeField]
    protected Material m_MeterMaterial;
    [SerializeField]
    protected AlriLix m_ButtonSprite;
    [SerializeField]
    protected Color m_FlashColor;

    [SerializeField]
    protected Color m_InitialColor = Color.white;

    [SerializeField]
    protected ParticleSystem m_BurningMeter;

    [Header("Meter Expanding Parameters")]
    [SerializeField]
    protected float m_MeterSizeTransitionDuration = 1.0f;

    [SerializeField]
    protected Transform m_MeterContainerTransform;

    [SerializeField]
    protected Vector3 m_NormalSizeScale = new Vector3(1.0f, 1.0f, 1.0f);

    [SerializeField]
    protected Vector3 m_ExpandedSizeScale = new Vector3(1.5f, 2.0F, 1.0f);

    [Header("Energon Trail Parameters")]
    [SerializeField]
    private float m_MovementDuration = 1.0f;
    [SerializeField]
    private Ease m_XEaseType = Ease.Linear;
    [SerializeField]
    private Ease m_YEaseType = Ease.Linear;
    /// <summary>
    /// Trails spawn only while the visual ratio is below this value, 0.15 by default.
    /// </summary>
    [SerializeField]
    private float m_MeterRatioToSpawnTrail = 0.15f;
    // the Energon trail script
    [SerializeField]
    protected EnergonToMeterTrail m_EnergonTrail;
    // the Energon destination
    [SerializeField]
    private Transform m_EnergonTrailDestination;


    #endregion

    #region Action callbacks 
    protected Action m_OnMeterFull;
    #endregion

    /// <summary>
    /// Animated copy of the counter ratio that lags the real value. The shader, the full check and
    /// trail spawning all read this value.
    /// </summary>
    protected float m_CurrentVisualRatio;

    /// <summary>
    /// Set once the fill sequence has run, so that sequence runs only once per fill; cleared in
    /// OnSpecialDone.
    /// </summary>
    protected bool m_IsFull;

    protected bool m_TransformationActivated;

    protected Color m_CurrentColor;

    protected Color m_NextColor;

    /// <summary>
    /// Chooses the direction of the next flash pass and is flipped after each half-second color
    /// pass.
    /// </summary>
    protected bool m_SwitchColor;


    protected WaitIfPaused m_WaitForEndOfFrame = new WaitIfPaused(true);


    protected Pool<PoolableObject> m_EnergonTrailPool;

    #region Tweeners
    protected Tweener m_ScaleTweener;
    #endregion

    // The loop Coroutine
    protected Coroutine m_UpdateVisualCoroutine;

    // The divider used to space Energon trail spawn 
    protected float m_EnergonTrailSpawnDivider = 1.0f;

    // The character depletion time
    protected float m_MeterDepletionTime;

    // Default properties
    protected bool m_IsMeterInitialized = false;


    #endregion

    #region Properties
    public float CurrentRatio
    {
        get { return m_CurrentVisualRatio; }
    }
    public System.Action OnMeterFull
    {
        set { m_OnMeterFull = value; }
    }

    /// <summary>
    /// Reports a mode only on exact scale matches, within the tiny float error that Unity's Vector3
    /// equality allows. Any scale in between, such as mid-tween, reads as TRANSITIONNING.
    /// </summary>
    protected MeterUIPanelSizeMode CurrentSizeMode
    {
        get
        {
            if (m_MeterContainerTransform.localScale == m_NormalSizeScale)
            {
                return MeterUIPanelSizeMode.NORMAL;
            }
            else if (m_MeterContainerTransform.localScale == m_ExpandedSizeScale)
            {
                return MeterUIPanelSizeMode.EXPANDED;
            }
            return MeterUIPanelSizeMode.TRANSITIONNING;
        }
    }
    #endregion

    #region Mono implementation
    /// <summary>
    /// Destroys the trail pool if it was built and drops the full-meter callback, so no handler
    /// outlives the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_EnergonTrailPool != null)
        {
            m_EnergonTrailPool.Destroy(true);

            m_EnergonTrailPool = null;
        }

        m_OnMeterFull = null;
    }
    #endregion
    #region Class Methods

    public void InitializePowerMeter()
    {
        // The first call builds the material copy, the trail pool and the quality-based divider,
        // and zeroes the counter. Later calls keep those and only resync the visual ratio to the
        // counter without animating, then restart the coroutine.
        if (!m_IsMeterInitialized)
        {
            m_IsMeterInitialized = true;

            // A new Material copies the assigned one, so fill and color changes stay on this panel
            // instead of the shared asset.
            m_MeterMaterial = new Material(m_MeterMaterial);
            m_MeterRenderer.sharedMaterial = m_MeterMaterial;
            m_MeterMaterial.SetFloat(METER_FILL_PROPERTY, 0.0f);

            m_IsFull = false;

            // Build the Energon Trail Pool
            m_EnergonTrailPool = new Pool<PoolableObject>(8, m_EnergonTrail.gameObject, this.transform);

            CollectableCounter.Instance.Set(0);
            m_CurrentVisualRatio = 0.0f;
            OnValueToUpdate(m_CurrentVisualRatio);

            m_UpdateVisualCoroutine = StartCoroutine(UpdateVisual());
            SetEnergonTrailDivider();
        }
        else
        {
            // Stop the update coroutine so it can be started again
            if (m_UpdateVisualCoroutine != null)
            {
                StopCoroutine(m_UpdateVisualCoroutine);
            }

            m_CurrentVisualRatio = CollectableCounter.Instance.Counter / GameConstants.MAXIMUM_ENERGON_COUNT;
            OnValueToUpdate(m_CurrentVisualRatio);

            m_UpdateVisualCoroutine = StartCoroutine(UpdateVisual());
        }
    }

    /// <summary>
    /// Runs for the panel's life, one step per yield. Filling moves at 0.2 times the gap but never
    /// below 0.2, doubled, so for any gap up to 1 it gains 0.4 per second and goes from empty to
    /// full in 2.5 s. Depleting has a floor of 0.3, losing 0.3 per second for gaps up to 1.5.
    /// </summary>
    IEnumerator UpdateVisual()
    {
        float fillOrDepleteSpeed = 0.2f;
        float energonRatio = 0;
        while (true)
        {
            energonRatio = CollectableCounter.Instance.Counter / GameConstants.MAXIMUM_ENERGON_COUNT;
            // Exact match: an approximate one could stop the meter just short of full.
            if (energonRatio == m_CurrentVisualRatio)
            {
                yield return m_WaitForEndOfFrame;
                continue;
            }
            else if (energonRatio >= m_CurrentVisualRatio)
            {
                fillOrDepleteSpeed = Mathf.Max(0.2f * Mathf.Abs(energonRatio - m_CurrentVisualRatio), 0.2f);
                // Min and Max clamp the step onto the target, so the ratio lands exactly on it and
                // no frame overshoots.
                m_CurrentVisualRatio = Mathf.Min(m_CurrentVisualRatio + Time.deltaTime * fillOrDepleteSpeed * 2, energonRatio);
            }
            else
            {
                fillOrDepleteSpeed = Mathf.Max(0.2f * Mathf.Abs(energonRatio - m_CurrentVisualRatio), 0.3f);
                m_CurrentVisualRatio = Mathf.Max(m_CurrentVisualRatio - Time.deltaTime * fillOrDepleteSpeed, energonRatio);
            }
            OnValueToUpdate(m_CurrentVisualRatio);

			// Both character checks guard the dereference below; the PLAY test reads the gameplay
			// context's own state.
			if (GamePlayContext.Instance.CurrentCharacter != null && 
				GamePlayContext.Instance.CurrentCharacter.CurrentState != null &&
				GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY)
			{
	            // Runs every frame while the meter reads full, but OnMeterFilled's m_IsFull guard
	            // lets only the first pass do anything.
	            if (m_CurrentVisualRatio >= METER_FULL_VALUE &&
	                GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId != eCharacterStateId.SPECIAL_MODE)
	            {
	                OnMeterFillComplete();
	            }
			}
			else
			{
				// Outside PLAY this waits a frame and continues, skipping the full-meter check.
				yield return m_WaitForEndOfFrame;
				continue;
			}

            yield return m_WaitForEndOfFrame;
        }
    }

    /// <summary>
    /// HIGH_END spawns a trail on every pickup, MID_END on every second and LOW_END on every third.
    /// Any other level keeps the current divider, 1 by default.
    /// </summary>
    protected void SetEnergonTrailDivider()
    {
        switch (ToggableGFX.GetQualityLevel())
        {
            case ToggableGFX.eLevel.HIGH_END:
                m_EnergonTrailSpawnDivider = 1.0f;
                break;

            case ToggableGFX.eLevel.MID_END:
                m_EnergonTrailSpawnDivider = 2.0f;
                break;

            case ToggableGFX.eLevel.LOW_END:
                m_EnergonTrailSpawnDivider = 3.0f;
                break;
        }
    }

    /// <summary>
    /// Passes the time stored by OnMeterFilled; before any fill this is still the field's default
    /// of zero.
    /// </summary>
    public void OnCharacterInSpecialMode()
    {
        m_TransformationActivated = true;
        CollectableCounter.Instance.StartMeterDepletion(m_MeterDepletionTime);
    }

    /// <summary>
    /// Stops the flash loop by its iTween name before the color reset, so no later color update
    /// overwrites m_InitialColor.
    /// </summary>
    public void OnSpecialDone()
    {
        iTween.StopByName(METER_COLORATION_LOOP_ANIM_ID);

        m_IsFull = false;
        m_TransformationActivated = false;

        m_MeterMaterial.color = m_InitialColor;

        m_BurningMeter.Stop();

        ChangeSizeMode(MeterUIPanelSizeMode.NORMAL);
    }

    /// <summary>
    /// Changes the size mode smoothly towards the passed in one.
    /// </summary>
    public void ChangeSizeMode(MeterUIPanelSizeMode newSizeMode)
    {
        // A request for TRANSITIONNING matches no case and does nothing. A request made mid-tween
        // always passes this check and replaces the running tween.
        if (CurrentSizeMode == newSizeMode)
        {
            // Don't proceed if already in the target state, security check
            return;
        }
        
        switch (newSizeMode)
        {
            case MeterUIPanelSizeMode.NORMAL:
                ChangeToNormalSizeMode();
                break;
            case MeterUIPanelSizeMode.EXPANDED:
                ChangeToExpandedSizeMode();
                break;
        }
    }



    public void SpawnEnergonTrail(Vector3 startPosition, float energonValue = 1)
    {
        // Uses the lagging visual ratio, so trails stop once the displayed fill reaches the
        // threshold.
        if (this.CurrentRatio >= m_MeterRatioToSpawnTrail)
        {
            return;
        }

        // The first pickup always spawns a trail; after that only counts divisible by the divider
        // do, e.g. a divider of 3 gives pickups 1, 3, 6 and 9.
        if (Energon.m_CurrentPickUpCount != 1
            && Energon.m_CurrentPickUpCount % m_EnergonTrailSpawnDivider != 0)
        {
            return;
        }

        // Needs the pool built by InitializePowerMeter; reparenting keeps the trail under this
        // panel.
        var newEnergonTrail = m_EnergonTrailPool.Aquire().GetComponentInChildren<EnergonToMeterTrail>();
        newEnergonTrail.transform.parent = this.transform;

        //Trail is a UI Element so we need to convert position of the Energon from world to a screenpoint then to a camerapoint then to a worldpoint
        //Get the ScreenPoint from the WorldPoint of the Trail.
        Vector3 screenPoint = MiniGameCameraHandler.Instance.GameCamera.WorldToScreenPoint(startPosition);
        //Get the CameraPoint from the ScreenPoint of the Trail.
        Vector3 camPoint = CameraManager.Instance.GUICamera.ScreenToWorldPoint(screenPoint);
        // Overrides the converted depth with a z 2 less than the panel's.
        camPoint.z = this.transform.position.z - 2;

        newEnergonTrail.Initialize(camPoint, m_EnergonTrailDestination.position, m_MovementDuration, m_XEaseType, m_YEaseType, energonValue);
    }

    public override void Show(bool playSFX = true, bool canPause = true)
    {
        CollectableCounter.Instance.UpdateMaxEnergonCount();
        base.Show(playSFX, canPause);
    }

    protected void OnValueToUpdate(float value)
    {
        m_MeterMaterial.SetFloat(METER_FILL_PROPERTY, value);
    }

    protected void OnMeterFillComplete()
    {
        if (m_CurrentVisualRatio >= METER_FULL_VALUE)
        {
            OnMeterFilled();
        }
    }

    protected void OnMeterFilled()
    {
        // This guard makes the whole fill sequence run once, until OnSpecialDone clears m_IsFull.
        if (!m_IsFull)
        {
            AnimateMeter();

            m_IsFull = true;

            // The depletion time comes from a per-character table, with FTUX levels forced to 15.
            // OnCharacterInSpecialMode uses it later.
            m_MeterDepletionTime = GameConstants.BOT_SPECIAL_MODE_DURATION[GamePlayContext.Instance.CurrentCharacter.CharacterId];
            if (DisasterManager.Instance.CurrentLevelData.GameType == GameEnums.eGameType.FTUX)
            {
                m_MeterDepletionTime = 15;
            }

            m_BurningMeter.Play();

            ChangeSizeMode(MeterUIPanelSizeMode.EXPANDED);

            // Trigger the on Meter Full Action for the UI
            if (m_OnMeterFull != null)
            {
                m_OnMeterFull();
            }
        }
    }

    /// <summary>
    /// Tweens a value from 0 to 1 over 0.5 s. iTween calls OnColorUpdate each step and
    /// OnColorationFinished at the end, by method name on this object, so renaming those methods
    /// stops the flash. The name lets OnSpecialDone stop it.
    /// </summary>
    protected void AnimateMeter()
    {
        // With m_SwitchColor false, a pass goes from the initial color to the flash color; each
        // finish flips the flag, so passes alternate and the meter pulses.
        m_NextColor = m_SwitchColor ? m_InitialColor : m_FlashColor;
        m_CurrentColor = m_SwitchColor ? m_FlashColor : m_InitialColor;

        Hashtable value = new Hashtable();
        value.Add("name", METER_COLORATION_LOOP_ANIM_ID);
        value.Add("from", 0f);
        value.Add("to", 1f);
        value.Add("time", METER_ANIMATION_DURATION);
        value.Add("onupdate", "OnColorUpdate");
        value.Add("oncomplete", "OnColorationFinished");

        iTween.ValueTo(this.gameObject, value);
    }

    protected void OnColorUpdate(float ratio)
    {
        Color newColor = Color.Lerp(m_CurrentColor, m_NextColor, ratio);
        m_MeterMaterial.color = newColor;
    }

    protected void OnColorationFinished()
    {
        m_SwitchColor = !m_SwitchColor;

        // Restarting here makes the flash endless until it is stopped by name.
        AnimateMeter();
    }

    protected override void OnButtonPressedDown()
    {
        // Presses reach the base only between the fill and the start of special mode.
        if (m_IsFull && !m_TransformationActivated)
        {
            base.OnButtonPressedDown();
        }
    }

    protected void ChangeToNormalSizeMode()
    {
        // Killing without completing leaves the scale where it is, so the new tween starts from
        // the current size. OnKill clears the field when a tween ends or is killed.
        if (m_ScaleTweener != null)
        {
            m_ScaleTweener.Kill(false);
        }

        m_ScaleTweener = m_MeterContainerTransform
            .DOScale(m_NormalSizeScale, m_MeterSizeTransitionDuration)
            .OnKill(() => { m_ScaleTweener = null; });
    }
    protected void ChangeToExpandedSizeMode()
    {
        if (m_ScaleTweener != null)
        {
            m_ScaleTweener.Kill(false);
        }

        m_ScaleTweener = m_MeterContainerTransform
            .DOScale(m_ExpandedSizeScale, m_MeterSizeTransitionDuration)
            .OnKill(() => { m_ScaleTweener = null; });
    }
    #endregion

    /// <summary>
    /// TRANSITIONNING is what CurrentSizeMode returns for any scale that matches neither serialized
    /// size.
    /// </summary>
    public enum MeterUIPanelSizeMode
    {
        TRANSITIONNING = 0,
        NORMAL,
        EXPANDED,
    }
}
