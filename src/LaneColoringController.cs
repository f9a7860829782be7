/*
 * Gives lane-dependent tints to registered objects by cloning each distinct source material into
 * an upper and a lower copy, then fading the copies' colors. RegisterElement attaches a
 * LaneColoringComponent and builds the clone pairs. UpdateElement makes an object's renderers use
 * the pair that matches a lane. UpdateMaterials starts a timed fade of every clone toward the
 * colors for the current lane. Because clones are shared by material name, one fade recolors every
 * renderer that uses them. The singleton is found in the scene and initialized on first access,
 * and that first access is also what creates the fade timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaneColoringController : MonoBehaviour
{
    protected class LaneMaterialData
    {
        protected Material m_UpperLane;
        protected Material m_LowerLane;

        public LaneMaterialData(Material upperLane, Material lowerLane)
        {
            m_LowerLane = lowerLane;
            m_UpperLane = upperLane;
        }

        public Material LowerLane
        {
            get { return m_LowerLane; }
        }

        public Material UpperLane
        {
            get  { return m_UpperLane; }
        }
    }
    /// <summary>
    /// Length in seconds of one fade started by UpdateMaterials.
    /// </summary>
    protected const float COLORATION_DURATION = 0.6f;

    [SerializeField] protected bool m_IsActive;
    [SerializeField] protected Color m_OnLaneColor = Color.white;
    [SerializeField] protected Color m_OffLaneColor = Color.black;
    /// <summary>
    /// Keyed by the source material's name, so two different materials with the same name share one
    /// clone pair.
    /// </summary>
    protected Dictionary<string, LaneMaterialData> m_DataDictionnary = new Dictionary<string, LaneMaterialData>();
    /// <summary>
    /// Maps each registered object to the component added to it, so UpdateElement can find it.
    /// </summary>
    protected Dictionary<GameObject, LaneColoringComponent> m_Translator = new Dictionary<GameObject, LaneColoringComponent>();
    protected List<Material> m_UpperLaneMaterials = new List<Material>();
    protected List<Material> m_LowerLaneMaterials = new List<Material>();

    protected Color m_CurrentUpperLaneColor;
    protected Color m_CurrentLowerLaneColor;
    protected Color m_NextUpperLaneColor;
    protected Color m_NextLowerLaneColor;

    protected Timer m_ColorationTimer;

    protected static LaneColoringController m_Instance;
    public static LaneColoringController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<LaneColoringController>();
                // Until this runs the coloration timer stays null, and Update never advances a
                // fade.
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    #region MonoBehaviours

    protected void Update()
    {
        if (m_ColorationTimer != null)
        {
            m_ColorationTimer.Update();
        }
    }
    #endregion

    #region Public

    public void Initialize()
    {
        m_ColorationTimer = new Timer(COLORATION_DURATION);
        m_ColorationTimer.m_OnUpdate = OnColorationTimerUpdate;
    }
    /// <summary>
    /// Registers the element to be colored according to lane state
    /// </summary>
    /// <param name="obj"></param>
    public void RegisterElement(GameObject obj)
    {
        if (!m_IsActive)
            return;

        // An object that already carries the component counts as registered and is left alone, so
        // a second call does nothing.
        if (obj.GetComponent<LaneColoringComponent>() != null)
        {
            return ;
        }

        LaneColoringComponent laneObj = obj.AddComponent<LaneColoringComponent>();
        laneObj.Initialize(obj.transform);

        if (!m_Translator.ContainsKey(obj))
        {
            m_Translator.Add(obj, laneObj);
        }

        List<Renderer> renderers = laneObj.Renderers;
        for (int i = 0; i < renderers.Count; ++i)
        {
            Material material = renderers[i].sharedMaterial;
            if (material != null && !m_DataDictionnary.ContainsKey(material.name))
            {
                // Each clone starts from the source material, then gets a suffixed name and its
                // starting on or off color. Only the first material seen with a given name is
                // cloned.
                Material upperLaneMaterial = new Material(material);
                upperLaneMaterial.name = upperLaneMaterial.name + "_UPPER";
                upperLaneMaterial.color = m_OnLaneColor;

                Material lowerLaneMaterial = new Material(material);
                lowerLaneMaterial.name = lowerLaneMaterial.name + "_LOWER";
                lowerLaneMaterial.color = m_OffLaneColor;

                LaneMaterialData materialData = new LaneMaterialData(upperLaneMaterial, lowerLaneMaterial);
                m_DataDictionnary.Add(material.name, materialData);
                m_LowerLaneMaterials.Add(lowerLaneMaterial);
                m_UpperLaneMaterials.Add(upperLaneMaterial);
            }
        }
    }

    /// <summary>
    /// Changing the materials dynamically according to the ingame level
    /// </summary>
    /// <param name="obj">GameObject whose materials need to be updated</param>
    /// <param name="lane">What lane type the character is at</param>
    public void UpdateElement(GameObject obj, GameEnums.eLane lane)
    {
        if (!m_IsActive)
            return;

        if (m_Translator.ContainsKey(obj))
        {
            m_Translator[obj].SetLaneMaterial(lane);
        }
    }

    public Material GetMaterial(string materialName, GameEnums.eLane lane)
    {
        if (m_DataDictionnary.ContainsKey(materialName))
        {
            // TOP and MIDDLE map to the upper clone. Every other lane, such as BOTTOM, maps to the
            // lower one.
            return (lane == GameEnums.eLane.TOP || lane == GameEnums.eLane.MIDDLE) ? m_DataDictionnary[materialName].UpperLane : m_DataDictionnary[materialName].LowerLane;
        }
        return null;
    }

    public void UpdateMaterials(GameEnums.eLane currentLane)
    {
        if (!m_IsActive)
            return;

        // The new targets replace the old ones at once, and the fade carries on from whatever
        // color each clone holds now. For example, BOTTOM sends the lower clones toward the on
        // color and the upper clones toward the off color, while MIDDLE sends both toward the off
        // color.
        m_ColorationTimer.Stop();
        m_NextLowerLaneColor = (currentLane == GameEnums.eLane.BOTTOM) ? m_OnLaneColor : m_OffLaneColor;
        m_NextUpperLaneColor = (currentLane == GameEnums.eLane.TOP) ? m_OnLaneColor : m_OffLaneColor;
        m_ColorationTimer.Start();
    }
    #endregion

    #region Protected

    protected void OnColorationTimerUpdate()
    {
        for (int i = 0; i < m_LowerLaneMaterials.Count; ++i)
        {
            // Lerps from the clone's current color rather than a stored start. Each tick therefore
            // moves the color part of the remaining way toward the target, weighted by the timer's
            // Ratio.
            Color initial = m_LowerLaneMaterials[i].color;
            m_LowerLaneMaterials[i].color = Color.Lerp(initial, m_NextLowerLaneColor, m_ColorationTimer.Ratio);
        }

        for (int i = 0; i < m_UpperLaneMaterials.Count; ++i)
        {
            Color initial = m_UpperLaneMaterials[i].color;
            m_UpperLaneMaterials[i].color = Color.Lerp(initial, m_NextUpperLaneColor, m_ColorationTimer.Ratio);
        }
    }
    #endregion



}
