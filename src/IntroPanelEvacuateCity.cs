/*
 * Renders a city layout and one unit into a given render texture through this panel's own camera.
 * One Init takes unit data, places the panel at a random X, loads the layout, takes a pooled unit
 * and centres the camera on its top civilian. The other Init adopts an existing unit and aims the
 * camera at that unit's anchor plus an offset. The layout prefab is chosen by the current level's
 * city type.
 */
using UnityEngine;
using TelraTia.Extensions;

public class IntroPanelEvacuateCity : IntroPanel
{
    /// <summary>
    /// Bounds for the random X position that SetRandomXPosition picks.
    /// </summary>
    protected const float                   MIN_X_POSITION = -200.0f;
    protected const float                   MAX_X_POSITION = 200.0f;

    [SerializeField]
    protected Camera                        m_Camera;   //  Camera object.    
    [SerializeField]
    protected Transform                     m_CityLayoutAnchor; //  This anchor will be used as parent's anchor.

    protected UnitData                      m_UnitData;
    protected Unit                          m_Unit;
    
    //  This variable will be used to change easily the prefab name.
    protected string                        LEVEL_LAYOUT_PREFABS_PATH_PREFIX = "Prefabs/Game/LevelLayouts/";
    protected Transform                     m_CityLayout;
	
	public virtual void Init(UnitData unitData, RenderTexture renderTexture)
    {
        m_UnitData = unitData;
        m_Camera.targetTexture = renderTexture;

        // The camera X is set last because it reads the world position of the unit's top civilian,
        // which exists only after the unit has been created and parented.
        SetRandomXPosition();
        LoadCityLayout();
        CreateAndInitUnit();
        SetCameraXPosition();
    }

    /// <summary>
    /// This path does not randomize the panel position; the given unit is reparented under the
    /// panel and its local transform is reset.
    /// </summary>
    public virtual void Init(Unit unit, RenderTexture renderTexture, Vector3 objectiveOffset)
    {
        m_Unit = unit;
        m_Camera.targetTexture = renderTexture;
        
        LoadCityLayout();
        m_Unit.transform.parent = transform;
        m_Unit.transform.ResetLocalValues();

        SetCameraXPositionOnObjective(objectiveOffset);
    }
    
    /// <summary>
    /// Needs m_Unit, which only one of the Init methods sets.
    /// </summary>
    public virtual void ReturnObjectsToPool()
    {
        m_Unit.ReturnContentToPool();
    }

    protected virtual void SetRandomXPosition()
    {
        // X is random within -200 to 200, while Y and Z are copied from the local position into
        // the world position.
        transform.position = new Vector3(Random.Range(MIN_X_POSITION, MAX_X_POSITION), transform.localPosition.y, transform.localPosition.z);
    }

    protected virtual void CreateAndInitUnit()
    {
        m_Unit = SequencePoolController.Instance.GetNextAvailableUnit();
        m_Unit.transform.parent = transform;
        m_Unit.transform.ResetLocalValues();
        m_Unit.Init(m_UnitData, false, false);
        // Randomizes the first building with the data's top civilian height, so the unit must have
        // at least one building.
        m_Unit.Buildings[0].Randomize(m_UnitData.TopCivilianHeight);
    }    

    protected virtual void LoadCityLayout()
    {
        GameEnums.eLevel levelType = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType;
        // The path is the layout prefix plus the asset name of the city type.
        m_CityLayout = UnityEngine.Object.Instantiate(Resources.Load<Transform>(LEVEL_LAYOUT_PREFABS_PATH_PREFIX + levelType.ToString().EnumToAssetName()));
        m_CityLayout.parent = m_CityLayoutAnchor;
        m_CityLayout.ResetLocalValues();        
    }

    protected virtual void SetCameraXPosition()
    {
        m_Camera.transform.position = new Vector3(m_Unit.TopCivilian.transform.position.x, m_Camera.transform.position.y, m_Camera.transform.position.z);
    }

    protected virtual void SetCameraXPositionOnObjective(Vector3 offset)
    {
        // The offset shifts X from the anchor but Y and Z from the camera's current values; for
        // example, anchor x 10, offset (2, 1, 0) and camera y 5 give (12, 6, z).
        m_Camera.transform.position = new Vector3(m_Unit.TopAnchorInFrontOfCharacter.position.x + offset.x, m_Camera.transform.position.y + offset.y, m_Camera.transform.position.z + offset.z);
    }
}
