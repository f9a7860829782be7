/*
 * Spawns spear obstacles of three sizes on lanes and keeps track of the live ones, along with the
 * damage each would deal the King. PutObstacleOnLane creates the prefab for the requested type
 * under this object, hooks its cleared-by-special callback and records its damage.
 * OnObstacleCleared turns that record into a HurtMorbotKing call on the King passed with the
 * latest spawn. The active list and the damage dictionary are kept in step, and
 * DestroyAllActiveObstacle empties both.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spears the Morbot King throws on the lanes. A spear that reaches the character hurts it; one
/// cleared by a special power sends the damage back to the King.
/// </summary>
public class MorbotsObstacleController : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected Incident m_SmallSpearPrefab = null;
    [SerializeField]
    protected Incident m_MediumSpearPrefab = null;
    [SerializeField]
    protected Incident m_LargeSpearPrefab = null;

    [Header("Damage to the King")]
    [SerializeField]
    protected int m_SmallSpearDamage = 5;
    [SerializeField]
    protected int m_MediumSpearDamage = 8;
    [SerializeField]
    protected int m_LargeSpearDamage = 12;

    /// <summary>
    /// Spawned spears; entries can become null or destroyed while still listed, and are pruned only
    /// when the next spear is added.
    /// </summary>
    protected List<Incident> m_ActiveObstacles = new List<Incident>();
    /// <summary>
    /// Damage owed per spear instance; the entry is removed when paid, so one spear hurts the King
    /// at most once.
    /// </summary>
    protected Dictionary<Incident, int> m_Damages = new Dictionary<Incident, int>();
    /// <summary>
    /// Only the King from the most recent spawn is kept, and every cleared spear hurts that King,
    /// older spears included.
    /// </summary>
    protected MorbotKing m_MorbotKing;
    #endregion

    #region Public Methods
    public void Initialize()
    {
        DestroyAllActiveObstacle();
    }

    public void PutObstacleOnLane(GameEnums.eLane lane, MorbotKing.eObstacleType type, MorbotKing morbotKing)
    {
        Incident prefab = GetPrefab(type);
        if (prefab == null)
        {
            // A type with no prefab spawns nothing and leaves the stored King unchanged.
            return;
        }

        m_MorbotKing = morbotKing;
        Incident obstacle = Instantiate(prefab);
        obstacle.transform.parent = transform;
        // The spear gets the right and left camera edges, the speed multiplier read at spawn time,
        // and its lane.
        obstacle.Init(MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT),
                      MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT),
                      SpeedController.Instance.GetSpeedMultiplier(), true, lane);
        obstacle.m_OnClearedBySpecial = OnObstacleCleared;

        // Pruning here keeps the list from growing with spears that are gone or destroyed.
        m_ActiveObstacles.RemoveAll(x => x == null || x.IsDestroyed);
        m_ActiveObstacles.Add(obstacle);
        m_Damages[obstacle] = GetDamage(type);
    }

    public void DestroyAllActiveObstacle()
    {
        for (int i = 0; i < m_ActiveObstacles.Count; i++)
        {
            if (m_ActiveObstacles[i] != null)
            {
                // Unhooking means a spear removed here can no longer reach OnObstacleCleared.
                m_ActiveObstacles[i].m_OnClearedBySpecial = null;
                Destroy(m_ActiveObstacles[i].gameObject);
            }
        }
        m_ActiveObstacles.Clear();
        m_Damages.Clear();
    }
    #endregion

    #region Protected Methods
    protected void OnObstacleCleared(Incident obstacle)
    {
        // Unhooking first makes a repeated clear of the same spear do nothing; TryGetValue also
        // skips spears whose damage entry is already gone.
        obstacle.m_OnClearedBySpecial = null;
        m_ActiveObstacles.Remove(obstacle);

        int damage;
        if (m_Damages.TryGetValue(obstacle, out damage))
        {
            m_Damages.Remove(obstacle);
            if (m_MorbotKing != null)
            {
                // With the default settings, a cleared LARGE_SPEAR hurts the King by 12 and a
                // SMALL_SPEAR by 5.
                m_MorbotKing.HurtMorbotKing(damage);
            }
        }
    }

    protected Incident GetPrefab(MorbotKing.eObstacleType type)
    {
        switch (type)
        {
            case MorbotKing.eObstacleType.SMALL_SPEAR:
                return m_SmallSpearPrefab;
            case MorbotKing.eObstacleType.MEDIUM_SPEAR:
                return m_MediumSpearPrefab;
            case MorbotKing.eObstacleType.LARGE_SPEAR:
                return m_LargeSpearPrefab;
        }
        return null;
    }

    protected int GetDamage(MorbotKing.eObstacleType type)
    {
        switch (type)
        {
            case MorbotKing.eObstacleType.SMALL_SPEAR:
                return m_SmallSpearDamage;
            case MorbotKing.eObstacleType.MEDIUM_SPEAR:
                return m_MediumSpearDamage;
            case MorbotKing.eObstacleType.LARGE_SPEAR:
                return m_LargeSpearDamage;
        }
        // An unknown type deals 0, though GetPrefab returns null for it, so such a spear is never
        // spawned.
        return 0;
    }
    #endregion
}
