using UnityEngine;

/// <summary>
/// A hazard of a special event or a leader attack: placed on a lane ahead of the character, it
/// scrolls with the track and hits the character when they meet on the same lane.
/// </summary>
public class Incident : MonoBehaviour
{
    #region Members
    /// <summary>
    /// Where the incident starts, from the lane's character anchor: ahead of the character.
    /// </summary>
    protected readonly Vector3 POSITION_OFFSET_FROM_CHARACTER_ANCHOR = new Vector3(700f, 0f, -1f);

    [SerializeField]
    protected Collider2D m_Collider = null;
    [SerializeField]
    protected Impact m_Impact = null;
    [Header("Camera Shake")]
    [SerializeField]
    protected float m_Duration = 0.3f;
    [SerializeField]
    protected float m_Strength = 10f;

    protected Lane m_Lane;
    protected bool m_Move;
    protected bool m_IsDestroyed;
    protected float m_LeftScreenEdge;
    protected float m_SpeedMultiplier = 1f;

    /// <summary>
    /// Raised when a special power clears the incident before it reaches the character.
    /// </summary>
    public System.Action<Incident> m_OnClearedBySpecial;
    #endregion

    #region Properties
    public bool IsDestroyed { get { return m_IsDestroyed; } }
    public float SpeedMultiplier { set { m_SpeedMultiplier = value; } }
    #endregion

    #region Unity Life Cycle
    protected virtual void Update()
    {
        if (m_Move && !m_IsDestroyed)
        {
            UpdatePosition();
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (m_IsDestroyed)
        {
            return;
        }

        LaneProjectile special = collider.GetComponent<LaneProjectile>();
        if (special != null)
        {
            if (m_Lane != null && special.Reaches(m_Lane.LaneType))
            {
                SelfDestroy(false);
                m_OnClearedBySpecial.SafeInvoke(this);
            }
            return;
        }

        if (!collider.CompareTag("Player"))
        {
            return;
        }

        // Like the flame thrower, only a character on (or moving to) this lane is hit.
        if (GamePlayContext.Instance.GetCurrentOrNextLane() == m_Lane && !GamePlayContext.Instance.CurrentCharacter.IsInvincible)
        {
            GamePlayContext.Instance.CurrentCharacter.OnObstacleHitted(GetType().Name, DisasterManager.Instance.CurrentLevelData.CityType.ToString());
            SelfDestroy(true);
        }
    }
    #endregion

    #region Public Methods
    public virtual void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier, bool moveOnInit = true, GameEnums.eLane defaultLane = GameEnums.eLane.NONE)
    {
        m_LeftScreenEdge = leftScreenEdge;
        m_SpeedMultiplier = speedMultiplier;
        m_IsDestroyed = false;
        m_Move = moveOnInit;

        // Before the placement, which keeps a leader attack's collider off until its shot lands.
        ActivateCollider();
        PlaceOnLane(defaultLane);
    }

    public virtual void ActivateCollider()
    {
        m_Collider.enabled = true;
    }

    public virtual void DeactivateCollider()
    {
        m_Collider.enabled = false;
    }

    public virtual void OnCharacterChangedLane(GameEnums.eLane activatedLaneType)
    {
    }

    public void StartMovement()
    {
        m_Move = true;
    }

    public void StopMovement()
    {
        m_Move = false;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// NONE aims at the lane the character is on.
    /// </summary>
    protected virtual void PlaceOnLane(GameEnums.eLane defaultLane)
    {
        Lane current = GamePlayContext.Instance.CurrentLane;
        if (defaultLane == GameEnums.eLane.NONE || current.LaneType == defaultLane)
        {
            m_Lane = current;
        }
        else
        {
            m_Lane = GamePlayContext.Instance.GetNextLane();
        }

        SetStartPosition();
    }

    protected virtual void SetStartPosition()
    {
        transform.parent = m_Lane.transform;
        Vector3 anchor = m_Lane.CharacterAnchor.localPosition;
        transform.localPosition = anchor + POSITION_OFFSET_FROM_CHARACTER_ANCHOR;
    }

    /// <summary>
    /// Scrolls with the track; once past the left screen edge the incident is gone.
    /// </summary>
    protected virtual void UpdatePosition()
    {
        transform.position += Vector3.left * SequenceController.Instance.BaseSpeed * m_SpeedMultiplier * Time.deltaTime;

        if (transform.position.x < m_LeftScreenEdge)
        {
            SelfDestroy(false);
        }
    }

    protected virtual void SelfDestroy(bool characterHit)
    {
        m_IsDestroyed = true;
        DeactivateCollider();
        StopMovement();

        if (characterHit)
        {
            if (m_Impact != null)
            {
                m_Impact.Play();
            }
            MiniGameCameraHandler.Instance.ShakeCamera(m_Duration);
        }

        Destroy(gameObject, 2f);
    }
    #endregion
}
