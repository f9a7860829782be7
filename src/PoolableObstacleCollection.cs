/*
 * A pooled obstacle that reports a player collision to the current character and can be smashed by
 * a special. The m_IsDestroyed flag gates both the trigger and the colliders. SelfDestroy sets the
 * flag and hides the visual, and only OnAllocate clears it, so a smashed obstacle stays harmless
 * until the pool hands it out again.
 */
using System.Collections.Generic;
using ObjectPool;
using UnityEngine;

/// <summary>
/// An obstacle of the track, pooled per lane and height. The player running into it is hit;
/// a special can destroy it.
/// </summary>
public class PoolableObstacleCollection : MonoBehaviour, IPoolable
{
    #region Members

    [SerializeField]
    protected List<GameEnums.eLane> m_LaneCompatibility = new List<GameEnums.eLane>();
    [SerializeField]
    protected GameEnums.eObstacleHeight m_Height = GameEnums.eObstacleHeight.LOW;
    [SerializeField]
    protected List<Collider2D> m_Colliders = new List<Collider2D>();
    [SerializeField]
    protected GameObject m_Visual;
    [SerializeField]
    protected ParticleSystem m_DestructionFX;

    protected AbstractPool m_Pool;
    protected bool m_IsDestroyed;

    #endregion

    #region Properties / Accessors

    public List<GameEnums.eLane> LaneCompatibility
    {
        get { return m_LaneCompatibility; }
    }

    public GameEnums.eObstacleHeight Height
    {
        get { return m_Height; }
    }

    #endregion

    #region Unity Life Cycle

    protected void OnTriggerEnter2D(Collider2D other)
    {
        // The hit is ignored once the obstacle is smashed, for colliders not tagged Player, and
        // when there is no gameplay context or character.
        if (m_IsDestroyed || !other.CompareTag("Player") || GamePlayContext.Instance == null || GamePlayContext.Instance.CurrentCharacter == null)
        {
            return;
        }

        // The obstacle's own name and the current segment name are passed with the hit.
        GamePlayContext.Instance.CurrentCharacter.OnObstacleHitted(name, SequenceController.Instance.GetCurrentSegmentName());
    }

    #endregion

    #region Public Methods

    public void EnableColliders(bool enable)
    {
        for (int i = 0; i < m_Colliders.Count; i++)
        {
            // Enabling is refused while smashed, so a later EnableColliders(true) cannot re-arm a
            // destroyed obstacle.
            m_Colliders[i].enabled = enable && !m_IsDestroyed;
        }
    }

    public void Recycle()
    {
        // Needs IPoolable.Init to have run, since that is the only place m_Pool is set.
        m_Pool.Recycle(this);
    }

    /// <summary>
    /// Smashed by a special: it can no longer hit and stays hidden until it is recycled.
    /// </summary>
    public void SelfDestroy()
    {
        if (m_IsDestroyed)
        {
            // A second smash does nothing and does not replay the destruction effect.
            return;
        }

        m_IsDestroyed = true;
        EnableColliders(false);

        if (m_Visual != null)
        {
            m_Visual.SetActive(false);
        }
        if (m_DestructionFX != null)
        {
            m_DestructionFX.Play();
        }
    }

    #endregion

    #region IPoolable

    void IPoolable.Init(AbstractPool pool)
    {
        m_Pool = pool;
        gameObject.SetActive(false);
    }

    void IPoolable.OnAllocate()
    {
        // Colliders are not turned back on here; after a recycle they stay off until
        // EnableColliders(true) is called.
        m_IsDestroyed = false;
        if (m_Visual != null)
        {
            m_Visual.SetActive(true);
        }
        gameObject.SetActive(true);
    }

    void IPoolable.OnDeallocate()
    {
        EnableColliders(false);
        gameObject.SetActive(false);
    }

    void IPoolable.Destroy()
    {
        Destroy(gameObject);
    }

    #endregion
}
