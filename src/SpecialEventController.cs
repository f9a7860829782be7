/*
 * Loads and runs the level's special events, choosing between a generic special event and a Morbot
 * leader event by play state type. Init instantiates the event prefab for the current city unless
 * the game type is FTUX. PlayIntro wires up and plays the event's intro, and StartSpecialEvent
 * begins it. Each event's begin, end and intro callbacks are relayed through this controller's own
 * delegates. The FirstUnit setter forwards that unit's first appearance to the current event, and
 * the end callback resets the playing state, the current event and the first unit.
 */
using System;
using UnityEngine;
using TelraTia.Extensions;
using UnityEngine.SceneManagement;

public class SpecialEventController : MonoBehaviour
{
    protected const string SPECIAL_EVENT_PREFABS_PATH = "Prefabs/Game/SpecialEvents/SpecialEvent";
    protected const string MORBOT_LEADER_EVENT_PREFABS_PATH = "Prefabs/Game/MorbotLeaderEvents/MorbotLeaderEvent";

    public Action<SpecialEvent> m_OnSpecialEventBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventEndDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventIntroBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventIntroEndDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventOutroBeginDelegate = null;
    public Action<SpecialEvent> m_OnSpecialEventOutroEndDelegate = null;

    protected bool m_IsSpecialEventPlaying;
    protected Unit m_FirstUnit;
    protected SpecialEvent m_SpecialEvent;
    protected SpecialEvent m_MorbotLeaderEvent;
    protected SpecialEvent m_CurrentSpecialEvent;

    protected bool m_ForcedSpecialEvent = false;

    static protected SpecialEventController m_Instance = null;

    #region MonoBehaviour

    /// <summary>
    /// Finds the controller in the scene on first use and caches it. While none exists it returns
    /// null and searches again on the next call.
    /// </summary>
    public static SpecialEventController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.FindObjectOfType<SpecialEventController>();
            }

            return m_Instance;
        }
    }

    private void OnDestroy()
    {
        m_OnSpecialEventBeginDelegate = null;
        m_OnSpecialEventEndDelegate = null;
        m_OnSpecialEventIntroBeginDelegate = null;
        m_OnSpecialEventIntroEndDelegate = null;
        m_OnSpecialEventOutroBeginDelegate = null;
        m_OnSpecialEventOutroEndDelegate = null;
    }

    #endregion
    #region Properties

    public SpecialEvent SpecialEvent
    {
        get { return m_SpecialEvent; }
    }

    public SpecialEvent MorbotLeaderEvent
    {
        get { return m_MorbotLeaderEvent; }
    }

    public SpecialEvent CurrentSpecialEvent
    {
        get { return m_CurrentSpecialEvent; }
    }

    public bool IsPlaying
    {
        get { return m_IsSpecialEventPlaying; }
    }

    public Unit FirstUnit
    {
        get
        {
            return m_FirstUnit;
        }

        set
        {
            m_FirstUnit = value;
            // The value must be non-null, since it is subscribed to at once. The subscription is
            // removed on the unit's first appearance or when the event ends.
            m_FirstUnit.m_OnAppearance += OnFirstUnitAppeared;
        }
    }

    public bool ForcedSpecialEvent
    {
        get { return m_ForcedSpecialEvent; }
        set { m_ForcedSpecialEvent = value; }
    }
    #endregion

    #region Public Methods

    public virtual void Init(GameEnums.ePlayStateType playStateType)
    {
        // FTUX levels load no event, so PlayIntro and StartSpecialEvent must not be called for
        // them.
        if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            LoadSpecialEvent(playStateType);
        }
    }

    public virtual void PlayIntro(GameEnums.ePlayStateType playStateType)
    {
        // Only SPECIAL_EVENT and MORBOT_LEADER are handled, and the matching event must already
        // have been loaded by Init with the same type.
        switch (playStateType)
        {
            case GameEnums.ePlayStateType.SPECIAL_EVENT:
                // Any earlier subscription is removed first, so calling PlayIntro more than once
                // does not add duplicate handlers.
                m_SpecialEvent.m_OnSpecialEventIntroBeginDelegate -= OnIntroBegin;
                m_SpecialEvent.m_OnSpecialEventIntroEndDelegate -= OnIntroEnd;
                m_SpecialEvent.m_OnSpecialEventIntroBeginDelegate += OnIntroBegin;
                m_SpecialEvent.m_OnSpecialEventIntroEndDelegate += OnIntroEnd;
                m_SpecialEvent.PlayIntro();

                m_CurrentSpecialEvent = m_SpecialEvent;
                break;

            case GameEnums.ePlayStateType.MORBOT_LEADER:
                m_MorbotLeaderEvent.m_OnSpecialEventIntroBeginDelegate -= OnIntroBegin;
                m_MorbotLeaderEvent.m_OnSpecialEventIntroEndDelegate -= OnIntroEnd;
                m_MorbotLeaderEvent.m_OnSpecialEventIntroBeginDelegate += OnIntroBegin;
                m_MorbotLeaderEvent.m_OnSpecialEventIntroEndDelegate += OnIntroEnd;
                m_MorbotLeaderEvent.PlayIntro();

                m_CurrentSpecialEvent = m_MorbotLeaderEvent;
                break;
        }
    }

    public virtual void StartSpecialEvent(GameEnums.ePlayStateType playStateType)
    {
        // Set before Begin so that listeners reached through the begin delegate already see
        // IsPlaying as true.
        m_IsSpecialEventPlaying = true;

        switch (playStateType)
        {
            case GameEnums.ePlayStateType.SPECIAL_EVENT:
                m_SpecialEvent.Begin();

                // CurrentSpecialEvent is assigned after Begin, so during the begin callbacks it
                // still holds whatever PlayIntro set.
                m_CurrentSpecialEvent = m_SpecialEvent;
                break;

            case GameEnums.ePlayStateType.MORBOT_LEADER:
                m_MorbotLeaderEvent.Begin();

                m_CurrentSpecialEvent = m_MorbotLeaderEvent;
                break;
        }
    }

    public virtual void OnCharacterChangeLane(GameEnums.eLane activatedLaneType)
    {
        if (m_CurrentSpecialEvent != null && SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType != GameEnums.eGameType.FTUX)
        {
            m_CurrentSpecialEvent.OnCharacterChangeLane(activatedLaneType);
        }
    }
    #endregion

    #region Protected Methods

    protected virtual void LoadSpecialEvent(GameEnums.ePlayStateType playStateType)
    {
        GameEnums.eLevel levelType = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType;

        switch (playStateType)
        {
            case GameEnums.ePlayStateType.SPECIAL_EVENT:
                // Each kind of event is instantiated once and reused on later loads.
                if (m_SpecialEvent == null)
                {
                    // The prefab name is the path prefix followed by the city enum's name as
                    // converted by EnumToAssetName.
                    m_SpecialEvent = Instantiate(Resources.Load<SpecialEvent>(SPECIAL_EVENT_PREFABS_PATH + levelType.ToString().EnumToAssetName()));
                    m_SpecialEvent.transform.parent = this.transform;
                    m_SpecialEvent.transform.localPosition = Vector3.zero;
                    m_SpecialEvent.Init();
                    // Plain assignment replaces any handlers already on the event with this
                    // controller's relays.
                    m_SpecialEvent.m_OnSpecialEventBeginDelegate = OnSpecialEventBegin;
                    m_SpecialEvent.m_OnSpecialEventEndDelegate = OnSpecialEventEnd;
                }
                break;

            case GameEnums.ePlayStateType.MORBOT_LEADER:
                if (m_MorbotLeaderEvent == null)
                {
                    m_MorbotLeaderEvent = Instantiate(Resources.Load<SpecialEvent>(MORBOT_LEADER_EVENT_PREFABS_PATH + levelType.ToString().EnumToAssetName()));
                    m_MorbotLeaderEvent.transform.parent = this.transform;
                    m_MorbotLeaderEvent.transform.localPosition = Vector3.zero;
                    m_MorbotLeaderEvent.Init();
                    m_MorbotLeaderEvent.m_OnSpecialEventBeginDelegate = OnSpecialEventBegin;
                    m_MorbotLeaderEvent.m_OnSpecialEventEndDelegate = OnSpecialEventEnd;
                }
                break;
        }
    }

    protected virtual void OnSpecialEventBegin(SpecialEvent specialEvent)
    {
        m_OnSpecialEventBeginDelegate.SafeInvoke(specialEvent);
    }

    protected virtual void OnFirstUnitAppeared(Unit unit)
    {
        // Unsubscribing first makes this run once per unit. It needs a current event, which
        // PlayIntro or StartSpecialEvent sets.
        m_FirstUnit.m_OnAppearance -= OnFirstUnitAppeared;
        m_CurrentSpecialEvent.OnFirstUnitAppeared(unit);
    }

    protected virtual void OnIntroBegin(SpecialEvent specialEvent)
    {
        m_OnSpecialEventIntroBeginDelegate.SafeInvoke(specialEvent);
    }

    protected virtual void OnIntroEnd(SpecialEvent specialEvent)
    {
        m_OnSpecialEventIntroEndDelegate.SafeInvoke(specialEvent);
    }

    protected virtual void OnSpecialEventEnd(SpecialEvent specialEvent)
    {
        // State is reset before the end delegate is raised, so its listeners see IsPlaying as
        // false and find no current event or first unit.
        m_IsSpecialEventPlaying = false;

        m_CurrentSpecialEvent = null;
        if (m_FirstUnit != null)
        {
            m_FirstUnit.m_OnAppearance -= OnFirstUnitAppeared;
        }
        m_FirstUnit = null;

        m_OnSpecialEventEndDelegate.SafeInvoke(specialEvent);
    }

    /// <summary>
    /// OnOutroBegin and OnOutroEnd relay the outro stages the same way the intro handlers relay the
    /// intro.
    /// </summary>
    protected virtual void OnOutroBegin(SpecialEvent specialEvent)
    {
        m_OnSpecialEventOutroBeginDelegate.SafeInvoke(specialEvent);
    }

    protected virtual void OnOutroEnd(SpecialEvent specialEvent)
    {
        m_OnSpecialEventOutroEndDelegate.SafeInvoke(specialEvent);
    }
    #endregion
}
