#region

using System.Collections.Generic;
using TelraTia.Extensions;
using ObjectPool;
using UnityEngine;

#endregion

public class SequencePoolController : MonoBehaviour
{
    #region Variables

    protected const int UNIT_COUNT = 11;
    protected const string BASE_UNIT_PREFAB_PATH = "Prefabs/Game/Units/Unit";
    protected const string FTUX_UNIT_PREFAB_PATH = "Prefabs/Game/Units/FTUXUnit";

    protected const int OBSTACLE_POOL_SIZE = 2;
    protected const string OBSTACLES_PATH = "Prefabs/Game/Obstacles/";

    protected const string ENERGON_PATTERNS_PATH = "Prefabs/Game/EnergonPatterns/";

    protected const int CIVILIANS_COUNT = 4;
    protected const string CIVILIANS_PATH = "Prefabs/Game/Civilians/Civilian";

    protected const int BUILDINGS_COUNT = 15;
    protected const string BUILDINGS_PATH = "Prefabs/Game/Buildings/";

    protected const string TOP_GRASS_PATH_PREFIX = "Prefabs/Game/TopGrass/TopGrass";
    protected const string TOP_GRASS_UNDER_WALK_LANE_PATH_PREFIX = "Prefabs/Game/TopGrassUnderWalkLane/TopGrassUnderWalkLane";

    protected const int HEART_COUNT = 2;
    protected const string HEART_PATH = "Prefabs/Game/Heart/Heart";

    protected const string TRIPLE_HEART_PATH = "Prefabs/Game/Heart/Triple_Heart";

    protected List<Unit> m_UnitPool = new List<Unit>();
    protected Dictionary<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>> m_TopObstaclePool = new Dictionary<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>>(); // A pool for each top obstacle height category
    protected Dictionary<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>> m_BottomObstaclePool = new Dictionary<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>>(); // A pool for each bottom obstacle height category
    protected Dictionary<string, Pool<PoolableObject>> m_EnergonPatternPool = new Dictionary<string, Pool<PoolableObject>>(); // A pool for each type of energon pattern
    protected List<CivilianContext> m_Civilians = new List<CivilianContext>(); // A pool for civilians
    protected List<Building> m_Buildings = new List<Building>(); // A list of buildings

    protected static SequencePoolController m_Instance = null;

    protected readonly Dictionary<GameEnums.eLevel, string> BLADES_LANE_CITY_PATH_PREFIX = new Dictionary<GameEnums.eLevel, string>()
    {
        {GameEnums.eLevel.GRIFFIN_ROCK, "GriffinRock/BladesLane"},
        {GameEnums.eLevel.SEAWEED_TOWN, "SeaweedTown/BladesLane"},
        {GameEnums.eLevel.FROSTBURG, "Frostburg/BladesLane"},
        {GameEnums.eLevel.TECHNOPOLIS, "Technopolis/BladesLane"},
    };

    protected const string BLADES_LANE_PATH_PREFIX = "Prefabs/Game/Obstacles/";

    private Pool<PoolableObject> m_HeartPool;
    private Pool<PoolableObject> m_TripleHeartPool;

    #endregion

    #region Properties

    /// <summary>
    /// Static instance accessor
    /// </summary>
    public static SequencePoolController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<SequencePoolController>();
            }

            return m_Instance;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Resets and destroys objects
    /// </summary>
    private void OnDestroy()
    {
        foreach (KeyValuePair<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>> kvp in m_TopObstaclePool)
        {
            kvp.Value.Destroy(true);
        }

        m_TopObstaclePool.Clear();
        m_TopObstaclePool = null;

        foreach (KeyValuePair<GameEnums.eObstacleHeight, Pool<PoolableObstacleCollection>> kvp in m_BottomObstaclePool)
        {
            kvp.Value.Destroy(true);
        }

        m_BottomObstaclePool.Clear();
        m_BottomObstaclePool = null;

        foreach (KeyValuePair<string, Pool<PoolableObject>> kvp in m_EnergonPatternPool)
        {
            kvp.Value.Destroy(true);
        }

        m_EnergonPatternPool.Clear();
        m_EnergonPatternPool = null;

        if (m_HeartPool != null)
        {
            m_HeartPool.Destroy(true);
            m_HeartPool = null;
        }

        if (m_TripleHeartPool != null)
        {
            m_TripleHeartPool.Destroy(true);
            m_TripleHeartPool = null;
        }

        if (m_UnitPool != null)
        {
            m_UnitPool.Clear();
            m_UnitPool = null;
        }
    }

    /// <summary>
    /// Initializes all pools
    /// </summary>
    /// <param name="sequenceDatas">The sequences that make up the level route</param>
    public void Init(SequenceData[] sequenceDatas, bool isFtux = false)
    {
        CreateUnitPool(isFtux);
        CreateObstaclesPool(sequenceDatas);
        CreateHeartsPool();

        if (!isFtux)
        {
            CreateEnergonPatternsPool(sequenceDatas);
            CreateBuildingsPool();
            CreateCiviliansPool();
        }
    }

    /// <summary>
    /// Gets the next available Unit from the Unit Pool
    /// </summary>
    /// <returns>The Unit</returns>
    public Unit GetNextAvailableUnit()
    {
        for (int i = 0; i < m_UnitPool.Count; i++)
        {
            if (m_UnitPool[i].IsAvailable)
            {
                return m_UnitPool[i];
            }
        }

        Debug.LogError("The PoolController could not find a Unit available!");
        return null;
    }

    /// <summary>
    /// Gets the next available Obstacles instance from the correct Obstacles Pool
    /// </summary>
    /// <param name="laneType">The lane the obstacles should fit in</param>
    /// <param name="height">The height of the obstacles</param>
    /// <returns>The obstacles instance</returns>
    public PoolableObstacleCollection GetNextAvailableObstacles(GameEnums.eLane laneType, GameEnums.eObstacleHeight height)
    {
        if (laneType == GameEnums.eLane.TOP)
        {
            if (m_TopObstaclePool.ContainsKey(height))
            {
                return m_TopObstaclePool[height].Aquire();
            }
        }
        else if (laneType == GameEnums.eLane.BOTTOM)
        {
            if (m_BottomObstaclePool.ContainsKey(height))
            {
                return m_BottomObstaclePool[height].Aquire();
            }
        }

        Debug.LogErrorFormat("The PoolController could not find an Obstacle {0} for lane {1}", height.ToString(), laneType.ToString());
        return null;
    }

    /// <summary>
    /// Gets the next available energon pattern from the correct pool
    /// </summary>
    /// <param name="id">Id of Energon Pattern</param>
    /// <returns>The energon pattern instance</returns>
    public EnergonPattern GetNextAvailableEnergonPattern(string id)
    {

        if(id == "E_ARC_LOW_CIV" || id == "E_ARC_LARGE_CIV")
        {
            id = ConvertArcCivEnergonPattern(id);
        }

        if (m_EnergonPatternPool.ContainsKey(id))
        {
            return m_EnergonPatternPool[id].Aquire().GetComponent<EnergonPattern>();
        }

        AddEnergonPatternToPool(id);

        if (m_EnergonPatternPool.ContainsKey(id))
        {
            return m_EnergonPatternPool[id].Aquire().GetComponent<EnergonPattern>();
        }

        Debug.LogErrorFormat("The PoolController could not find an EnergonPattern {0} available!", id);
        return null;
    }

    /// <summary>
    /// Gets the next available civilian from the pool
    /// </summary>
    /// <returns>The civilian</returns>
    public CivilianContext GetNextAvailableCivilian()
    {
        for (int i = 0; i < m_Civilians.Count; i++)
        {
            if (m_Civilians[i].IsAvailable)
            {
                m_Civilians[i].ActivateCollider();
                return m_Civilians[i];
            }
        }

        Debug.LogError("The PoolController could not find a Civilian available!");
        return null;
    }

    /// <summary>
    /// Gets the next available building from the pool
    /// </summary>
    /// <returns>the building</returns>
    public Building GetNextAvailableBuilding()
    {
        for (int i = 0; i < m_Buildings.Count; i++)
        {
            if (m_Buildings[i].IsAvailable)
            {
                return m_Buildings[i];
            }
        }

        // Let's make another one

        GameEnums.eLevel currentCity = DisasterManager.Instance.CurrentLevelData.CityType;

        string buildingPath = GameConstants.LEVEL_BUILDINGS[currentCity];
        GameObject buildingPrefab = Resources.Load<GameObject>(BUILDINGS_PATH + buildingPath);
        GameObject go = Instantiate(buildingPrefab);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        Building temp = go.GetComponent<Building>();

        m_Buildings.Add(temp);


        return temp;
    }

    /// Gets the next available heart from the pool
    public HeartCollection GetNextAvailableHeart()
    {
        return m_HeartPool.Aquire().GetComponent<HeartCollection>();
    }

    public HeartCollection GetNextAvailableHeartPattern()
    {
        return m_TripleHeartPool.Aquire().GetComponent<HeartCollection>();
    }

    #endregion

    #region Pool Creation Methods

    /// <summary>
    /// Creates the pool for Units
    /// </summary>
    protected void CreateUnitPool(bool isFtux = false)
    {
        // Load paths
        string path = isFtux?FTUX_UNIT_PREFAB_PATH:BASE_UNIT_PREFAB_PATH;
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject topGrassPrefab = Resources.Load<GameObject>(TOP_GRASS_PATH_PREFIX + (DisasterManager.Instance.CurrentLevelData.CityType.ToString()).EnumToAssetName());
        GameObject topGrassUnderWalkLanePrefab = Resources.Load<GameObject>(TOP_GRASS_UNDER_WALK_LANE_PATH_PREFIX + (DisasterManager.Instance.CurrentLevelData.CityType.ToString()).EnumToAssetName());

        string bladesLanePath = string.Empty;
        GameObject bladesLaneStartPrefab = null;
        GameObject bladesLanePrefab = null;
        GameObject bladesLaneEndPrefab = null;
        CurrentLevelData levelData = DisasterManager.Instance.CurrentLevelData;
        if (levelData.Characters.Contains(GameEnums.eCharacters.BLADES) && levelData.GameType != GameEnums.eGameType.MORBOT_KING && !isFtux)
        {
            bladesLanePath = BLADES_LANE_PATH_PREFIX + BLADES_LANE_CITY_PATH_PREFIX[GamePlayContext.Instance.CurrentLevel];
            bladesLaneStartPrefab = Resources.Load<GameObject>(bladesLanePath + "Start");
            bladesLanePrefab = Resources.Load<GameObject>(bladesLanePath + "Tile");
            bladesLaneEndPrefab = Resources.Load<GameObject>(bladesLanePath + "End");
        }

        // for the count of Units to add, instantiate new instances and initialize
        for (int i = 0; i < UNIT_COUNT; i++)
        {
            GameObject go = Instantiate(prefab);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;

            Unit temp = go.GetComponent<Unit>();

            m_UnitPool.Add(temp);

            if (topGrassPrefab != null)
            {
                GameObject topGrassGo = Instantiate(topGrassPrefab);
                LaneColoringController.Instance.RegisterElement(topGrassGo);
                LaneColoringController.Instance.UpdateElement(topGrassGo, GameEnums.eLane.TOP);
                topGrassGo.transform.parent = temp.TopGrassAnchor;
                topGrassGo.transform.localPosition = Vector3.zero;
                topGrassGo.transform.localScale = Vector3.one;
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("No Top Grass prefab found at {0}.", TOP_GRASS_PATH_PREFIX + TelraTia.Extensions.EnumExtensions.EnumToAssetName(DisasterManager.Instance.CurrentLevelData.CityType.ToString()));
#endif
            }

            if (topGrassUnderWalkLanePrefab != null)
            {
                GameObject topGrassUnderWalkLaneGo = Instantiate(topGrassUnderWalkLanePrefab);
                LaneColoringController.Instance.RegisterElement(topGrassUnderWalkLaneGo);
                LaneColoringController.Instance.UpdateElement(topGrassUnderWalkLaneGo, GameEnums.eLane.TOP);
                topGrassUnderWalkLaneGo.transform.parent = temp.TopGrassUnderWalkLaneAnchor;
                topGrassUnderWalkLaneGo.transform.localPosition = Vector3.zero;
                topGrassUnderWalkLaneGo.transform.localScale = Vector3.one;
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("No Top Grass Under Walk Lane prefab found at {0}.", TOP_GRASS_UNDER_WALK_LANE_PATH_PREFIX + TelraTia.Extensions.EnumExtensions.EnumToAssetName(DisasterManager.Instance.CurrentLevelData.CityType.ToString()));
#endif
            }

            if (bladesLaneStartPrefab != null)
            {
                GameObject bladesLaneStartGo = Instantiate(bladesLaneStartPrefab);
                LaneColoringController.Instance.RegisterElement(bladesLaneStartGo);
                LaneColoringController.Instance.UpdateElement(bladesLaneStartGo, GameEnums.eLane.BOTTOM);
                bladesLaneStartGo.transform.parent = temp.BladesLaneStartRoadAnchor;
                bladesLaneStartGo.transform.localPosition = Vector3.zero;
                bladesLaneStartGo.transform.localScale = Vector3.one;
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("No Blades lane start prefab found at {0}.", bladesLanePath + "Start");
#endif
            }

            if (bladesLaneEndPrefab != null)
            {
                GameObject bladesLaneEndGo = Instantiate(bladesLaneEndPrefab);
                LaneColoringController.Instance.RegisterElement(bladesLaneEndGo);
                LaneColoringController.Instance.UpdateElement(bladesLaneEndGo, GameEnums.eLane.BOTTOM);
                bladesLaneEndGo.transform.parent = temp.BladesLaneEndRoadAnchor;
                bladesLaneEndGo.transform.localPosition = Vector3.zero;
                bladesLaneEndGo.transform.localScale = Vector3.one;
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("No Blades lane end prefab found at {0}.", bladesLanePath + "End");
#endif
            }

            if (bladesLanePrefab != null)
            {
                GameObject bladesLanGo = Instantiate(bladesLanePrefab);
                LaneColoringController.Instance.RegisterElement(bladesLanGo);
                LaneColoringController.Instance.UpdateElement(bladesLanGo, GameEnums.eLane.BOTTOM);
                bladesLanGo.transform.parent = temp.BladesLaneRoadAnchor;
                bladesLanGo.transform.localPosition = Vector3.zero;
                bladesLanGo.transform.localScale = Vector3.one;
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("No Blades lane prefab found at {0}.", bladesLanePath + "Tile");
#endif
            }
        }
    }

    /// <summary>
    /// Creates the pool for Obstacles
    /// </summary>
    /// <param name="sequenceDatas">The sequences that make up the level route</param>
    protected void CreateObstaclesPool(SequenceData[] sequenceDatas)
    {
        // Go through each obstacle and create a pool for the obstacle height type if we haven't already
        List<string> obstacles = GameConstants.LEVEL_OBSTACLES[GamePlayContext.Instance.CurrentLevel];

        for (int i = 0; i < obstacles.Count; i++)
        {
            PoolableObstacleCollection oc = Resources.Load<GameObject>(OBSTACLES_PATH + obstacles[i]).GetComponent<PoolableObstacleCollection>();

            if (oc.LaneCompatibility.Contains(GameEnums.eLane.TOP))
            {
                if (!m_TopObstaclePool.ContainsKey(oc.Height))
                {
                    m_TopObstaclePool.Add(oc.Height, new Pool<PoolableObstacleCollection>(OBSTACLE_POOL_SIZE, oc.gameObject, this.transform));
                }
            }

            if (oc.LaneCompatibility.Contains(GameEnums.eLane.BOTTOM))
            {
                if (!m_BottomObstaclePool.ContainsKey(oc.Height))
                {
                    m_BottomObstaclePool.Add(oc.Height, new Pool<PoolableObstacleCollection>(OBSTACLE_POOL_SIZE, oc.gameObject, this.transform));
                }
            }
        }
    }

    /// <summary>
    /// Creates the pool for EnergonPatterns
    /// </summary>
    /// <param name="sequenceDatas">The sequences that make up the level route</param>
    protected void CreateEnergonPatternsPool(SequenceData[] sequenceDatas)
    {
        HashSet<string> energonPatterns = new HashSet<string>();

        for (int i = 0; i < sequenceDatas.Length; i++)
        {
            for (int j = 0; j < sequenceDatas[i].UnitDatas.Count; j++)
            {
                UnitData tud = sequenceDatas[i].UnitDatas[j];
                if (!string.IsNullOrEmpty(tud.TopEnergonPatternId))
                {
                    energonPatterns.Add(tud.TopEnergonPatternId);
                }
                if (!string.IsNullOrEmpty(tud.BottomEnergonPatternId))
                {
                    energonPatterns.Add(tud.BottomEnergonPatternId);
                }
            }
        }

        foreach (string pattern in energonPatterns)
        {
            AddEnergonPatternToPool(pattern);
        }
    }

    /// <summary>
    /// Helper method to add energon patterns just in time if required.
    /// </summary>
    /// <param name="pattern"></param>
    private void AddEnergonPatternToPool(string pattern)
    {
        if (pattern == "E_ARC_LOW_CIV" || pattern == "E_ARC_LARGE_CIV")
        {
            pattern = ConvertArcCivEnergonPattern(pattern);
        }

        GameObject tempObj = Resources.Load<GameObject>(ENERGON_PATTERNS_PATH + pattern);
        if (tempObj != null)
        {
            m_EnergonPatternPool.Add(pattern, new Pool<PoolableObject>(1, tempObj, this.transform));
        }
        else
        {
#if UNITY_EDITOR
            Debug.LogErrorFormat("Failed to find energon pattern {0}.", ENERGON_PATTERNS_PATH + pattern);
#endif
        }
    }

    /// <summary>
    /// Build Arc Obstacle Name
    /// </summary>
    /// <param name="initialEnergonPatternName">The Arc Obstacle Name</param>
    /// <returns>The correct Arc Obstacle Name for each Level</returns>
    public string ConvertArcCivEnergonPattern(string initialEnergonPatternName)
    {
        string correctEnergonPatternName = initialEnergonPatternName;
        switch(DisasterManager.Instance.CurrentLevelData.CityType)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                correctEnergonPatternName = initialEnergonPatternName + "_GRIFFIN_ROCK";
                break;
            case GameEnums.eLevel.SEAWEED_TOWN:
                correctEnergonPatternName = initialEnergonPatternName + "_SEAWEED_TOWN";
                break;
            case GameEnums.eLevel.FROSTBURG:
                correctEnergonPatternName = initialEnergonPatternName + "_FROSTBURG";
                break;
            case GameEnums.eLevel.TECHNOPOLIS:
                correctEnergonPatternName = initialEnergonPatternName + "_TECHNOPOLIS";
                break;
        }

        return correctEnergonPatternName;
    }

    /// <summary>
    /// Creates the pool for Buildings
    /// </summary>
    protected void CreateBuildingsPool()
    {
        GameEnums.eLevel currentCity = DisasterManager.Instance.CurrentLevelData.CityType;
        string buildingPath = GameConstants.LEVEL_BUILDINGS[currentCity];
        GameObject buildingPrefab = Resources.Load<GameObject>(BUILDINGS_PATH + buildingPath);

        for (int i = 0; i < BUILDINGS_COUNT; i++)
        {
            GameObject go = Instantiate(buildingPrefab);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            m_Buildings.Add(go.GetComponent<Building>());
        }
    }

    /// <summary>
    /// Creates the pool for Civilians
    /// </summary>
    protected void CreateCiviliansPool()
    {
        CivilianContext prefab = Resources.Load<CivilianContext>(CIVILIANS_PATH);

        for (int i = 0; i < CIVILIANS_COUNT; i++)
        {
            CivilianContext temp = Instantiate(prefab);
            temp.OnPrefabInstantiated();
            temp.transform.parent = transform;
            temp.transform.localPosition = Vector3.zero;
            temp.DeactivateCollider();
            m_Civilians.Add(temp);
        }
    }

    /// <summary>
    /// Creates the pool for hearts.
    /// </summary>
    private void CreateHeartsPool()
    {
        m_HeartPool = new Pool<PoolableObject>(HEART_COUNT, Resources.Load<GameObject>(HEART_PATH), this.transform);
        m_TripleHeartPool = new Pool<PoolableObject>(0, Resources.Load<GameObject>(TRIPLE_HEART_PATH), this.transform);
    }
    #endregion
}
