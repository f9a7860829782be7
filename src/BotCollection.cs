using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rescue bots chasing Morocco's pod in the escape run: once the intro is over they slowly
/// catch up, and the run is lost if they reach the pod.
/// </summary>
public class BotCollection : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<Collider2D> m_Colliders = new List<Collider2D>();
    [SerializeField]
    protected float m_CatchUpSpeed = 15f;

    protected bool m_IsCatchingUp;
    #endregion

    #region Properties
    public bool IsCatchingUp { get { return m_IsCatchingUp; } }
    #endregion

    #region Unity Life Cycle
    protected void Update()
    {
        if (m_IsCatchingUp)
        {
            transform.localPosition += Vector3.right * m_CatchUpSpeed * Time.deltaTime;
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
    }
    #endregion

    #region Private Methods
    private void SetColliders(bool enabled)
    {
        for (int i = 0; i < m_Colliders.Count; i++)
        {
            m_Colliders[i].enabled = enabled;
        }
    }
    #endregion
}
