/*
 * Groups a pooled set of Energon pickups plus an optional cube and drives them as one. Awake
 * subscribes to the pool's allocate and deallocate events, registers with the lane coloring
 * controller, records each pickup's starting local position and hooks each pickup's trigger action
 * to a shared sound handler. Callers then use one of the two Init methods and the collider
 * methods; in multi-line mode only pickups in a given lane are switched on. Triggering the cube
 * sends all listed pickups homing toward the player, and deallocation puts them back at their
 * recorded spots.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergonPattern : MonoBehaviour
{
    [SerializeField]
    private bool m_IsMultiLine;

    [SerializeField]
    private Energon m_EnergonCube;

    /// <summary>
    /// Order matters: the initial positions are recorded in this order and restored by index.
    /// </summary>
    [SerializeField]
    private List<Energon> m_Energons = new List<Energon>();

    private ObjectPool.PoolableObject m_PoolableObjectCmp;
    private List<Vector3> m_InitialEnergonLocalPositions = new List<Vector3>();
    /// <summary>
    /// Numbers the next small-gem sound, cycling 1 to 10; reset to 0 on deallocation.
    /// </summary>
    private int m_CollectedSmallEnergonCount = 0;

    #region Properties
    public bool IsMultiLine
    {
        get
        {
            return m_IsMultiLine;
        }
    }
    #endregion

    #region MonoBehaviour Overrides
    void Awake()
    {
        m_PoolableObjectCmp = GetComponent<ObjectPool.PoolableObject>();
        m_PoolableObjectCmp.OnAllocate += OnAllocate;
        m_PoolableObjectCmp.OnDeallocate += OnDeallocate;

        // Register the object to the lane coloring controller.
        LaneColoringController.Instance.RegisterElement(gameObject);

        // Must run in Awake, since ResetEnergonsLocalPositions indexes the list it fills.
        InitializeCommonProperties();

        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].OnEnergonTriggered += OnEnergonTrigger;
        }

        if (m_EnergonCube != null)
        {
            m_EnergonCube.OnEnergonTriggered += OnEnergonTrigger;
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].OnEnergonTriggered -= OnEnergonTrigger;
        }

        if (m_EnergonCube != null)
        {
            m_EnergonCube.OnEnergonTriggered -= OnEnergonTrigger;
        }

        m_PoolableObjectCmp.OnAllocate -= OnAllocate;
        m_PoolableObjectCmp.OnDeallocate -= OnDeallocate;
    }
    #endregion

    #region Public Methods
    public void InitIfNotMultiLine(bool activateCollider)
    {
        // Init re-shows each pickup and clears its collected, destroyed and homing flags before
        // the colliders are switched.
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].Init();
        }

        if (activateCollider)
        {
            ActivateCollider();
        }
        else
        {
            DeactivateCollider();
        }
    }

    public void InitIfMultiLine(GameEnums.eLane laneType)
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].Init();
        }

        // Only pickups whose LaneType equals laneType are enabled; the rest keep their current
        // collider state.
        ActivateCollider(laneType);
    }

    /// <summary>
    /// The default NONE matters only in multi-line mode, where it enables just the pickups whose
    /// lane is NONE.
    /// </summary>
    public void ActivateCollider(GameEnums.eLane laneType = GameEnums.eLane.NONE)
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            if (m_IsMultiLine)
            {
                if (m_Energons[i].LaneType == laneType)
                {
                    m_Energons[i].ActivateCollider();
                }
            }
            else
            {
                m_Energons[i].ActivateCollider();
            }
        }
    }

    public void DeactivateCollider()
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].DeactivateCollider();
        }
    }

    public void RemoveEnergons()
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            // SelfDestroy skips pickups that were already collected.
            m_Energons[i].SelfDestroy();
        }
    }

    public void Recycle()
    {
        m_PoolableObjectCmp.Recycle();
    }
    #endregion

    #region Callbacks
    void OnAllocate()
    {
        // Fresh allocations start with colliders off, though pickups still flagged as homing keep
        // theirs.
        DeactivateCollider();
    }

    void OnDeallocate()
    {
        // Homing pickups leave their spots, so positions are restored before the object goes back
        // to the pool.
        ResetEnergonsLocalPositions();
        m_CollectedSmallEnergonCount = 0; 
    }

    /// <summary>
    /// Callback for when the Energon Cube was triggered
    /// </summary>
    void OnEnergonCubeTriggered()
    {
        for (int i = 0, count = m_Energons.Count; i < count; ++i)
        {
            m_Energons[i].GoToPlayer();
        }
    }
    #endregion

    #region Helper Methods
    private void InitializeCommonProperties()
    {
        m_InitialEnergonLocalPositions.Clear();
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_InitialEnergonLocalPositions.Add(m_Energons[i].transform.localPosition);
        }

        if (m_EnergonCube != null)
        {
            // Plain assignment, so it replaces any handler the cube already held.
            m_EnergonCube.OnEnergonCubeTriggered = OnEnergonCubeTriggered;
        }
    }

    private void ResetEnergonsLocalPositions()
    {
        for (int i = 0; i < m_Energons.Count; ++i)
        {
            m_Energons[i].transform.localPosition = m_InitialEnergonLocalPositions[i];
        }
    }

    private void OnEnergonTrigger(Energon.eEnergonType type)
    {
        PlayEnergonSFX(type);
    }

    private void PlayEnergonSFX(Energon.eEnergonType type)
    {
        // If the cluster sound is still playing, no pickup sound plays for this trigger and the
        // small counter does not advance.
        AudioClip sound = AudioManager.Instance.FindSFX("TRR_IG_GemCluster");

        if (!AudioManager.Instance.IsSFXPlaying(sound))
        {
            if (type == Energon.eEnergonType.CUBE)
            {
                AudioManager.Instance.PlaySFX(sound);
            }
            else if (type == Energon.eEnergonType.BIG)
            {
                AudioManager.Instance.PlaySFX("TRR_IG_BigGem");
            }
            else
            {
                // Counts 1 through 10 and wraps: at 10 the next small pickup makes it 11, which
                // resets to 1.
                m_CollectedSmallEnergonCount += 1;            
                if (m_CollectedSmallEnergonCount > 10)
                {
                    m_CollectedSmallEnergonCount = 1;
                }

                AudioManager.Instance.PlaySFX("TRR_IG_Gem_" + m_CollectedSmallEnergonCount);
            }
        }
    }
    #endregion
}
