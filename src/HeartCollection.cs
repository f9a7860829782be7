/*
 * A pooled pickup that grants lives once. Init shows the visual and enables the collider. The
 * first collider tagged Player to enter hides both and adds m_HeartCount × 2 lives to the current
 * character, so one heart gives 2 lives and three give 6. Recycle hands the object back to its
 * pool.
 */
using ObjectPool;
using UnityEngine;

/// <summary>
/// Hearts on the track: the player running through them gets lives back.
/// </summary>
[RequireComponent(typeof(PoolableObject))]
public class HeartCollection : MonoBehaviour
{
    #region Members

    protected const int LIVES_PER_HEART = 2;

    [SerializeField]
    protected int m_HeartCount = 1;
    [SerializeField]
    protected Collider2D m_Collider;
    [SerializeField]
    protected GameObject m_Visual;

    protected bool m_IsCollected;

    #endregion

    #region Unity Life Cycle

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (m_IsCollected || !other.CompareTag("Player") || GamePlayContext.Instance == null || GamePlayContext.Instance.CurrentCharacter == null)
        {
            return;
        }

        // The flag is set before lives are added, so a second trigger in the same frame is
        // ignored. Turning the collider off stops later triggers until Init.
        m_IsCollected = true;
        SetShown(false);
        GamePlayContext.Instance.CurrentCharacter.AddLife(m_HeartCount * LIVES_PER_HEART);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Call this on each reuse from the pool, or the heart stays hidden and counted as collected.
    /// </summary>
    public void Init()
    {
        m_IsCollected = false;
        SetShown(true);
    }

    public void Recycle()
    {
        GetComponent<PoolableObject>().Recycle();
    }

    #endregion

    #region Protected Methods

    protected void SetShown(bool shown)
    {
        if (m_Visual != null)
        {
            m_Visual.SetActive(shown);
        }
        if (m_Collider != null)
        {
            m_Collider.enabled = shown;
        }
    }

    #endregion
}
