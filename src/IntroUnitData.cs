/*
 * Sets up a container at a given world position holding a city layout for the current level and a
 * pooled unit. Either constructor stores its argument and creates the container; Init then loads
 * the layout, takes the next available unit from the sequence pool and places both at the
 * container's origin. CleanUp returns the unit to the pool and destroys the layout and container.
 */
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Creates a Level Layout and Unit based on given data.
/// </summary>
public class IntroUnitData
{
    protected static string LEVEL_LAYOUT_PREFABS_PATH_PREFIX = "Prefabs/Game/LevelLayouts/";

    protected static float MIN_X_POSITION = -200f;
    protected static float MAX_X_POSITION = 200f;

    protected GameObject m_Container;
    protected UnitData m_UnitData;
    protected Unit m_Unit;
    protected Transform m_CityLayout;
    protected Vector3 m_CameraOffset;
    protected Transform m_PositionToLookAt;

    #region Constructors
    public IntroUnitData(UnitData unitData, Transform parent, Vector3 worldPosition)
    {
        m_UnitData = unitData;
        CreateContainer(parent, worldPosition);
    }

    public IntroUnitData(Unit unit, Transform parent, Vector3 worldPosition)
    {
        m_Unit = unit;
        CreateContainer(parent, worldPosition);
    }
    #endregion

    #region Properties
    public Unit Unit
    {
        get
        {
            return m_Unit;
        }
    }

    public Transform PositionToLookAt
    {
        get
        {
            return m_PositionToLookAt;
        }
        set
        {
            m_PositionToLookAt = value;
        }
    }
    #endregion

    #region Public Methods
    public virtual void Init()
    {
        GameEnums.eLevel levelType = DisasterManager.Instance.CurrentLevelData.CityType;

        // The prefab path is the prefix plus the city type name converted by EnumToAssetName.
        m_CityLayout = GameObject.Instantiate(Resources.Load<Transform>(LEVEL_LAYOUT_PREFABS_PATH_PREFIX + levelType.ToString().EnumToAssetName()));
        m_CityLayout.parent = m_Container.transform;
        m_CityLayout.ResetLocalValues();

        // Init takes a pooled unit and overwrites m_Unit, initializing it from m_UnitData as set
        // by the UnitData constructor.
        m_Unit = SequencePoolController.Instance.GetNextAvailableUnit();
        m_Unit.Init(m_UnitData, false, false);
        m_Unit.transform.parent = m_Container.transform;
        m_Unit.transform.ResetLocalValues();
    }

    public virtual void CleanUp()
    {
        if (m_Unit != null)
        {
            // The unit goes back to the pool rather than being destroyed, and is cleared so a
            // second CleanUp skips it.
            m_Unit.ReturnContentToPool();
            m_Unit = null;
        }

        if (m_CityLayout != null)
        {
            GameObject.Destroy(m_CityLayout.gameObject);
        }

        if (m_Container != null)
        {
            GameObject.Destroy(m_Container);
        }
    }
    #endregion

    #region Helper Methods
    protected virtual void CreateContainer(Transform parent, Vector3 worldPosition)
    {
        m_Container = new GameObject();
        m_Container.transform.parent = parent;
        m_Container.transform.position = worldPosition;
    }
    #endregion
}
