using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The rescue bots chasing Morocco's pod in the escape run: once the intro is over, every obstacle
/// the pod hits lets them close in, and the run is lost if they reach the pod.
/// </summary>
public class BotCollection : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<Collider2D> m_Colliders = new List<Collider2D>();
    [SerializeField]
    protected float m_CatchUpPerHit = 300f;
    [SerializeField]
    protected float m_CatchUpDuration = 0.5f;

    protected bool m_IsCatchingUp;
    protected Character m_Pod;
    #endregion

    #region Unity Life Cycle
    protected void OnDestroy()
    {
        if (m_Pod != null)
        {
            m_Pod.OnCharacterHitObstacle -= OnPodHit;
        }
    }

    protected void OnTriggerEnter2D(Collider2D collider)
    {
        if (m_IsCatchingUp && collider.CompareTag("Player"))
        {
            m_IsCatchingUp = false;
            GamePlayContext.Instance.OnCharacterLivesDepleted(GamePlayContext.Instance.CurrentCharacter);
        }
    }
    #endregion

    #region Public Methods
    public void EnableCollider()
    {
        SetColliders(true);
    }

    public void DisableCollider()
    {
        SetColliders(false);
    }

    public void StartCatchingUp()
    {
        m_IsCatchingUp = true;
        m_Pod = GamePlayContext.Instance.CurrentCharacter;
        m_Pod.OnCharacterHitObstacle += OnPodHit;
    }
    #endregion

    #region Private Methods
    private void OnPodHit(float hittingTime)
    {
        if (m_IsCatchingUp)
        {
            transform.DOLocalMoveX(transform.localPosition.x + m_CatchUpPerHit, m_CatchUpDuration);
        }
    }

    private void SetColliders(bool enabled)
    {
        for (int i = 0; i < m_Colliders.Count; i++)
        {
            m_Colliders[i].enabled = enabled;
        }
    }
    #endregion
}
