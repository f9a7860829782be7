using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A playable bot: a context whose states are its modes (bot on the top lane, vehicle on the
/// bottom lane, special), each with its sub-states. It turns swipes and button presses into lane
/// changes, jumps and specials, keeps its lives and its moments of invincibility, and hands out
/// its anchors and visuals to the states and effects.
/// </summary>
public class Character : Context
{
    #region Members

    protected const string CLIP_SHADER = "TelraTia/Blend To Lerp Color Clip";
    protected const string CLIP_LEFT_PROPERTY = "_ClipLeft";
    protected const string CLIP_RIGHT_PROPERTY = "_ClipRight";

    [SerializeField]
    protected GameEnums.eCharacters m_CharacterId = GameEnums.eCharacters.NONE;
    [SerializeField]
    protected AnimationDataController m_AnimationController;
    [SerializeField]
    protected CharacterAnchors m_CharacterAnchors;
    [SerializeField]
    protected BotShadowController m_BotShadowController;
    [SerializeField]
    protected PowerUpVFX m_PowerUpVFX;
    [SerializeField]
    protected List<Collider2D> m_Colliders = new List<Collider2D>();
    [SerializeField]
    protected Collider2D m_TransformingToSpecialModeCollider;
    [SerializeField]
    protected List<Renderer> m_Renderers = new List<Renderer>();

    [Header("Speed per mode")]
    [SerializeField]
    protected float m_BotModeSpeed = 1f;
    [SerializeField]
    protected float m_VehiculeModeSpeed = 1.25f;
    [SerializeField]
    protected float m_SpecialModeSpeed = 1.5f;

    protected int m_LivesLeft;
    protected bool m_IsInvincible;
    protected Coroutine m_VulnerableCoroutine;

    protected GameEnums.eSwipe m_QueuedSwipe = GameEnums.eSwipe.NONE;
    protected bool m_IsJumping;
    protected bool m_IsTransformSlowDownActive;
    protected bool m_IsAutoJumpOutOfPortal;
    protected bool m_SpecialModeActivated;
    protected bool m_SpecialModeFinishing;
    protected bool m_SpecialModeHintShown;
    protected bool m_FtuxInvincible;

    public Action OnSpecialModeActivated;
    public Action OnJumpOutBridgeCompleteDelegate;
    public Action OnJumpInBridgeCompleteDelegate;
    public Action OnCharacterCaughtMorbot;
    public Action<float> OnCharacterHitObstacle;
    public Action<string> OnCharacterSubStateBeginDelegate;

    #endregion

    #region Properties / Accessors

    public GameEnums.eCharacters CharacterId
    {
        get { return m_CharacterId; }
    }

    public CharacterState CharacterState
    {
        get { return m_CurrentState as CharacterState; }
    }

    public AnimationDataController AnimationController
    {
        get { return m_AnimationController; }
    }

    public CharacterAnchors CharacterAnchors
    {
        get { return m_CharacterAnchors; }
    }

    public BotShadowController BotShadowController
    {
        get { return m_BotShadowController; }
        set { m_BotShadowController = value; }
    }

    public PowerUpVFX PowerUpVFX
    {
        get { return m_PowerUpVFX; }
    }

    public List<Collider2D> Colliders
    {
        get { return m_Colliders; }
    }

    public Collider2D TransformingToSpecialModeCollider
    {
        get { return m_TransformingToSpecialModeCollider; }
    }

    public GameEnums.eSwipe QueuedSwipe
    {
        get { return m_QueuedSwipe; }
        set { m_QueuedSwipe = value; }
    }

    public bool IsJumping
    {
        get { return m_IsJumping; }
        set { m_IsJumping = value; }
    }

    public bool IsTransformSlowDownActive
    {
        get { return m_IsTransformSlowDownActive; }
        set { m_IsTransformSlowDownActive = value; }
    }

    public bool IsAutoJumpOutOfPortal
    {
        get { return m_IsAutoJumpOutOfPortal; }
        set { m_IsAutoJumpOutOfPortal = value; }
    }

    public bool SpecialModeActivated
    {
        get { return m_SpecialModeActivated; }
        set { m_SpecialModeActivated = value; }
    }

    public bool SpecialModeFinishing
    {
        get { return m_SpecialModeFinishing; }
        set { m_SpecialModeFinishing = value; }
    }

    public bool SpecialModeHintShown
    {
        get { return m_SpecialModeHintShown; }
        set { m_SpecialModeHintShown = value; }
    }

    public bool FtuxInvincible
    {
        get { return m_FtuxInvincible; }
        set { m_FtuxInvincible = value; }
    }

    public int LivesLeft
    {
        get { return m_LivesLeft; }
    }

    /// <summary>
    /// The tutorial's character never takes damage.
    /// </summary>
    public bool IsInvincible
    {
        get { return m_IsInvincible || FtuxInvincible; }
    }

    #endregion

    #region Unity Life Cycle

    protected override void Awake()
    {
        base.Awake();
        m_LivesLeft = (int)GameConstants.CHARACTER_MAX_LIVES;
        OnSpecialModeActivated = ActivateSpecialMode;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        OnSpecialModeActivated = null;
        OnJumpOutBridgeCompleteDelegate = null;
        OnJumpInBridgeCompleteDelegate = null;
        OnCharacterCaughtMorbot = null;
        OnCharacterHitObstacle = null;
        OnCharacterSubStateBeginDelegate = null;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Starts in the mode of its lane: the vehicle on the bottom lane, the bot on the top one.
    /// The first mode begins by coming out of the portal.
    /// </summary>
    public virtual void Init()
    {
        m_LivesLeft = (int)GameConstants.CHARACTER_MAX_LIVES;
        QueuedSwipe = GameEnums.eSwipe.NONE;

        if (m_States == null)
        {
            FindStates();
        }

        for (int i = 0; i < m_States.Count; i++)
        {
            CharacterState mode = m_States[i] as CharacterState;
            if (mode != null)
            {
                mode.AssignContextToAllSubStates();
            }
        }

        bool onBottomLane = GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.BOTTOM;
        SetCurrentState(onBottomLane ? eCharacterStateId.VEHICULE_MODE : eCharacterStateId.BOT_MODE);
    }

    public float GetSpeed(eCharacterStateId stateId)
    {
        if (stateId == eCharacterStateId.VEHICULE_MODE)
        {
            return m_VehiculeModeSpeed;
        }
        if (stateId == eCharacterStateId.SPECIAL_MODE)
        {
            return m_SpecialModeSpeed;
        }
        return m_BotModeSpeed;
    }

    public void OnActionPress()
    {
        CharacterState.OnActionPress();
    }

    public void OnChangeLane()
    {
        CharacterState.OnChangeLane();
    }

    public void OnSpecialDone()
    {
        // The special mode is over: the next running must not transform again.
        SpecialModeActivated = false;
        SpecialModeFinishing = false;
        CharacterState.OnSpecialDone();
    }

    /// <summary>
    /// Up goes to the top lane; on the top lane there is nothing above, so the swipe is dropped.
    /// While another move plays, the swipe waits for the next run.
    /// </summary>
    public void OnSwipeUp()
    {
        OnVerticalSwipe(GameEnums.eSwipe.UP, GameEnums.eLane.TOP);
    }

    public void OnSwipeDown()
    {
        OnVerticalSwipe(GameEnums.eSwipe.DOWN, GameEnums.eLane.BOTTOM);
    }

    public void OnSwipeRight()
    {
        if (IsRunning())
        {
            CharacterState.OnSpecialPress();
        }
        else
        {
            QueuedSwipe = GameEnums.eSwipe.RIGHT;
        }
    }

    /// <summary>
    /// An invincible character ignores the hit; the sub-state decides what a hit does.
    /// </summary>
    public void OnObstacleHitted(string obstacleName, string segmentName)
    {
        if (IsInvincible || CharacterState == null)
        {
            return;
        }

        CharacterState.OnObstacleHitted();
    }

    /// <summary>
    /// The last life lost ends the run: the gameplay context decides what follows.
    /// </summary>
    public void RemoveLife(int lifeLostOnHit)
    {
        if (FtuxInvincible || m_LivesLeft <= 0)
        {
            return;
        }

        m_LivesLeft = Mathf.Max(0, m_LivesLeft - lifeLostOnHit);
        GameUI.Instance.UpdateLifeCount(m_LivesLeft);

        if (m_LivesLeft <= 0)
        {
            GamePlayContext.Instance.OnCharacterLivesDepleted(this);
        }
    }

    public void AddLife(int lives)
    {
        m_LivesLeft = Mathf.Min((int)GameConstants.CHARACTER_MAX_LIVES, m_LivesLeft + lives);
        GameUI.Instance.UpdateLifeCount(m_LivesLeft);
    }

    /// <summary>
    /// Hits are ignored from now on; the character blinks for the given time.
    /// </summary>
    public void MakeInvincible(float blinkDuration)
    {
        if (m_VulnerableCoroutine != null)
        {
            StopCoroutine(m_VulnerableCoroutine);
            m_VulnerableCoroutine = null;
        }

        m_IsInvincible = true;
    }

    /// <summary>
    /// Hits count again once the delay is over.
    /// </summary>
    public void MakeVulnerable(float delay)
    {
        if (m_VulnerableCoroutine != null)
        {
            StopCoroutine(m_VulnerableCoroutine);
        }

        if (delay <= 0f || !gameObject.activeInHierarchy)
        {
            m_VulnerableCoroutine = null;
            m_IsInvincible = false;
            return;
        }

        m_VulnerableCoroutine = StartCoroutine(VulnerableAfter(delay));
    }

    public void ChangeToClipShader()
    {
        ChangeShader(CLIP_SHADER, true);
    }

    /// <summary>
    /// Art is blank here, so a shader change only matters for the clip: any shader but the clip
    /// one shows the whole character again.
    /// </summary>
    public void ChangeShader(string shaderName, bool keepClip)
    {
        if (!keepClip)
        {
            SetClipValues(float.MinValue, float.MaxValue);
        }
    }

    /// <summary>
    /// Only the part of the sprites between the two world x values is drawn (portal mouths).
    /// </summary>
    public void SetClipValues(float left, float right)
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_Renderers[i].material.SetFloat(CLIP_LEFT_PROPERTY, left);
                m_Renderers[i].material.SetFloat(CLIP_RIGHT_PROPERTY, right);
            }
        }
    }

    public bool IsRunning()
    {
        return CharacterState != null && CharacterState.CurrentSubState != null &&
            CharacterState.CurrentSubState.StateId == (string)eCharacterSubStateId.RUNNING;
    }

    #endregion

    #region Protected Methods

    protected void OnVerticalSwipe(GameEnums.eSwipe swipe, GameEnums.eLane targetLane)
    {
        if (GamePlayContext.Instance.GetCurrentOrNextLane().LaneType == targetLane)
        {
            return;
        }

        if (IsRunning())
        {
            OnChangeLane();
        }
        else
        {
            QueuedSwipe = swipe;
        }
    }

    /// <summary>
    /// A full meter: the running sub-state transforms into the special mode.
    /// </summary>
    protected void ActivateSpecialMode()
    {
        SpecialModeActivated = true;
        SpecialModeFinishing = false;

        if (IsRunning() && CharacterState.StateId != (string)eCharacterStateId.SPECIAL_MODE)
        {
            CharacterState.OnSpecialActivated();
        }
    }

    protected IEnumerator VulnerableAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_IsInvincible = false;
        m_VulnerableCoroutine = null;
    }

    #endregion
}
