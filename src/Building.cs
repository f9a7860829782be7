/*
 * A pooled, position-animated building whose look is re-rolled on each use. Awake finds the
 * civilian anchors and overlays by exact child name, applies their serialized transforms or
 * depths, and records the direct children of the props container. Randomize then picks props by
 * probability and one name per conflicting-building group, steering toward the civilian building
 * name when a civilian height is given, and shows or hides each recorded child by matching its
 * name. Init and ReturnToPool flip availability for the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : AnimatedBackground
{
    #region Classes

    /// <summary>
    /// Prop entry: children whose names contain m_Name are shown when a roll falls under
    /// m_FrequencyProbability; 0 or less never shows it, and values above 1 always do.
    /// </summary>
    [System.Serializable]
    public class BuildingPropData
    {
        public string m_Name = null;
        public float m_FrequencyProbability = 0.5f;
    }

    /// <summary>
    /// Group of mutually exclusive building variants; Randomize activates at most one name per
    /// group.
    /// </summary>
    [System.Serializable]
    public class ConflictualBuildingsData
    {
        public List<string> m_Names = new List<string>();
        /// <summary>
        /// Returns the first index whose entry is a substring of name, or -1; the child name
        /// TallS02_A matches the entry TallS02, and earlier entries shadow later ones that also
        /// match.
        /// </summary>
        public int IndexOf(string name)
        {
            for (int i = 0; i < m_Names.Count; i++)
            {
                if (name.Contains(m_Names[i]))
                {
                    return i;
                }
            }

            return -1;
        }
    }

    #endregion   

    #region Members

    protected const string CIVILIAN_HIGH_ANCHOR_NAME = "CivilianAnchorHigh";
    protected const string CIVILIAN_MEDIUM_ANCHOR_NAME = "CivilianAnchorMedium";
    [SerializeField]
    protected Transform m_CivilianHighAnchorProperties = null;
    [SerializeField]
    protected Transform m_CivilianMediumAnchorProperties = null;
    [SerializeField]
    protected string m_CivilianHighOverlayName = null;
    [SerializeField]
    protected float m_CivilianHighOverlayDepth = 0f;
    [SerializeField]
    protected string m_CivilianMediumOverlayName = null;
    [SerializeField]
    protected float m_CivilianMediumOverlayDepth = 0f;
    [SerializeField]
    protected Transform m_PropsAndBuildingContainer = null;

    /// <summary>
    /// Chance, clamped to 0..1, that group 0 gets no building when no civilian height is given;
    /// e.g. 0.25 drops it whenever the roll is below 0.25.
    /// </summary>
    [SerializeField]
    [Header("Remove Front Building Parameters")]
    protected float m_RemoveFrontBuildingChance = 0f;

    protected Transform m_CivilianHighAnchor = null;
    protected Transform m_CivilianHighOverlay = null;
    protected Transform m_CivilianMediumAnchor = null;
    protected Transform m_CivilianMediumOverlay = null;

    [SerializeField]
    protected List<BuildingPropData> m_BuildingPropsDatas = new List<BuildingPropData>();
    [SerializeField]
    protected List<ConflictualBuildingsData> m_ConflictualBuildingsDatas = new List<ConflictualBuildingsData>();
    /// <summary>
    /// Name forced in each group whose entries match it when a civilian height is given.
    /// </summary>
    [SerializeField]
    protected string m_BuildingWithCivilianName = string.Empty;

    protected bool m_IsAvailable = true;
    /// <summary>
    /// Direct children of m_PropsAndBuildingContainer, filled once in Awake; Randomize only toggles
    /// these.
    /// </summary>
    protected List<Transform> m_AnimationChildren = new List<Transform>();
    protected List<string> m_PropsToActivate = new List<string>();
    protected List<string> m_BuildingsToActivate = new List<string>();

    #endregion

    #region Properties

    public bool IsAvailable
    {
        get
        {
            return m_IsAvailable;
        }
    }

    public Transform CivilianHighAnchor
    {
        get
        {
            return m_CivilianHighAnchor;
        }
    }

    public Transform CivilianMediumAnchor
    {
        get
        {
            return m_CivilianMediumAnchor;
        }
    }

    #endregion

    #region Methods

    protected virtual void Awake()
    {
        // Each lookup runs only while the reference is unset and takes the first child whose name
        // equals the target exactly; the anchor then copies local position, rotation and scale
        // from the serialized properties transform, which must be assigned whenever the anchor
        // exists.
        if (m_CivilianHighAnchor == null)
        {
            List<Transform> tempAnchors = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref tempAnchors, CIVILIAN_HIGH_ANCHOR_NAME);
            if (tempAnchors.Count > 0)
            {
                for (int i = 0; i < tempAnchors.Count; i++)
                {
                    if (tempAnchors[i].name == CIVILIAN_HIGH_ANCHOR_NAME)
                    {
                        m_CivilianHighAnchor = tempAnchors[i];
                        m_CivilianHighAnchor.localPosition = m_CivilianHighAnchorProperties.localPosition;
                        m_CivilianHighAnchor.localEulerAngles = m_CivilianHighAnchorProperties.localEulerAngles;
                        m_CivilianHighAnchor.localScale = m_CivilianHighAnchorProperties.localScale;

                        break;
                    }
                }
            }
        }

        if (m_CivilianMediumAnchor == null)
        {
            List<Transform> tempAnchors = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref tempAnchors, CIVILIAN_MEDIUM_ANCHOR_NAME);
            if (tempAnchors.Count > 0)
            {
                for (int i = 0; i < tempAnchors.Count; i++)
                {
                    if (tempAnchors[i].name == CIVILIAN_MEDIUM_ANCHOR_NAME)
                    {
                        m_CivilianMediumAnchor = tempAnchors[i];
                        m_CivilianMediumAnchor.localPosition = m_CivilianMediumAnchorProperties.localPosition;
                        m_CivilianMediumAnchor.localEulerAngles = m_CivilianMediumAnchorProperties.localEulerAngles;
                        m_CivilianMediumAnchor.localScale = m_CivilianMediumAnchorProperties.localScale;

                        break;
                    }
                }
            }
        }

        // Overlays keep their x and y and only get the serialized depth as z.
        if (m_CivilianHighOverlay == null)
        {
            List<Transform> tempAnchors = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref tempAnchors, m_CivilianHighOverlayName);
            if (tempAnchors.Count > 0)
            {
                for (int i = 0; i < tempAnchors.Count; i++)
                {
                    if (tempAnchors[i].name == m_CivilianHighOverlayName)
                    {
                        m_CivilianHighOverlay = tempAnchors[i];
                        m_CivilianHighOverlay.localPosition = new Vector3(m_CivilianHighOverlay.localPosition.x, 
                            m_CivilianHighOverlay.localPosition.y, m_CivilianHighOverlayDepth);

                        break;
                    }
                }
            }
        }

        if (m_CivilianMediumOverlay == null)
        {
            List<Transform> tempAnchors = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref tempAnchors, m_CivilianMediumOverlayName);
            if (tempAnchors.Count > 0)
            {
                for (int i = 0; i < tempAnchors.Count; i++)
                {
                    if (tempAnchors[i].name == m_CivilianMediumOverlayName)
                    {
                        m_CivilianMediumOverlay = tempAnchors[i];
                        m_CivilianMediumOverlay.localPosition = new Vector3(m_CivilianMediumOverlay.localPosition.x, 
                            m_CivilianMediumOverlay.localPosition.y, m_CivilianMediumOverlayDepth);

                        break;
                    }
                }
            }
        }

        if (m_PropsAndBuildingContainer != null)
        {
            // Enumerating a Transform yields its direct children only, not deeper descendants.
            foreach (Transform child in m_PropsAndBuildingContainer)
            {
                m_AnimationChildren.Add(child);
            }
        }
    }   

    public override void Init()
    {
        base.Init();

        // IsAvailable reports false from here until ReturnToPool.
        m_IsAvailable = false;
    }

    public virtual void ReturnToPool()
    {
        m_IsAvailable = true;

        // Parks the building under the pool controller at its origin.
        transform.parent = SequencePoolController.Instance.transform;
        transform.localPosition = Vector3.zero;
    }

    public virtual void Randomize(GameEnums.eCivilianHeight civilianHeight)
    {
        // Each prop is rolled independently; with probability 0.5 it is picked on about half the
        // calls.
        m_PropsToActivate.Clear();
        for (int i = 0; i < m_BuildingPropsDatas.Count; i++)
        {
            if (Random.Range(0f, 1f) < m_BuildingPropsDatas[i].m_FrequencyProbability)
            {
                m_PropsToActivate.Add(m_BuildingPropsDatas[i].m_Name);
            }
        }

        m_BuildingsToActivate.Clear();
        for (int i = 0; i < m_ConflictualBuildingsDatas.Count; i++)
        {
            // With a civilian, each group takes the name matching m_BuildingWithCivilianName when
            // one matches, else a random one; Random.Range with ints excludes the upper bound, and
            // a group with no names would fail on indexing.
            if(civilianHeight == GameEnums.eCivilianHeight.HIGH_CIV || civilianHeight == GameEnums.eCivilianHeight.MID_CIV)
            {
                int civilianBuildingIndex = m_ConflictualBuildingsDatas[i].IndexOf(m_BuildingWithCivilianName);
                if(civilianBuildingIndex != -1)
                {
                    m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[i].m_Names[civilianBuildingIndex]);
                }
                else
                {
                    int newBuildingIndex = Random.Range(0, m_ConflictualBuildingsDatas[i].m_Names.Count);
                    m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[i].m_Names[newBuildingIndex]);
                }

                // Shows the anchor for the requested height and hides the other; this repeats per
                // group with the same outcome, and with no groups or no civilian height the
                // anchors keep their previous state.
                if(civilianHeight == GameEnums.eCivilianHeight.HIGH_CIV)
                {
                    if(m_CivilianHighAnchor != null)
                    {
                        m_CivilianHighAnchor.gameObject.SetActive(true);
                    }

                    if (m_CivilianMediumAnchor != null)
                    {
                        m_CivilianMediumAnchor.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (m_CivilianHighAnchor != null)
                    {
                        m_CivilianHighAnchor.gameObject.SetActive(false);
                    }

                    if (m_CivilianMediumAnchor != null)
                    {
                        m_CivilianMediumAnchor.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // Without a civilian, group 0 is skipped when the roll is below the clamped
                // chance, leaving all its variants hidden; every other group always gets one
                // random name.
                if (i != 0 || Random.Range(0f, 1f) >= Mathf.Clamp01(m_RemoveFrontBuildingChance))
                {
                    int newBuildingIndex = Random.Range(0, m_ConflictualBuildingsDatas[i].m_Names.Count);
                    m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[i].m_Names[newBuildingIndex]);
                }
            }
        }

        // Objects whose name contains Frostburg drop Prop03 whenever TallS02 was chosen,
        // overriding the prop roll.
        if(gameObject.name.Contains("Frostburg"))
        {
            if(m_BuildingsToActivate.Contains("TallS02"))
            {
                m_PropsToActivate.Remove("Prop03");
            }
        }

        // A child counts as a prop if its name contains any prop name, the first match deciding;
        // otherwise it is looked up among the groups, and children matching neither are left as
        // they are.
        for (int i = 0; i < m_AnimationChildren.Count; i++)
        {
            string childName = m_AnimationChildren[i].name;
            bool isProp = false;
            for(int j = 0; j < m_BuildingPropsDatas.Count; j++)
            {
                string tempPropName = m_BuildingPropsDatas[j].m_Name;
                if(childName.Contains(tempPropName))
                {
                    isProp = true;
                    m_AnimationChildren[i].gameObject.SetActive(m_PropsToActivate.Contains(tempPropName));
                    break;
                }
            }

            if(!isProp)
            {
                int indexOfBuilding = -1;
                int indexOfBuildingsList = IndexOfBuildingList(childName, ref indexOfBuilding);
                if(indexOfBuildingsList != -1 && indexOfBuilding != -1)
                {
                    string tempBuildingName = m_ConflictualBuildingsDatas[indexOfBuildingsList].m_Names[indexOfBuilding];
                    m_AnimationChildren[i].gameObject.SetActive(m_BuildingsToActivate.Contains(tempBuildingName));
                }
            }
        }
    }

    /// <summary>
    /// Returns the first group containing a match for name and writes the index within that group
    /// to refIndexOfBuilding; on -1 the ref is left untouched, so callers preset it.
    /// </summary>
    protected virtual int IndexOfBuildingList(string name, ref int refIndexOfBuilding)
    {
        for (int i = 0; i < m_ConflictualBuildingsDatas.Count; i++)
        {
            int indexOfBuilding = m_ConflictualBuildingsDatas[i].IndexOf(name);
            if (indexOfBuilding != -1)
            {
                refIndexOfBuilding = indexOfBuilding;
                return i;
            }
        }

        return -1;
    }

    #endregion    
}
