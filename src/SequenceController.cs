/*
 * Scrolls a row of pooled level units leftward and keeps extending it. InitLevel sets up pools,
 * lays out four content-free units starting at the camera's left limit and subscribes to speed
 * changes; Update then moves every spawned unit and registered moving object each frame. Whenever
 * the rightmost unit reports its appearance, one more unit is appended against its right edge, fed
 * from the current SequenceData and switching sequence once that one is used up. The
 * m_ForceEmptyUnits flag chooses between the mission's sequences and a repeating one-unit empty
 * sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class SequenceController : MonoBehaviour
{
    private const int START_EMPTY_UNITS_COUNT = 4;

    private static SequenceController m_Instance = null;

    [SerializeField]
    private float m_BaseSpeed;
    /// <summary>
    /// Starts from the inspector value and is then overwritten by OnSpeedChange; Update moves
    /// nothing while it is zero or negative.
    /// </summary>
    [SerializeField]
    private float m_SpeedMultiplier;

    private GamePlayContext m_GamePlayContext;
    private SequenceData m_CurrentSequenceData;
    private SequenceData m_EmptySequenceData;
    private SequenceData m_PreviousSequenceData;

    /// <summary>
    /// While true, GetNextSequenceData returns the empty sequence, so only content-free units are
    /// spawned.
    /// </summary>
    private bool m_ForceEmptyUnits;

    /// <summary>
    /// Kept in left-to-right order: AddUnit appends each unit at the right edge of the last one and
    /// removals keep the order, so the last element is the rightmost unit.
    /// </summary>
    private List<Unit> m_SpawnedUnits     = new List<Unit>();
    private List<GameObject> m_MovingElements = new List<GameObject>();

    private bool m_ShowSequenceDebugButtons = false;
    public bool m_BladesLaneStarted;
    public bool m_BladesLanesAllDone;
    private SequenceData m_DebugForcedSequenceData;
    private int debugIndex;

    public static SequenceController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<SequenceController>();
            }

            return m_Instance;
        }
    }

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public float BaseSpeed
    {
        get { return m_BaseSpeed; }
    }

    public SequenceData PreviousSequenceData
    {
        get { return m_PreviousSequenceData; }
    }

    public bool BladesLaneStarted
    {
        get { return m_BladesLaneStarted; }
        set { m_BladesLaneStarted = value; }
    }

    public bool BladesLanesAllDone
    {
        get { return m_BladesLanesAllDone; }
        set { m_BladesLanesAllDone = value; }
    }

    void Update()
    {
        if (m_SpeedMultiplier > 0)
        {
            // For example, base speed 5, multiplier 2 and a 0.02 s frame move everything 0.2 units
            // this frame.
            float distToTravel = m_BaseSpeed * m_SpeedMultiplier * Time.deltaTime;

            for (int i = 0; i < m_SpawnedUnits.Count; ++i)
            {
                Unit movedUnit = m_SpawnedUnits[i];
                movedUnit.MoveBy(distToTravel);
                // MoveBy can end with the unit gone from the list, for instance through
                // OnUnitDissapeared; stepping i back makes the unit that shifted into slot i get
                // moved instead of skipped.
                if (i >= m_SpawnedUnits.Count || m_SpawnedUnits[i] != movedUnit)
                {
                    --i;
                }
            }

            for (int i = 0, count = m_MovingElements.Count; i < count; ++i)
            {
                m_MovingElements[i].transform.localPosition -= new Vector3(distToTravel, 0, 0);
            }
        }
    }

    private void OnDestroy()
    {
        if (m_SpawnedUnits != null)
        {
            m_SpawnedUnits.Clear();
            m_SpawnedUnits = null;
        }

        if (m_MovingElements != null)
        {
            m_MovingElements.Clear();
            m_MovingElements = null;
        }

        m_GamePlayContext = null;
        m_CurrentSequenceData = null;
        m_EmptySequenceData = null;
        m_PreviousSequenceData = null;
    }

    /// <summary>
    /// Order matters: the context must be set before CreatePools reads the active mission, and the
    /// empty sequence must exist before FillScreenWithEmptyUnits takes its last unit from it.
    /// </summary>
    public void InitLevel()
    {
        m_GamePlayContext = GamePlayContext.Instance;

        SpeedController.Instance.m_OnSpeedChange += OnSpeedChange;

        CreatePools();
        CreateEmptySequence();
        FillScreenWithEmptyUnits();

        List<GameEnums.ePlayStateType> playStateTypes = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes;
        // Every play state from the current character onward that is MORBOT_LEADER or
        // SPECIAL_EVENT gets its own Init call, so several may be initialised.
        for (int i = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentCharacterIndex; i < playStateTypes.Count; ++i)
        {
            if (playStateTypes[i] == GameEnums.ePlayStateType.MORBOT_LEADER ||
                playStateTypes[i] == GameEnums.ePlayStateType.SPECIAL_EVENT)
            {
                SpecialEventController.Instance.Init(playStateTypes[i]);
            }
        }
    }

    public void ForceEmptySequences()
    {
        m_ForceEmptyUnits = true;
        // A null appearance delegate on the rightmost unit, as after OnUnitAppeared has fired and
        // unsubscribed, means no further unit would be queued by that event, so one is appended
        // here at once to carry the switch.
        if (m_SpawnedUnits.Count > 0 && m_SpawnedUnits[m_SpawnedUnits.Count - 1].m_OnAppearance == null)
        {
            UnitData unitData = null;

            // With the flag just set, this switches to the empty sequence unless it is already
            // current, keeping the sequence being left in m_PreviousSequenceData.
            if (m_CurrentSequenceData.IsCompleted || m_ForceEmptyUnits && m_CurrentSequenceData != m_EmptySequenceData)
            {
                m_PreviousSequenceData = m_CurrentSequenceData;
                m_CurrentSequenceData = GetNextSequenceData();
            }
            unitData = m_CurrentSequenceData.GetNextUnitData();

            AddUnit(unitData);
        }
    }

    public void PlayGamePlaySequences()
    {
        m_ForceEmptyUnits = false;
        if (m_SpawnedUnits.Count > 0 && m_SpawnedUnits[m_SpawnedUnits.Count - 1].m_OnAppearance == null)
        {
            UnitData unitData = null;

            // With the flag cleared the second clause is false, so only a completed sequence is
            // replaced; the one-unit empty sequence is completed once its unit is taken, so it
            // gives way to the mission's next sequence. m_PreviousSequenceData is left unchanged.
            if (m_CurrentSequenceData.IsCompleted || m_ForceEmptyUnits && m_CurrentSequenceData != m_EmptySequenceData)
            {
                m_CurrentSequenceData = GetNextSequenceData();
            }
            unitData = m_CurrentSequenceData.GetNextUnitData();

            AddUnit(unitData);
        }
    }

    public void ClearStage()
    {
        RemoveAllEnergons();
        DestroyAllObstacles();
        RemoveAllHearts();
        RemoveAllCivilians();
    }

    public void RemoveUnseenUnits()
    {
        // Walks from the rightmost unit leftward and stops at the first one still on screen, so
        // only the off-screen tail is culled; index 0 is never checked, so at least one unit
        // remains.
        for (int i = m_SpawnedUnits.Count - 1; i > 0; --i)
        {
            if (!m_SpawnedUnits[i].IsOnScreen())
            {
                m_SpawnedUnits[i].m_OnAppearance -= OnUnitAppeared;
                m_SpawnedUnits[i].m_OnDissapearance -= OnUnitDissapeared;

                m_SpawnedUnits[i].ReturnContentToPool();
                m_SpawnedUnits.RemoveAt(i);
            }
            else
            {
                break;
            }
        }
    }

    public void DestroyObstaclesWithinRangeOfUnit(float range, Transform reference)
    {
        List<PoolableObstacleCollection> obstaclesOnCurrentUnits = GetObstaclesOnCurrentUnits();

        for (int i = 0; i < obstaclesOnCurrentUnits.Count; ++i)
        {
            if (Vector3.Distance(obstaclesOnCurrentUnits[i].transform.position, reference.position) < range)
            {
                obstaclesOnCurrentUnits[i].SelfDestroy();
            }
        }
    }

    public void EnableLane(GameEnums.eLane laneType)
    {
        EnableObjects(laneType);
    }
	/// <summary>
	/// Returns the name of the sequence owning the first unit containing the character, or an empty
	/// string when no unit does or the unit has no sequence, as with the three fill units from
	/// InitLevel.
	/// </summary>
	public string GetCurrentSegmentName()
	{
		Vector3 currentCharacterPosition = GamePlayContext.Instance.CurrentCharacter.transform.position;

		for (int i = 0; i < m_SpawnedUnits.Count; ++i)
		{
			if (m_SpawnedUnits[i].PositionIsInUnit(currentCharacterPosition))
			{
				SequenceData sequenceData = m_SpawnedUnits[i].UnitData.SequenceData;
				return sequenceData != null ? sequenceData.Name : string.Empty;
			}
		}
		return string.Empty;
	}
	
    /// <summary>
    /// Collects top then bottom obstacles per unit, left to right. Because &amp;&amp; binds tighter
    /// than ||, a lane is taken when no lane filter is asked for or when it is the character's
    /// lane. With excludeObstaclesBehindCharacter only obstacles whose x is strictly greater than
    /// the character's are kept.
    /// </summary>
    public List<PoolableObstacleCollection> GetObstaclesOnCurrentUnits(
        bool excludeObstaclesOutsideScreen = false, 
        bool excludeObstaclesBehindCharacter = false,
        bool onlyIncludeCurrentLane = false)
    {
        Vector3 currentCharacterPosition = GamePlayContext.Instance.CurrentCharacter.transform.position;
        GameEnums.eLane currentLane = GamePlayContext.Instance.CurrentLane.LaneType;

        
        List<PoolableObstacleCollection> obstacles = new List<PoolableObstacleCollection>();
        for (int i = 0; i < m_SpawnedUnits.Count; ++i)
        {
            if (onlyIncludeCurrentLane && currentLane == GameEnums.eLane.TOP || !onlyIncludeCurrentLane)
            {
                if (m_SpawnedUnits[i].TopObstacle != null)
                {
                    
                    if (excludeObstaclesBehindCharacter && IsObstacleInFrontOfCharacter(currentCharacterPosition, m_SpawnedUnits[i].TopObstacle))
                    {
                        obstacles.Add(m_SpawnedUnits[i].TopObstacle);
                    }
                    else if(!excludeObstaclesBehindCharacter)
                    {
                        obstacles.Add(m_SpawnedUnits[i].TopObstacle);
                    }
	
                }
            }
            
            if (onlyIncludeCurrentLane && currentLane == GameEnums.eLane.BOTTOM || !onlyIncludeCurrentLane)
            {
                if (m_SpawnedUnits[i].BottomObstacle != null)
                {
                    if (excludeObstaclesBehindCharacter && IsObstacleInFrontOfCharacter(currentCharacterPosition, m_SpawnedUnits[i].BottomObstacle))
                    {
                        obstacles.Add(m_SpawnedUnits[i].BottomObstacle);
                    }
                    else if(!excludeObstaclesBehindCharacter)
                    {
                        obstacles.Add(m_SpawnedUnits[i].BottomObstacle);
                    }
                }
            }
        }

        return obstacles;
    }

    /// <summary>
    /// Compares instance IDs with the rightmost unit, and answers false whenever two or fewer units
    /// are spawned, even for that unit.
    /// </summary>
    public bool IsTheLastUnit(Unit unit)
    {
        if (m_SpawnedUnits.Count > 2)
        {
            return unit.GetInstanceID() == m_SpawnedUnits[m_SpawnedUnits.Count - 1].GetInstanceID();
        }
        return false;
    }

    public Unit PutObjectiveOnLastSpawnedUnit(GameObject objective, System.Action<Unit> onUnitGone)
    {
        // Expects at least one spawned unit. The objective is parented to the rightmost unit's top
        // anchor with zero local offset, and onUnitGone joins that unit's disappearance event so
        // the caller learns when it scrolls away.
        Unit lastUnit = m_SpawnedUnits[m_SpawnedUnits.Count - 1];

        if (lastUnit != null)
        {
            // recycle the obstacles first, because the same obstacle stays on the screen for more than one segement making the obstacle children
            // included in the gameObjects, once we conclude the finish (or start) segment, those previous appearing obstacles will stay, so we need
            // to clear those as well
            if (lastUnit.TopObstacle != null)
            {
                lastUnit.TopObstacle.Recycle();
            }
            if (lastUnit.BottomObstacle != null)
            {
                lastUnit.BottomObstacle.Recycle();
            }

            lastUnit.m_OnDissapearance += onUnitGone;
            objective.transform.parent = lastUnit.TopAnchorInFrontOfCharacter;
            objective.transform.localPosition = Vector3.zero;

            return lastUnit;
        }
        else
        {
            Debug.LogError("LAST UNIT IS NULL");
        }

        return null;
    }

    private bool IsObstacleInScreen(PoolableObstacleCollection obstacle)
    {
        return true;
    }

    private bool IsObstacleInFrontOfCharacter(Vector3 currentCharacterPosition, PoolableObstacleCollection obstacle)
    {
        // Compares x only: an obstacle level with the character counts as behind it, and a null
        // obstacle is never in front.
        if (obstacle != null)
        {
            return obstacle.transform.position.x > currentCharacterPosition.x;
        }

        return false;
    }

    public void AddMovingObject(GameObject obj)
    {
        m_MovingElements.Add(obj);
    }

    public void RemoveMovingObject(GameObject obj)
    {
        if (m_MovingElements.Contains(obj))
        {
            m_MovingElements.Remove(obj);
        }
        else
        {
            Debug.LogError("This object does not exist in the Sequence Controller: " + obj.name);
        }
    }

    private void CreatePools()
    {
        SequencePoolController.Instance.Init(m_GamePlayContext.ActiveMission.SequenceData,
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.FTUX);
    }

    private void CreateEmptySequence()
    {
        // A single unit with no patterns and every height NONE, pointing back to this sequence, so
        // GetCurrentSegmentName reports its name, UNASSIGNED by default.
        m_EmptySequenceData = new SequenceData();

        UnitData unitData = new UnitData();
        unitData.Init(m_EmptySequenceData, null, null, 
            GameEnums.eObstacleHeight.NONE, GameEnums.eObstacleHeight.NONE, 
            GameEnums.eCivilianHeight.NONE, GameEnums.eCivilianHeight.NONE,
            GameEnums.eHeartHeight.NONE, GameEnums.eHeartHeight.NONE);
        m_EmptySequenceData.AddUnitData(unitData);
    }

    private void FillScreenWithEmptyUnits()
    {
        for (int i = 0; i < START_EMPTY_UNITS_COUNT - 1; ++i)
        {
            UnitData unitData = new UnitData();
            unitData.Init(null, null, null,
                GameEnums.eObstacleHeight.NONE, GameEnums.eObstacleHeight.NONE,
                GameEnums.eCivilianHeight.NONE, GameEnums.eCivilianHeight.NONE,
                GameEnums.eHeartHeight.NONE, GameEnums.eHeartHeight.NONE);

            AddUnit(unitData);
        }

        // The fourth unit comes from the empty sequence and leaves it completed, so the first
        // appearance of that unit makes OnUnitAppeared fetch the next sequence.
        m_CurrentSequenceData = m_EmptySequenceData;
        m_PreviousSequenceData = m_CurrentSequenceData;
        
        AddUnit(m_EmptySequenceData.GetNextUnitData());
    }
    
    private void AddUnit(UnitData unitData)
    {
        Unit unit = SequencePoolController.Instance.GetNextAvailableUnit();
        unit.Init(unitData, true, true);
        // Position is computed before the unit joins the list, since GetNextUnitPosition measures
        // from the current last element.
        unit.transform.position = GetNextUnitPosition(unit.Width);

        m_SpawnedUnits.Add(unit);

        unit.m_OnAppearance += OnUnitAppeared;
        unit.m_OnDissapearance += OnUnitDissapeared;

        if (SpecialEventController.Instance.IsPlaying && SpecialEventController.Instance.FirstUnit == null)
        {
            SpecialEventController.Instance.FirstUnit = unit;
        }
    }

    /// <summary>
    /// The first unit is centred on the camera's left limit; each later one sits flush against the
    /// last, e.g. last at x 10 with width 4 ends at 12, so a width-6 unit is centred at 15. Y and z
    /// stay 0.
    /// </summary>
    private Vector3 GetNextUnitPosition(float unitWidth)
    {
        Vector3 nextUnitPosition = Vector3.zero;
        if (m_SpawnedUnits.Count == 0)
        {
            nextUnitPosition = new Vector3(MiniGameCameraHandler.Instance.GetCameraLimit(MiniGameCameraHandler.eCameraLimit.LEFT).x, 0, 0);
        }
        else
        {
            Unit lastUnit = m_SpawnedUnits[m_SpawnedUnits.Count - 1];

            float posX = lastUnit.transform.position.x + lastUnit.Width / 2.0f;
            float nextX = posX + unitWidth / 2.0f;

            nextUnitPosition = new Vector3(nextX, 0, 0);
        }

        return nextUnitPosition;
    }

    private void OnUnitAppeared(Unit unit)
    {
        unit.m_OnAppearance -= OnUnitAppeared;

        // Only the rightmost unit's appearance extends the row, so exactly one unit is queued per
        // such appearance.
        if (unit == m_SpawnedUnits[m_SpawnedUnits.Count - 1])
        {
            UnitData unitData = null;

            // Switches when the current sequence has no units left, or when empty units are forced
            // and the empty sequence is not yet current, which cuts a mission sequence short.
            if (m_CurrentSequenceData.IsCompleted || m_ForceEmptyUnits && m_CurrentSequenceData != m_EmptySequenceData)
            {
                m_CurrentSequenceData = GetNextSequenceData();
            }
            unitData = m_CurrentSequenceData.GetNextUnitData();

            AddUnit(unitData);
        }
    }

    private void OnUnitDissapeared(Unit unit)
    {
        unit.m_OnDissapearance -= OnUnitDissapeared;
        m_SpawnedUnits.Remove(unit);
    }

    private SequenceData GetNextSequenceData()
    {
        SequenceData nextSequence = null;

        // Forcing wins; otherwise a non-null debug-forced sequence takes precedence over the
        // mission's own order.
        if (!m_ForceEmptyUnits)
        {
            if (m_DebugForcedSequenceData != null)
            {
                nextSequence = m_DebugForcedSequenceData;
            }
            else
            {
                nextSequence = m_GamePlayContext.ActiveMission.GetNextSequence();
            }
        }
        else
        {
            nextSequence = m_EmptySequenceData;
        }

        // Rewinding makes the chosen sequence start from its first unit, which is how the one-unit
        // empty sequence is reused repeatedly.
        nextSequence.Reset();

        return nextSequence;
    }

    private void RemoveAllEnergons()
    {
        for (int i = 0; i < m_SpawnedUnits.Count; ++i)
        {
            m_SpawnedUnits[i].RemoveEnergons();
        }
    }

    private void DestroyAllObstacles()
    {
        List<PoolableObstacleCollection> obstaclesOnCurrentUnits = GetObstaclesOnCurrentUnits();

        for (int i = 0; i < obstaclesOnCurrentUnits.Count; ++i)
        {
            obstaclesOnCurrentUnits[i].SelfDestroy();
        }
    }

    private void RemoveAllHearts()
    {
        for (int i = 0; i < m_SpawnedUnits.Count; ++i)
        {
            m_SpawnedUnits[i].RemoveHearts();
        }
    }

    private void RemoveAllCivilians()
    {
        for (int i = 0; i < m_SpawnedUnits.Count; ++i)
        {
            m_SpawnedUnits[i].RemoveCivilians();
        }
    }

    private void OnSpeedChange(float speedMultiplier)
    {
        m_SpeedMultiplier = speedMultiplier;
    }

    private void EnableObjects(GameEnums.eLane laneType)
    {
        for (int i = 0; i < m_SpawnedUnits.Count; ++i)
        {
            m_SpawnedUnits[i].ActivateColliders(laneType);
        }
    }
}
