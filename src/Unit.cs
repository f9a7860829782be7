/*
 * Init fills the unit from the SequencePoolController pools. Each piece is attached to its anchor
 * and kept in a field or list, so ReturnContentToPool can hand every piece back and mark the unit
 * available again. Between those two calls the caller drives the unit with MoveBy. A scrolling
 * unit compares its edges with the MiniGameCameraHandler camera edges. It fires m_OnAppearance
 * once when it comes into view, and when it has passed the left edge it returns its content before
 * firing m_OnDissapearance. ActivateColliders can be called at any time and leaves colliders on
 * only for the given lane's content.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tile of the track. It takes its obstacles, energon patterns, hearts, buildings and
/// civilians from the pools as its unit data says, scrolls left, tells when it comes on screen and
/// when it has left it, and gives its content back to the pools.
/// </summary>
public class Unit : MonoBehaviour
{
    #region Members

    /// <summary>
    /// The unit's width in world units along x. Its edges lie half of this on each side of
    /// transform.position.x.
    /// </summary>
    [SerializeField]
    protected float m_Width = 1024f;

    [Header("Content anchors")]
    [SerializeField]
    protected Transform m_TopObstacleAnchor;
    [SerializeField]
    protected Transform m_BottomObstacleAnchor;
    [SerializeField]
    protected Transform m_TopEnergonAnchor;
    [SerializeField]
    protected Transform m_BottomEnergonAnchor;
    [SerializeField]
    protected Transform m_TopHeartAnchor;
    [SerializeField]
    protected Transform m_BottomHeartAnchor;
    [SerializeField]
    protected Transform m_BuildingAnchor;
    [SerializeField]
    protected Transform m_TopLowCivilianAnchor;
    [SerializeField]
    protected Transform m_BottomCivilianAnchor;
    [SerializeField]
    protected Transform m_TopAnchorInFrontOfCharacter;

    [Header("Decoration anchors")]
    [SerializeField]
    protected Transform m_TopGrassAnchor;
    [SerializeField]
    protected Transform m_TopGrassUnderWalkLaneAnchor;
    [SerializeField]
    protected Transform m_BladesLaneStartRoadAnchor;
    [SerializeField]
    protected Transform m_BladesLaneRoadAnchor;
    [SerializeField]
    protected Transform m_BladesLaneEndRoadAnchor;

    /// <summary>
    /// Null both before Init and after ReturnContentToPool. Init keeps it null when called without
    /// unit data.
    /// </summary>
    protected UnitData m_UnitData;
    /// <summary>
    /// False from Init until ReturnContentToPool, so a unit in use is not handed out twice.
    /// </summary>
    protected bool m_IsAvailable = true;
    protected bool m_IsScrolling;
    /// <summary>
    /// Reset in Init, so m_OnAppearance fires at most once for each use of the unit.
    /// </summary>
    protected bool m_HasAppeared;

    protected PoolableObstacleCollection m_TopObstacle;
    protected PoolableObstacleCollection m_BottomObstacle;
    /// <summary>
    /// These lists are only appended to in Init and only emptied on return, so each use of the unit
    /// should end with ReturnContentToPool before the next Init.
    /// </summary>
    protected List<EnergonPattern> m_EnergonPatterns = new List<EnergonPattern>();
    protected List<HeartCollection> m_Hearts = new List<HeartCollection>();
    protected List<Building> m_Buildings = new List<Building>();
    protected List<CivilianContext> m_Civilians = new List<CivilianContext>();
    protected GameObject m_TopCivilian;

    /// <summary>
    /// Both listeners are set to null by ReturnContentToPool, so the caller must set them again for
    /// each new use.
    /// </summary>
    public Action<Unit> m_OnAppearance;
    public Action<Unit> m_OnDissapearance;

    #endregion

    #region Properties / Accessors

    public float Width { get { return m_Width; } }
    public bool IsAvailable { get { return m_IsAvailable; } }
    public UnitData UnitData { get { return m_UnitData; } }
    public PoolableObstacleCollection TopObstacle { get { return m_TopObstacle; } }
    public PoolableObstacleCollection BottomObstacle { get { return m_BottomObstacle; } }
    public List<Building> Buildings { get { return m_Buildings; } }
    public GameObject TopCivilian { get { return m_TopCivilian; } }
    public Transform TopAnchorInFrontOfCharacter { get { return m_TopAnchorInFrontOfCharacter; } }
    public Transform TopLowCivilianAnchor { get { return m_TopLowCivilianAnchor; } }
    public Transform TopGrassAnchor { get { return m_TopGrassAnchor; } }
    public Transform TopGrassUnderWalkLaneAnchor { get { return m_TopGrassUnderWalkLaneAnchor; } }
    public Transform BladesLaneStartRoadAnchor { get { return m_BladesLaneStartRoadAnchor; } }
    public Transform BladesLaneRoadAnchor { get { return m_BladesLaneRoadAnchor; } }
    public Transform BladesLaneEndRoadAnchor { get { return m_BladesLaneEndRoadAnchor; } }

    /// <summary>
    /// Example: a unit at x = 2048 with width 1024 has LeftEdge 1536 and RightEdge 2560.
    /// </summary>
    protected float LeftEdge { get { return transform.position.x - m_Width / 2f; } }
    protected float RightEdge { get { return transform.position.x + m_Width / 2f; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Takes the content for the unit data; a scrolling unit reports its appearance and
    /// disappearance, a still one (intro panels) does not.
    /// </summary>
    public virtual void Init(UnitData unitData, bool activateColliders, bool isScrolling)
    {
        m_UnitData = unitData;
        m_IsAvailable = false;
        m_IsScrolling = isScrolling;
        m_HasAppeared = false;

        // In the FTUX game type, no building and no civilians are taken.
        bool isFtux = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.FTUX;
        if (!isFtux && m_BuildingAnchor != null)
        {
            // The building is taken even without unit data. In that case it is randomized with
            // civilian height NONE.
            Building building = SequencePoolController.Instance.GetNextAvailableBuilding();
            Attach(building.transform, m_BuildingAnchor);
            building.Init();
            building.Randomize(unitData != null ? unitData.TopCivilianHeight : GameEnums.eCivilianHeight.NONE);
            m_Buildings.Add(building);
        }

        // Without unit data the unit holds only its building, if any: no obstacles, energons,
        // hearts or civilians, and no collider activation.
        if (unitData == null)
        {
            return;
        }

        // TakeObstacle leaves obstacle colliders disabled. Only the lane switch below enables the
        // one for the character's lane.
        m_TopObstacle = TakeObstacle(GameEnums.eLane.TOP, unitData.TopObstacleHeight, m_TopObstacleAnchor);
        m_BottomObstacle = TakeObstacle(GameEnums.eLane.BOTTOM, unitData.BottomObstacleHeight, m_BottomObstacleAnchor);

        TakeEnergonPattern(unitData.TopEnergonPatternId, GameEnums.eLane.TOP, m_TopEnergonAnchor, activateColliders);
        TakeEnergonPattern(unitData.BottomEnergonPatternId, GameEnums.eLane.BOTTOM, m_BottomEnergonAnchor, activateColliders);

        TakeHeart(unitData.TopHeartHeight, m_TopHeartAnchor);
        TakeHeart(unitData.BottomHeartHeight, m_BottomHeartAnchor);

        if (!isFtux)
        {
            // This must come after the building is taken, because TopCivilianAnchor places the top
            // civilian on the first building's high or medium anchor.
            CivilianContext topCivilian = TakeCivilian(unitData.TopCivilianHeight, TopCivilianAnchor(unitData.TopCivilianHeight), activateColliders, unitData);
            m_TopCivilian = topCivilian != null ? topCivilian.gameObject : null;
            TakeCivilian(unitData.BottomCivilianHeight, m_BottomCivilianAnchor, activateColliders, unitData);
        }

        // Colliders are set only when requested and when the gameplay context has a current lane.
        // Otherwise obstacle colliders stay as TakeObstacle left them.
        if (activateColliders && GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentLane != null)
        {
            ActivateColliders(GamePlayContext.Instance.CurrentLane.LaneType);
        }
    }

    /// <summary>
    /// Only the content of the character's lane can be touched.
    /// </summary>
    public void ActivateColliders(GameEnums.eLane laneType)
    {
        // Example: with laneType BOTTOM, the top obstacle's colliders go off and the bottom
        // obstacle's go on.
        if (m_TopObstacle != null)
        {
            m_TopObstacle.EnableColliders(laneType == GameEnums.eLane.TOP);
        }
        if (m_BottomObstacle != null)
        {
            m_BottomObstacle.EnableColliders(laneType == GameEnums.eLane.BOTTOM);
        }

        for (int i = 0; i < m_EnergonPatterns.Count; i++)
        {
            // Every pattern is switched off first, so a pattern from the other lane stays off
            // after a lane change.
            m_EnergonPatterns[i].DeactivateCollider();
            // A single-lane pattern matches its lane by its parent. That check works because
            // Attach parented it to the top or bottom energon anchor.
            if (m_EnergonPatterns[i].IsMultiLine || m_EnergonPatterns[i].transform.parent == LaneEnergonAnchor(laneType))
            {
                m_EnergonPatterns[i].ActivateCollider(laneType);
            }
        }
    }

    public void MoveBy(float distToTravel)
    {
        // The shift uses local x, while the edge tests below use world x. A negative distance
        // moves the unit right.
        transform.localPosition -= new Vector3(distToTravel, 0f, 0f);

        if (!m_IsScrolling)
        {
            return;
        }

        // Example: with the camera's right edge at 960, a unit at x = 1500 and width 1024 has
        // LeftEdge 988 and is not yet shown. After a move of 30, LeftEdge is 958, so it appears.
        if (!m_HasAppeared && LeftEdge < MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT))
        {
            m_HasAppeared = true;
            m_OnAppearance.SafeInvoke(this);
        }

        // The unit has left when its right edge has passed the camera's left edge, so it was fully
        // out of view.
        if (RightEdge < MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT))
        {
            // Taken before the content goes back, which also clears the listeners for the next use.
            Action<Unit> onDissapearance = m_OnDissapearance;
            ReturnContentToPool();
            onDissapearance.SafeInvoke(this);
        }
    }

    public bool IsOnScreen()
    {
        // The overlap test is strict: a unit whose edge lies exactly on a camera edge counts as
        // off screen.
        return LeftEdge < MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT) &&
            RightEdge > MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT);
    }

    public bool PositionIsInUnit(Vector3 position)
    {
        // The interval is half-open, so a point exactly on a unit's right edge belongs to the next
        // unit to its right.
        return position.x >= LeftEdge && position.x < RightEdge;
    }

    /// <summary>
    /// Everything goes back to its pool and the unit can be taken again.
    /// </summary>
    public virtual void ReturnContentToPool()
    {
        if (m_TopObstacle != null)
        {
            // Each reference is cleared after recycling, so a second return does not recycle the
            // same obstacle again.
            m_TopObstacle.Recycle();
            m_TopObstacle = null;
        }
        if (m_BottomObstacle != null)
        {
            m_BottomObstacle.Recycle();
            m_BottomObstacle = null;
        }

        for (int i = 0; i < m_EnergonPatterns.Count; i++)
        {
            m_EnergonPatterns[i].Recycle();
        }
        m_EnergonPatterns.Clear();

        // Hearts and civilians go back through the same methods that callers use on their own.
        RemoveHearts();
        RemoveCivilians();

        for (int i = 0; i < m_Buildings.Count; i++)
        {
            m_Buildings[i].ReturnToPool();
        }
        m_Buildings.Clear();

        m_OnAppearance = null;
        m_OnDissapearance = null;
        m_UnitData = null;
        // The unit is marked available only after every piece has gone back.
        m_IsAvailable = true;
        // Back under the pool, out of any intro container that is destroyed after.
        transform.parent = SequencePoolController.Instance.transform;
    }

    /// <summary>
    /// Only the energons inside each pattern are removed. The patterns stay attached and in the
    /// list until ReturnContentToPool recycles them.
    /// </summary>
    public void RemoveEnergons()
    {
        for (int i = 0; i < m_EnergonPatterns.Count; i++)
        {
            m_EnergonPatterns[i].RemoveEnergons();
        }
    }

    public void RemoveHearts()
    {
        for (int i = 0; i < m_Hearts.Count; i++)
        {
            m_Hearts[i].Recycle();
        }
        m_Hearts.Clear();
    }

    public void RemoveCivilians()
    {
        for (int i = 0; i < m_Civilians.Count; i++)
        {
            m_Civilians[i].ReturnToPool();
        }
        m_Civilians.Clear();
        // Cleared here because the top civilian is one of the pooled civilians just returned.
        m_TopCivilian = null;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The content is parented to the anchor first, so resetting its local position places it at
    /// the anchor.
    /// </summary>
    protected static void Attach(Transform content, Transform anchor)
    {
        content.parent = anchor;
        content.ResetLocalPosition();
    }

    protected Transform LaneEnergonAnchor(GameEnums.eLane laneType)
    {
        return laneType == GameEnums.eLane.TOP ? m_TopEnergonAnchor : m_BottomEnergonAnchor;
    }

    protected PoolableObstacleCollection TakeObstacle(GameEnums.eLane laneType, GameEnums.eObstacleHeight height, Transform anchor)
    {
        // No obstacle is taken for height NONE. The pool may also return null, and then the lane
        // has no obstacle.
        if (height == GameEnums.eObstacleHeight.NONE)
        {
            return null;
        }

        PoolableObstacleCollection obstacle = SequencePoolController.Instance.GetNextAvailableObstacles(laneType, height);
        if (obstacle != null)
        {
            Attach(obstacle.transform, anchor);
            obstacle.EnableColliders(false);
        }
        return obstacle;
    }

    protected void TakeEnergonPattern(string patternId, GameEnums.eLane laneType, Transform anchor, bool activateColliders)
    {
        if (string.IsNullOrEmpty(patternId))
        {
            return;
        }

        EnergonPattern pattern = SequencePoolController.Instance.GetNextAvailableEnergonPattern(patternId);
        if (pattern == null)
        {
            return;
        }

        Attach(pattern.transform, anchor);
        // A multi-line pattern is initialized for the lane it was taken for. ActivateColliders
        // later turns it on whichever lane the character is in.
        if (pattern.IsMultiLine)
        {
            pattern.InitIfMultiLine(laneType);
        }
        else
        {
            pattern.InitIfNotMultiLine(false);
        }
        m_EnergonPatterns.Add(pattern);
    }

    /// <summary>
    /// A low heart sits on the lane; a high one is the triple heart over a jump.
    /// </summary>
    protected void TakeHeart(GameEnums.eHeartHeight height, Transform anchor)
    {
        if (height == GameEnums.eHeartHeight.NONE)
        {
            return;
        }

        // A HIGH height takes a heart pattern; any other height except NONE takes a single heart.
        HeartCollection heart = height == GameEnums.eHeartHeight.HIGH ?
            SequencePoolController.Instance.GetNextAvailableHeartPattern() :
            SequencePoolController.Instance.GetNextAvailableHeart();
        Attach(heart.transform, anchor);
        heart.Init();
        m_Hearts.Add(heart);
    }

    protected Transform TopCivilianAnchor(GameEnums.eCivilianHeight height)
    {
        // Only the first building is used. The low anchor is the fallback when there is no
        // building, when the height is neither HIGH_CIV nor MID_CIV, or when the building lacks
        // the matching anchor.
        if (m_Buildings.Count > 0)
        {
            if (height == GameEnums.eCivilianHeight.HIGH_CIV && m_Buildings[0].CivilianHighAnchor != null)
            {
                return m_Buildings[0].CivilianHighAnchor;
            }
            if (height == GameEnums.eCivilianHeight.MID_CIV && m_Buildings[0].CivilianMediumAnchor != null)
            {
                return m_Buildings[0].CivilianMediumAnchor;
            }
        }
        return m_TopLowCivilianAnchor;
    }

    protected CivilianContext TakeCivilian(GameEnums.eCivilianHeight height, Transform anchor, bool activateColliders, UnitData unitData)
    {
        // A missing anchor, such as an unset bottom civilian anchor, skips the civilian just as
        // height NONE does.
        if (height == GameEnums.eCivilianHeight.NONE || anchor == null)
        {
            return null;
        }

        CivilianContext civilian = SequencePoolController.Instance.GetNextAvailableCivilian();
        if (civilian == null)
        {
            return null;
        }

        Attach(civilian.transform, anchor);
        // Every civilian taken here starts in the HELP state with this unit's data.
        civilian.Init(activateColliders, eCivilianStateId.HELP, unitData);
        m_Civilians.Add(civilian);
        return civilian;
    }

    #endregion
}
