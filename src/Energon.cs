/*
 * A collectible pickup that scores when a collider tagged Player or PlayerTransforming enters its
 * trigger, then tells its owner through two actions. Init clears the state flags and derives the
 * type and sound name from the cube flag and value. The owner turns the collider on and off with
 * ActivateCollider and DeactivateCollider. GoToPlayer makes Update pull the object toward the
 * current character each frame until it is close enough to snap onto it. Collect and SelfDestroy
 * both hide the visuals, and their flags then block collider activation and movement until the
 * next Init.
 */
using UnityEngine;
using System;

public class Energon : MonoBehaviour
{
    public enum eEnergonType
    {
        SIMPLE,
        BIG,
        CUBE
    }

    /// <summary>
    /// Static, so it counts pickups across every Energon instance; only OnTriggerEnter2D increments
    /// it.
    /// </summary>
    public static float m_CurrentPickUpCount = 0;

    /// <summary>
    /// Units per second along the direction to the character, scaled by Time.deltaTime in Update.
    /// </summary>
    private const float GOTO_PLAYER_SPEED = 1500f;
    /// <summary>
    /// Distance within which Update snaps the object onto the character instead of stepping toward
    /// it.
    /// </summary>
    private const float TELEPORT_THREASHOLD = 50f;

    /// <summary>
    /// Action - to be used to communicate with the owner control (EnergonPattern)
    /// </summary>
    public Action OnEnergonCubeTriggered;

    /// <summary>
    /// Action - to be used to communicate with the owner control (EnergonPattern)
    /// </summary>
    public Action<eEnergonType> OnEnergonTriggered;

    [SerializeField]
    protected GameObject m_VisualContainer;
    [SerializeField]
    protected GameObject m_EffectContainer;
    [SerializeField]
    protected Collider2D m_Collider;
    [SerializeField]
    protected GameEnums.eLane m_LaneType;
    [SerializeField]
    protected bool m_IsEnergonCube;
    [SerializeField]
    protected float m_EnergonValue = 1;

    protected string m_CollectedSFX;
    protected bool m_IsCollected = false;
    protected bool m_IsDestroyed = false;
    /// <summary>
    /// Set by GoToPlayer and cleared only by Init; while true, DeactivateCollider leaves the
    /// collider enabled so a homing pickup can still be triggered.
    /// </summary>
    protected bool m_IsGoingToPlayer = false;
    protected eEnergonType m_Type;

    #region Properties
    public Collider2D Collider
    {
        get
        {
            return m_Collider;
        }
    }

    public GameEnums.eLane LaneType
    {
        get
        {
            return m_LaneType;
        }
    }
    #endregion

    #region MonoBehaviour Overrides
    protected virtual void Awake()
    {
        DeactivateCollider();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerTransforming"))
        {
            m_CurrentPickUpCount++;

            // Collect runs before the notifications, so owners are told only after the pickup is
            // hidden and marked collected.
            Collect(collider.bounds.center);

            if (OnEnergonTriggered != null)
            {
                OnEnergonTriggered(m_Type);
            }

            if (m_IsEnergonCube && OnEnergonCubeTriggered != null)
            {
                OnEnergonCubeTriggered();
            }

        }
    }

    private void Update()
    {
        if (m_IsGoingToPlayer && !m_IsCollected && !m_IsDestroyed)
        {
            // Within TELEPORT_THREASHOLD the object snaps onto the character, and if its collider
            // is off no trigger can fire, so it hides itself. Farther away it moves
            // GOTO_PLAYER_SPEED * deltaTime toward the character; at 60 fps that is 25 units a
            // frame.
            if ((GamePlayContext.Instance.CurrentCharacter.gameObject.transform.position - transform.position).magnitude <= TELEPORT_THREASHOLD)
            {
                transform.position = GamePlayContext.Instance.CurrentCharacter.gameObject.transform.position;
                if (!m_Collider.enabled)
                {
                    Hide();
                }
            }
            else
            {
                transform.position += (GamePlayContext.Instance.CurrentCharacter.gameObject.transform.position - transform.position).normalized * GOTO_PLAYER_SPEED * Time.deltaTime;
            }
        }
    }

    private void OnDestroy()
    {
        OnEnergonCubeTriggered = null;
        OnEnergonTriggered = null;
    }
    #endregion

    #region Public Methods
    public virtual void Init()
    {
        m_IsCollected = false;
        m_IsDestroyed = false;
        m_IsGoingToPlayer = false;

        Show();

        // Type is chosen by precedence: the cube flag wins, else a value above 1 means BIG, else
        // SIMPLE; value 1 gives SIMPLE, value 2 gives BIG.
        if (m_IsEnergonCube)
        {
            m_Type = eEnergonType.CUBE;
        }
        else if (m_EnergonValue > 1)
        {
            m_Type = eEnergonType.BIG;
        }
        else
        {
            m_Type = eEnergonType.SIMPLE;
        }

        // The same rule picks the sound: a cube or a value above 1 takes the big-gem name,
        // anything else keeps the regular one.
        m_CollectedSFX = "TRR_IG_Gem";

        if (m_IsEnergonCube || m_EnergonValue > 1)
        {
            m_CollectedSFX = "TRR_IG_BigGem";
        }
    }

    public virtual void ActivateCollider()
    {
        // Collected or self-destroyed pickups stay untouchable until Init clears both flags.
        if (!m_IsCollected && !m_IsDestroyed)
        {
            m_Collider.enabled = true;
        }
    }

    public virtual void DeactivateCollider()
    {
        if (!m_IsGoingToPlayer)
        {
            m_Collider.enabled = false;
        }
    }

    public virtual void SelfDestroy()
    {
        // A pickup that was already collected is left as it is, so SelfDestroy never overrides a
        // collection.
        if (!m_IsCollected)
        {
            m_IsDestroyed = true;
            DeactivateCollider();
            Hide();
        }
    }

    public virtual void Collect(Vector3 trailStartPosition)
    {
        // Scoring and the trail are skipped while the character is finishing special mode or has
        // no state; the pickup is still hidden and marked collected below.
        if (!GamePlayContext.Instance.CurrentCharacter.SpecialModeFinishing && GamePlayContext.Instance.CurrentCharacter.CurrentState != null)
        {
            // Accumulate Score if we are not special mode finishing (triggertime)
            if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId != eCharacterStateId.SPECIAL_MODE)
            {
                CollectableCounter.Instance.Add(m_EnergonValue);
            }
            else
            {
                // During SPECIAL_MODE only half the value counts; a value of 2 adds 1.
                CollectableCounter.Instance.Add(m_EnergonValue * 0.5f);
            }

            GameUI.Instance.EnergonMeterUI.SpawnEnergonTrail(trailStartPosition, m_EnergonValue);

        }

        DeactivateCollider();
        Hide();
        // Set last; from here on Update stops homing and ActivateCollider and SelfDestroy do
        // nothing.
        m_IsCollected = true;
    }

    public virtual void GoToPlayer()
    {
        m_IsGoingToPlayer = true;
    }
    #endregion

    #region Helper Methods
    protected virtual void Show()
    {
        m_VisualContainer.SetActive(true);
        m_EffectContainer.SetActive(false);
    }

    protected virtual void Hide()
    {
        m_VisualContainer.SetActive(false);

        // The pickup effect is shown only at HIGH or MID_END quality; at other levels hiding
        // leaves nothing visible.
        ToggableGFX.eLevel gfxLevel = ToggableGFX.GetQualityLevel();

        if (gfxLevel == ToggableGFX.eLevel.HIGH || gfxLevel == ToggableGFX.eLevel.MID_END)
        {
            m_EffectContainer.SetActive(true);
        }
    }
    #endregion
}
