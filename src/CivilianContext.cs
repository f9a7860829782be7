/*
 * A pooled civilian that the player rescues. OnPrefabInstantiated builds its puppet once; Init
 * takes it from the pool, arms the hint timer, sets the start state and queues a one-time help
 * voice-over; Update, while in use and unsaved, pins the hint to the right camera edge, ticks the
 * timer and fires m_OnScreen when visible. Touching a player-tagged collider saves it, and
 * ReturnToPool resets it.
 */
using UnityEngine;

public class CivilianContext : Context
{
	#region Members

	protected const string HUMAN_BUILDER_PATH = "Prefabs/HumanPuppet/HumanBuilder";

	private const string HINT_CIV_HELP = "HINT_CIV_HELP_";
    private const string HINT_CIV_THANKS = "HINT_CIV_THANKS_";
    private const string RANDOM = "_RANDOM";
    private const string FEMMALE = "F";
    private const string MALE = "M";
    
	[SerializeField]
    protected Collider2D m_Collider = null;
    [SerializeField]
    protected AnimationDataController m_AnimationController = null;    
    [SerializeField]
    protected Transform m_PuppetContainer = null;
    [SerializeField]
    protected AnimationDataController m_HintController = null;    
    [SerializeField]
    protected AudioClip[] m_FemaleSaved = null;
    [SerializeField]
    protected AudioClip[] m_MaleSaved = null;
    [SerializeField]
    protected AudioClip m_SonarAudioHint = null;

    [SerializeField]
    protected string m_IdleHintAnimationName = "IdleWaves";

    [SerializeField]
    protected AlriLix m_BalloonHint = null;

    protected AnimationDataController.PlayerAnimationData m_HintIdleAnim = null;
    protected UnitData m_UnitData = null;
    protected HumanBuilder m_HumanBuilder = null;

    protected bool m_IsAvailable = true;
    protected bool m_IsSaved = false;
    /// <summary>
    /// Started in Init and ticked only in Update; on completion it calls ShowHint, wired in Awake.
    /// </summary>
    protected Timer m_HintDelayTimer = new Timer(2f);

    /// <summary>
    /// Invoked every frame while the civilian is on screen; Init sets it to PlayCiviliantHelpVo,
    /// replacing any earlier handlers.
    /// </summary>
    public System.Action m_OnScreen = null;

	#endregion

	#region Properties

    public bool IsAvailable
	{
		get
		{
			return m_IsAvailable;
		}
	}

    public bool IsSaved
    {
        get
        {
            return m_IsSaved;
        }
    }
    
    public UnitData UnitData
    {
        get
        {
            return m_UnitData;
        }
    }

    public Collider2D Collider
	{
		get
		{
            return m_Collider;
		}
	}

    public AnimationDataController AnimationController
    {
        get
        {
            return m_AnimationController;
        }
    }

    public HumanBuilder.eThemeKeys Gender
    {
        get
        {
            // Needs OnPrefabInstantiated to have run, since m_HumanBuilder is created there.
            return m_HumanBuilder.Theme;
        }
    }

	#endregion

	#region Methods
    
    protected override void Awake()
    {
		base.Awake();
		m_HintDelayTimer.m_OnDone = ShowHint;
		m_BalloonHint.gameObject.SetActive(false);
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerTransforming"))
        {
            // Saves only on the top lane, or on any lane when no unit data was given.
            if(GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.TOP || m_UnitData == null)
            {
                OnCivilianSaved();

                DeactivateCollider();
            }
        }
    }

    protected override void Update()
    {
        base.Update();

		// Runs only between Init and saving or ReturnToPool.
		if(!m_IsAvailable && !m_IsSaved)
		{
            MoveSonarHint();
			m_HintDelayTimer.Update();

            if (CiviliantOnScreen())
            {
                if (m_OnScreen != null)
                {
                    m_OnScreen();
                }                 
            }
		}
    }   

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnScreen = null;
    }

    public virtual void OnPrefabInstantiated()
    {
        // Loads the builder prefab from Resources and instantiates one per civilian; its Animator
        // then drives m_AnimationController, so Initialize comes after that assignment.
        m_HumanBuilder = Object.Instantiate<HumanBuilder>(Resources.Load<HumanBuilder>(HUMAN_BUILDER_PATH));

        m_HumanBuilder.SetupHuman(string.Empty);
        m_HumanBuilder.transform.parent = m_PuppetContainer;
        m_HumanBuilder.transform.localPosition = Vector3.zero;

        m_AnimationController.Animator = m_HumanBuilder.Animator;
        m_AnimationController.Initialize();
    }

    public virtual void Init(bool activateCollider, eCivilianStateId startStateId, UnitData unitData)
    {
        m_IsAvailable = false;

        if(activateCollider)
        {
            ActivateCollider();
        }

        m_HintDelayTimer.Start();

        m_UnitData = unitData;

        SetCurrentState(startStateId);

        if (GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY)
        {
            VOController.PlayVoiceOver(VoiceOverDataUtils.GetMissionCivilianHintVO(), null);
        }

        // Built here but played only when the timer fires ShowHint.
        m_HintIdleAnim = new AnimationDataController.PlayerAnimationData(m_IdleHintAnimationName, false);

        // Assigned with =, so it replaces rather than adds; the handler unsubscribes itself,
        // making the help line play once per Init.
        m_OnScreen = PlayCiviliantHelpVo;
    }

    public virtual void ActivateCollider()
    {
        // Enabled unless both forced values and infinite mode are on.
        if(!DisasterManager.Instance.UseForcedValues || !DisasterManager.Instance.InfiniteMode)
        {
            m_Collider.enabled = true;
        }        
    }

    public virtual void DeactivateCollider()
    {        
        m_Collider.enabled = false;        
    }

    /// <summary>
    /// The current state must be a CivilianState; the as-cast gives null otherwise and the call
    /// throws.
    /// </summary>
    public virtual void OnCharacterHitObstacle()
    {
        (m_CurrentState as CivilianState).OnCollisionWithObstacle();
    }

    public virtual void OnCharacterSpecialModeActivation()
    {
        (m_CurrentState as CivilianState).OnCharacterSpecialModeActivation();
    }
    
    protected virtual void MoveSonarHint()
    {
		// Resets the hint onto the civilian, then clamps its world x to the right camera edge;
		// e.g. edge 500 and civilian at 800 leave the hint at 500.
		m_HintController.transform.localPosition = Vector3.zero;
        float rightLimit = MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT);
        m_HintController.transform.position = new Vector3(Mathf.Clamp(m_HintController.transform.position.x, float.MinValue, rightLimit),
            m_HintController.transform.position.y, m_HintController.transform.position.z);
    }
    
    protected virtual bool CiviliantOnScreen()
    {               
        // Strictly between the left and right camera edges; a civilian exactly on an edge counts
        // as off screen.
        return transform.position.x < MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT) &&
			transform.position.x > MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT);
    }

    public virtual void ReturnToPool()
    {        
        m_IsAvailable = true;
        m_IsSaved = false;
        m_UnitData = null;

        // The timer is not stopped here, but Update no longer ticks it once m_IsAvailable is true.
        HideHint();

        transform.parent = SequencePoolController.Instance.transform;
        transform.localPosition = Vector3.zero;
    }

    public virtual void HideHint(bool disable = false)
    {              
        m_HintController.StopAnimation();
        m_HintController.gameObject.SetActive(false);
        m_BalloonHint.gameObject.SetActive(false);

        // Passing true also stops the delay timer, so ShowHint cannot bring the hint back.
        if(disable)
        {
            m_HintDelayTimer.Stop();
        }
    }

    public void PlayCiviliantHelpVo()
    {
        // Only English and French play the line; the key is built as, e.g., HINT_CIV_HELP_F_RANDOM
        // for a female civilian.
        if(LocalizationManager.Instance.CurrentSystemLanguage == SystemLanguage.English || LocalizationManager.Instance.CurrentSystemLanguage == SystemLanguage.French)
        {
            string gender = MALE;
            if (Gender == HumanBuilder.eThemeKeys.Female)
            {
                gender = FEMMALE;
            }

            VOController.PlayVoiceOver(HINT_CIV_HELP + gender + RANDOM, null);
        }
        
        // Removed even when no line played, so m_OnScreen stops calling it.
        m_OnScreen -= PlayCiviliantHelpVo;   
    }

    public void PlayCiviliantThanksVo()
    {
        if (LocalizationManager.Instance.CurrentSystemLanguage == SystemLanguage.English || LocalizationManager.Instance.CurrentSystemLanguage == SystemLanguage.French)
        {
            string gender = MALE;
            if (Gender == HumanBuilder.eThemeKeys.Female)
            {
                gender = FEMMALE;
            }

            VOController.PlayVoiceOver(HINT_CIV_THANKS + gender + RANDOM, null);
        }
    }

    protected virtual void OnCivilianSaved()
    {
        m_Collider.enabled = false;
        HideHint();
        m_IsSaved = true;

        // In the evacuate-city mission, touch input is switched off when the panel's civilian
        // count reads 2 at this point.
        if ((GameUI.Instance.MissionUIPanel.GameType == GameEnums.eGameType.EVACUATE_CITY)
            && (GameUI.Instance.MissionUIPanel as CivilianMissionPanel).CurrentCivilianCount == 2)
        {
            GameUI.Instance.TouchController.gameObject.SetActive(false);
        }

        if (m_HumanBuilder.Theme == HumanBuilder.eThemeKeys.Female)
        {
            AudioManager.Instance.PlayRandomSFX(m_FemaleSaved);
        }
        else
        {
            AudioManager.Instance.PlayRandomSFX(m_MaleSaved);
        }

        (m_CurrentState as CivilianState).OnCollisionWithBot();
    }

    protected virtual void ShowHint()
    {
        // Civilians without unit data never show the hint or play the sonar sound.
        if(m_UnitData == null)
        {
            return;
        }

        m_HintController.gameObject.SetActive(true);
		m_HintController.PlayAnimation(m_HintIdleAnim);
        m_BalloonHint.gameObject.SetActive(true);

        AudioManager.Instance.PlaySFX(m_SonarAudioHint);
    }

	#endregion
}
