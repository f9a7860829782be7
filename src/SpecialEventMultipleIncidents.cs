/*
 * Runs a timed chain of incidents. Begin arms a pause-aware timer, and each time it fires one
 * random prefab is spawned on a random lane. The spawn count picks the next wait, and once the
 * count is reached the timer hands over to OnEnd. Live incidents are kept in a list so lane and
 * speed changes reach those still present.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A special event made of several incidents (lightning, weather strikes) thrown on random lanes
/// one after another; the event ends a moment after the last one.
/// </summary>
public class SpecialEventMultipleIncidents : SpecialEvent
{
    #region Members
    [Header("Incidents")]
    [SerializeField]
    protected List<Incident> m_IncidentPrefabs = new List<Incident>();
    [SerializeField]
    protected int m_NumberOfIncidents = 5;
    [SerializeField]
    protected float m_FirstIncidentDelay = 2f;
    [SerializeField]
    protected float m_DelayBetweenIncidents = 2.5f;
    [SerializeField]
    protected float m_EndDelay = 3f;

    protected List<Incident> m_Incidents = new List<Incident>();
    protected Timer m_IncidentTimer = new Timer(0f);
    protected int m_SpawnedIncidents;
    #endregion

    #region Unity Life Cycle
    protected virtual void Update()
    {
        m_IncidentTimer.Update();
    }
    #endregion

    #region Public Methods
    public override void Begin()
    {
        base.Begin();

        m_SpawnedIncidents = 0;
        // The pause menu and the fail popup stop the incidents with the run.
        m_IncidentTimer.IsHandlingPauseManager = true;
        m_IncidentTimer.m_OnDone = OnIncidentTimerDone;
        m_IncidentTimer.Start(m_FirstIncidentDelay);
    }

    public override void OnCharacterChangeLane(GameEnums.eLane activatedLaneType)
    {
        base.OnCharacterChangeLane(activatedLaneType);
        for (int i = 0; i < m_Incidents.Count; i++)
        {
            if (m_Incidents[i] != null)
            {
                m_Incidents[i].OnCharacterChangedLane(activatedLaneType);
            }
        }
    }
    #endregion

    #region Protected Methods
    protected virtual void OnIncidentTimerDone()
    {
        if (m_SpawnedIncidents < m_NumberOfIncidents)
        {
            SpawnIncident();
            m_SpawnedIncidents++;
            // With the default values, incidents spawn 2, 4.5, 7, 9.5 and 12 seconds after Begin,
            // and the event ends 3 seconds later, at 15.
            m_IncidentTimer.Start(m_SpawnedIncidents < m_NumberOfIncidents ? m_DelayBetweenIncidents : m_EndDelay);
        }
        else
        {
            // Reached after the end delay, or right after the first delay when the count is zero
            // or less.
            OnEnd();
        }
    }

    protected virtual Incident SpawnIncident()
    {
        Incident prefab = m_IncidentPrefabs[Random.Range(0, m_IncidentPrefabs.Count)];
        Incident incident = Instantiate(prefab);
        incident.transform.parent = transform;

        // The int overload of Range excludes its upper bound, so the result is 0 or 1 and each
        // lane is equally likely.
        GameEnums.eLane lane = (Random.Range(0, 2) == 0) ? GameEnums.eLane.TOP : GameEnums.eLane.BOTTOM;
        incident.Init(MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT),
                      MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT),
                      SpeedController.Instance.GetSpeedMultiplier(), true, lane);

        // Destroyed incidents compare equal to null, so this prunes them and keeps the list from
        // growing. The loops still check for null, since an incident can be destroyed between
        // spawns.
        m_Incidents.RemoveAll(x => x == null);
        m_Incidents.Add(incident);
        return incident;
    }

    protected override void OnEnd()
    {
        // Keeps the timer from firing again once the event has ended, whatever ended it.
        m_IncidentTimer.Stop();
        base.OnEnd();
    }

    protected override void OnSpeedMultiplierChanged(float newSpeedMultiplier)
    {
        base.OnSpeedMultiplierChanged(newSpeedMultiplier);
        // New incidents take their multiplier from SpeedController in Init; this passes a change
        // on to those already running.
        for (int i = 0; i < m_Incidents.Count; i++)
        {
            if (m_Incidents[i] != null)
            {
                m_Incidents[i].SpeedMultiplier = newSpeedMultiplier;
            }
        }
    }
    #endregion
}
