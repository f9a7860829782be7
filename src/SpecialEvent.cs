/*
 * Base for a special event that plays an intro scene and reports its stages through delegates.
 * PlayIntro calls SetSpeedMultiplier with zero, builds an off-screen intro unit with three
 * civilians, creates intro panels aimed above it and plays the intro controller. When the panels
 * finish, OnIntroPanelsDone returns the civilians, cleans up the unit and raises the intro-end
 * delegate. Begin raises the begin delegate and subscribes to speed changes until OnEnd
 * unsubscribes. Subclasses override the empty hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpecialEvent : MonoBehaviour
{
    public Action<SpecialEvent> m_OnSpecialEventBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventEndDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventIntroBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventIntroEndDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventOutroBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventOutroEndDelegate = null;

    [SerializeField]
    protected SpecialEventIntroController m_SpecialEventIntroController = null;

    protected IntroPanelController m_IntroPanelController;
    protected IntroUnitData m_IntroUnitData;
    protected List<CivilianContext> m_Civilians = new List<CivilianContext>();

    #region MonoBehaviour
    public virtual void OnDestroy()
    {
        // Unsubscribes only while a SpeedController instance exists.
        if (SpeedController.IsInstanceNull == false)
        {
            SpeedController.Instance.m_OnSpeedChange -= OnSpeedMultiplierChanged;
        }

        m_OnSpecialEventBeginDelegate = null;
        m_OnSpecialEventEndDelegate = null;

        m_OnSpecialEventIntroBeginDelegate = null;
        m_OnSpecialEventIntroEndDelegate = null;

        m_OnSpecialEventOutroBeginDelegate = null;
        m_OnSpecialEventOutroEndDelegate = null;
    }
    #endregion

    #region Public Methods

    public virtual void Init()
    {

    }

    public virtual void PlayIntro()
    {
        // Without an intro controller nothing is shown, and the intro-end delegate is never
        // raised.
        if (m_SpecialEventIntroController != null)
        {
            SpeedController.Instance.SetSpeedMultiplier(0, 0, Ease.InOutQuad, true);

            // This must be set before CreateIntroUnit, which creates the panels on it.
            // CreateIntroUnit must in turn run before AddIntroCivilians, which reads the unit it
            // stores.
            m_IntroPanelController = GamePlayContext.Instance.IntroPanelController;
            CreateIntroUnit();
            AddIntroCivilians();

            m_IntroPanelController.StartIntro(OnIntroPanelsDone);
            // Uses the first target, which is the single position added in CreateIntroUnit.
            m_SpecialEventIntroController.transform.position = m_IntroPanelController.Targets[0];

            m_SpecialEventIntroController.Play();
        }
    }

    public virtual void Begin()
    {
        m_OnSpecialEventBeginDelegate.SafeInvoke(this);

        SpeedController.Instance.m_OnSpeedChange += OnSpeedMultiplierChanged;
    }

    public virtual void OnFirstUnitAppeared(Unit unit)
    {

    }

    public virtual void OnCharacterChangeLane(GameEnums.eLane activatedLaneType)
    {
        
    }


    #endregion

    #region Protected Methods

    protected virtual void CreateIntroUnit()
    {
        SequenceData sequenceData = new SequenceData();

        UnitData unitData = new UnitData();
        unitData.Init(sequenceData);
        sequenceData.AddUnitData(unitData);

        List<Vector3> targetPositions = new List<Vector3>();

        //Create unit far outside of the screen, so that, we can use it on the Intro Event Scene
        Vector3 introUnitPosition = new Vector3(0, 3000, 0);
        IntroUnitData newIntroUnitData = new IntroUnitData(unitData, transform, introUnitPosition);
        newIntroUnitData.Init();

        //Time to add civilians to Unit
        Vector3 unitPosition = newIntroUnitData.Unit.TopLowCivilianAnchor.position;

        // With the unit at y 3000, the panel target sits 200 above it at y 3200, over the civilian
        // anchor's x.
        Vector3 targetPosition = new Vector3(unitPosition.x, introUnitPosition.y + 200, introUnitPosition.z);

        targetPositions.Add(targetPosition);

        m_IntroUnitData = newIntroUnitData;
        m_IntroPanelController.CreateIntroPanels(targetPositions, transform);
    }

    protected virtual void AddIntroCivilians()
    {
        Unit unit = m_IntroUnitData.Unit;

        // The three civilians are spread around the anchor: index 0, 1 and 2 give x offsets of
        // -100, 0 and +100.
        for (int index = 0; index < 3; index++)
        {
            CivilianContext civilian = SequencePoolController.Instance.GetNextAvailableCivilian();
            civilian.Init(false, eCivilianStateId.HELP, unit.UnitData);
civilian.HideHint(true);
            civilian.transform.localScale = unit.TopLowCivilianAnchor.localScale;
            civilian.transform.position = unit.TopLowCivilianAnchor.position;
            civilian.transform.position = new Vector3(civilian.transform.position.x + ((index * 100.0f) - 100), civilian.transform.position.y, civilian.transform.position.z);

            m_Civilians.Add(civilian);
        }
    }

    protected void OnIntroPanelsDone()
    {
        // Civilians go back to the pool before the unit they were initialised with is cleaned up.
        for (int index = 0; index < m_Civilians.Count; index++)
        {
            m_Civilians[index].ReturnToPool();
        }

        m_Civilians.Clear();
        m_IntroUnitData.CleanUp();
        m_IntroUnitData = null;
        m_SpecialEventIntroController.Stop();
        OnIntroEnd();
    }

    protected virtual void OnIntroEnd()
    {
        m_OnSpecialEventIntroEndDelegate.SafeInvoke(this);
    }

    protected virtual void OnEnd()
    {
        m_OnSpecialEventEndDelegate.SafeInvoke(this);
        SpeedController.Instance.m_OnSpeedChange -= OnSpeedMultiplierChanged;
    }

    protected virtual void OnOutroEnd()
    {
        m_OnSpecialEventOutroEndDelegate.SafeInvoke(this);
    }

    /// <summary>
    /// Empty hook, called with the new multiplier while the event is between Begin and OnEnd.
    /// </summary>
    protected virtual void OnSpeedMultiplierChanged(float newSpeedMultiplier)
    {
    }
    #endregion
}
