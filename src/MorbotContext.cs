/*
 * Loads a morbot puppet under an anchor, binds its animator and named child transforms, and drives
 * the morbot's states and sounds. Load records level and type, then either instantiates the puppet
 * asset or, if one exists, marks a reskin; both paths continue in the OnMorbotLoaded coroutine at
 * the end of the frame. That coroutine sets up the animator and weapon explosion only for a fresh
 * puppet, notifies observers of a load or a reskin, collects the shooting and machine anchors,
 * then enters the start state. State changes are ignored until a puppet exists, except through
 * SetCurrentStateVariableDuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.BudgeAnimations;
using UnityEngine;

/// <summary>
/// Ensures the loader component is present, so the GetComponent fallback in Awake finds it.
/// </summary>
[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class MorbotContext : Context
{
    /// <summary>
    /// Different types of morbot.
    /// </summary>
    public enum eMorbotType
    {
        COMMON = 0,
        LEADER
    }

    /// <summary>
    /// Different orientations to compare the various scaling of the morbots animations
    /// </summary>
    public enum eMorbotOrientation
    {
        /// <summary>
        /// The setter below picks the sign from which value it is given, not from these numbers,
        /// though LEFT matches a positive anchor x scale.
        /// </summary>
        LEFT = 1,
        RIGHT = -1
    }

    private const string MORBOT_ASSET_NAME = "Morbot";

    #region Variables

    [Header("Core Components")]
    [SerializeField]
    protected AnimationDataController m_AnimationController = null;
    [SerializeField]
    protected Dictionary <string, List<AnimationDataController.PlayerAnimationData>> m_AnimationSequences = null;

    /// <summary>
    /// Entered at the end of OnMorbotLoaded; Load overwrites it only when given an ID other than
    /// NONE.
    /// </summary>
    [Header("Core Parameters")]
    [TypeSafeEnum(typeof(eMorebotStateId))]
    [SerializeField]
    protected string m_StartStateID = null;
    [ReadOnly]
    [SerializeField]
    private eMorbotType m_CurrentMorbotType;
    [ReadOnly]
    [SerializeField]
    private GameEnums.eLevel m_CurrentMorbotLevelType;

    [Header("Dynamic Loading")]
    [SerializeField]
    private Transform m_PuppetAnchor = null;
    [SerializeField]
    private ResourceAssetLoader.Loader m_Loader = null;

    /// <summary>
    /// Null until the first load; it decides between instantiating and reskinning, and gates
    /// SetCurrentStateSkipAnim.
    /// </summary>
    private GameObject m_Puppet = null;
    /// <summary>
    /// Set on the first Load that finds a puppet and never cleared here, so every later load sends
    /// the reskin notification.
    /// </summary>
    private bool m_Reskinned = false;
    private ParticleSystem m_WeaponDamageParticleSystem = null;
    private Transform m_ProjectileShootLeftAnchor;
    private Transform m_ProjectileShootUpAnchor;
    private Transform m_ProjectileShootRightAnchor;
    private Transform m_DisasterMachineAnchor;

    [SerializeField]
    private AudioClip m_LoopingSFX;

    /// <summary>
    /// The names below are matched exactly against the puppet's child transforms, inactive ones
    /// included.
    /// </summary>
    private const string WEAPON_DAMAGE_PREFAB_NAME = "WeaponExplosion";
    private const string WEAPON_EXPLOSION_ANCHOR_NAME = "TBottomArm_child";
    private const string SHOOT_LEFT_NAME = "Glow";
    private const string SHOOT_RIGHT_NAME = "Glow 2";
    private const string SHOOT_UP_ANCHOR_NAME = "LeftHand 2";
    private const string MACHINE_ANCHOR_NAME = "Machine05";

    #endregion

    #region Notifications

    /// <summary>
    /// Loaded payload is puppet, level and type; reskin payload is the type only.
    /// </summary>
    public const string PUPPET_LOADED_NOTIFICATION  = "PuppetLoaded";
    public const string PUPPET_RESKIN_NOTIFICATION  = "PuppetReskin";

    #endregion

    #region Getter/Setter

    public AnimationDataController AnimationController
    {
        get
        {
            return m_AnimationController;
        }
    }

    public ParticleSystem WeaponDamageParticleSystem
    {
        get
        {
            return m_WeaponDamageParticleSystem;
        }
    }

    /// <summary>
    /// Reads LEFT only for a positive x scale, so zero counts as RIGHT. The setter keeps the
    /// magnitude and sets the sign: x = -2 set to LEFT becomes 2.
    /// </summary>
    public eMorbotOrientation CurrentOrientation
    {
        get
        {
            if (m_PuppetAnchor.localScale.x > 0)
            {
                return eMorbotOrientation.LEFT;
            }

            return eMorbotOrientation.RIGHT;
        }
        set
        {
            Vector3 buff = m_PuppetAnchor.transform.localScale;
            float shouldBePositive = (value == eMorbotOrientation.LEFT) ? 1 :  -1;
            buff.x = Mathf.Abs(buff.x) * shouldBePositive;
            m_PuppetAnchor.transform.localScale = buff;
        }
    }

    public eMorbotType CurrentMorbotType { get { return m_CurrentMorbotType; } }

    public Transform ProjectileShootLeftAnchor
    {
        get
        {
            return m_ProjectileShootLeftAnchor;
        }
    }

    public Transform ProjectileShootRightAnchor
    {
        get
        {
            return m_ProjectileShootRightAnchor;
        }
    }

    public Transform ProjectileShootUpAnchor
    {
        get
        {
            return m_ProjectileShootUpAnchor;
        }
    }

    public Transform DisasterMachineAnchor
    {
        get
        {
            return m_DisasterMachineAnchor;
        }
    }

    #endregion

    #region Dictionnaries

    /// <summary>
    /// Shoot sounds used for leaders; a leader on a level missing here plays nothing.
    /// </summary>
    private readonly Dictionary<GameEnums.eLevel, string> SHOOTSFX_BY_LEVEL = new Dictionary<GameEnums.eLevel, string> {
        { GameEnums.eLevel.GRIFFIN_ROCK, "TRR_MB_Shoots" },
        { GameEnums.eLevel.SEAWEED_TOWN, "TRR_MB_Shoots" },
        { GameEnums.eLevel.FROSTBURG, "TRR_FB_MorebotsShoot" }
    };

    #endregion

    /// --------------------------------------------------------------------------
    /// <summary>
    /// Get the attached components.
    /// </summary>
    protected override void Awake()
    {
        base.Awake ();

        if(m_Loader == null)
        {
            m_Loader = GetComponent<ResourceAssetLoader.Loader>();
        }
    }

    public void SetStartState(eMorebotStateId startStateID)
    {
        m_StartStateID = (string) startStateID;
    }

    /// <summary>
    /// The start ID is a string compared with the NONE ID, so the default argument keeps whatever
    /// start state was set before.
    /// </summary>
    public void Load(eMorbotType type = eMorbotType.COMMON, string startStateId = "NONE")
    {
        m_CurrentMorbotLevelType = GamePlayContext.Instance.CurrentLevel;
        m_CurrentMorbotType = type;

        if (startStateId != (string) eMorebotStateId.NONE)
        {
            SetStartState((eMorebotStateId) startStateId);
        }

        if (m_Puppet == null)
        {
            // The asset is parented to the puppet anchor with worldPositionStays false.
            GameObject asset = m_Loader.LoadAndAssignAssetAsChildren(MORBOT_ASSET_NAME,
                                                                     m_PuppetAnchor,
                                                                     worldPositionStays:false);

            StartCoroutine(OnMorbotLoaded(MORBOT_ASSET_NAME, asset));
        }
        else
        {
            // The empty name and null asset make the coroutine skip animator and explosion setup
            // and keep the existing puppet.
            m_Reskinned = true;
            StartCoroutine(OnMorbotLoaded(string.Empty, null));
        }
    }

    /// <summary>
    /// Plays nothing while SFX are muted. Every morbot uses the same constant tag, so stop and
    /// volume calls address that one shared loop.
    /// </summary>
    public virtual void PlayFlyingSFX()
    {
        if (!AudioManager.Instance.IsSFXMuted)
        {
            if (m_CurrentMorbotType == eMorbotType.COMMON)
            {
                AudioManager.Instance.PlayLoopingSFX(FLYING_SFX_TAG, "TRR_MB_GreyFlying_START", "TRR_MB_GreyFlying_LOOP", "TRR_MB_GreyFlying_END", 1f, false);
            }
            else if (m_CurrentMorbotType == eMorbotType.LEADER)
            {
                AudioManager.Instance.PlayLoopingSFX(FLYING_SFX_TAG, "TRR_MB_OrangeFlying_START", "TRR_MB_OrangeFlying_LOOP", "TRR_MB_OrangeFlying_END", 1f, false);
            }
        }
    }

    /// <summary>
    /// Common morbots always use one fixed clip; leaders look up the clip for the level recorded by
    /// Load.
    /// </summary>
    public void PlayShootSFX()
    {
        if (m_CurrentMorbotType == eMorbotType.COMMON)
        {
            AudioManager.Instance.PlaySFX("TRR_MB_Shoots");
        }
        else if (SHOOTSFX_BY_LEVEL.ContainsKey(m_CurrentMorbotLevelType))
        {
            AudioManager.Instance.PlaySFX(SHOOTSFX_BY_LEVEL[m_CurrentMorbotLevelType]);
        }
    }

    public virtual void StopFlyingSFX()
    {
        AudioManager.Instance.StopLoopingSFX(FLYING_SFX_TAG, true);
    }

    public virtual void UpdateSFXVolume(float ratio)
    {
        AudioManager.Instance.ChangeLoopingSFXVolume(FLYING_SFX_TAG, ratio);
    }

    private const string FLYING_SFX_TAG = "FLYING_SFX_TAG";

    /// --------------------------------------------------------------------------
    /// <summary>
    /// Action executed when the puppet has been loaded.
    /// </summary>
    /// <param name="assetName">The name of the asset.</param>
    /// <param name="asset">The loaded asset.</param>
    private IEnumerator OnMorbotLoaded(string assetName, GameObject asset)
    {        
        // The puppet is touched only after waiting for the end of the frame.
        yield return new WaitForEndOfFrame();

        // True only on the fresh-load path, where Load passed the asset name.
        if (string.Equals(assetName, MORBOT_ASSET_NAME))
        {
            m_Puppet = asset;
            m_AnimationController.Animator = m_Puppet.GetComponent <BudgeAnimator>();
            m_AnimationController.Animator.PlayAutomatically = false;
            m_AnimationController.Animator.DefaultAnimations = new AnimationClip[0];
            m_AnimationController.StopAnimation();
            SetWeaponExplosionParticleSystem();
        }

        if (!m_Reskinned)
        {
            NotifyObservers(new sNotification(PUPPET_LOADED_NOTIFICATION, new object[] { m_Puppet, m_CurrentMorbotLevelType, m_CurrentMorbotType }));
        }
        else
        {
            NotifyObservers(new sNotification(PUPPET_RESKIN_NOTIFICATION, new object[] { m_CurrentMorbotType }));
        }

        // Runs on reskins too, scanning the existing puppet again.
        GetAnchorsFromPuppet();

        // Entering the state here is what starts the morbot's behaviour once the puppet is ready.
        SetCurrentStateSkipAnim(m_StartStateID, false);
    }

    /// <summary>
    /// Finds the first child named after the explosion anchor and loads the explosion prefab under
    /// it; if none is found, WeaponDamageParticleSystem stays null.
    /// </summary>
    private void SetWeaponExplosionParticleSystem()
    {
        int cpt = 0;
        Transform[] childTransform = m_Puppet.GetComponentsInChildren<Transform>(true);
        int childCount = childTransform.Length;
        Transform explosionAnchor = null;

        for (; cpt < childCount; cpt++)
        {
            if (childTransform[cpt].name == WEAPON_EXPLOSION_ANCHOR_NAME)
            {
                explosionAnchor = childTransform[cpt];
                break;
            }
        }

        if (explosionAnchor != null)
        {
            GameObject weaponExplosionGO = m_Loader.LoadAndAssignAssetAsChildren(WEAPON_DAMAGE_PREFAB_NAME,
                                                                                 explosionAnchor,
                                                                                 worldPositionStays: true);

            // The first particle system under the prefab, inactive ones included, is exposed
            // through WeaponDamageParticleSystem.
            m_WeaponDamageParticleSystem = weaponExplosionGO.GetComponentInChildren<ParticleSystem>(true);
        }
    }

    /// <summary>
    /// Without a puppet the request is dropped. The skip flag is set on the outgoing state before
    /// switching.
    /// </summary>
    public void SetCurrentStateSkipAnim(string stateId, bool skipEndAnimation = false)
    {
        if(m_Puppet != null)
        {
            if (m_CurrentState != null)
            {
                (m_CurrentState as MorbotState).SkipEndAnimation = skipEndAnimation;
            }

            base.SetCurrentState(stateId);
        }
    }

    /// <summary>
    /// Speeds the target state's end animation to fit the requested time: length 1.2 over 0.6 gives
    /// a multiplier of 2. A zero duration divides by zero and yields an infinite multiplier.
    /// </summary>
    public void SetCurrentStateVariableDuration(string stateId, float transitionDuration)
    {
        MorbotState buff = GetState(stateId) as MorbotState;
        if (buff != null)
        {
            buff.EndAnimationSpeedMultiplier = buff.EndAnimationLength / transitionDuration;
        }

        // Calls the base directly, so unlike the other setters it switches even before a puppet is
        // loaded.
        base.SetCurrentState(stateId);
    }

    /// <summary>
    /// Routes every plain state change through the puppet check, with end animations not skipped.
    /// </summary>
    public override void SetCurrentState(string stateId)
    {
        SetCurrentStateSkipAnim(stateId, false);
    }

    /// <summary>
    /// Assigns the four anchors by child name; until all four are set, a later child with the same
    /// name replaces an earlier match.
    /// </summary>
    private void GetAnchorsFromPuppet()
    {
        Transform[] childTransform = m_Puppet.GetComponentsInChildren<Transform>(true);
        int childCount = childTransform.Length;

        for (int cpt = 0; cpt < childCount; cpt++)
        {
            if (childTransform[cpt].name == SHOOT_LEFT_NAME)
            {
                m_ProjectileShootLeftAnchor = childTransform[cpt];
            }
            else if (childTransform[cpt].name == SHOOT_RIGHT_NAME)
            {
                m_ProjectileShootRightAnchor = childTransform[cpt];
            }
            else if (childTransform[cpt].name == SHOOT_UP_ANCHOR_NAME)
            {
                m_ProjectileShootUpAnchor = childTransform[cpt];
            }
            else if (childTransform[cpt].name == MACHINE_ANCHOR_NAME)
            {
                m_DisasterMachineAnchor = childTransform[cpt];
            }
            
            // The fields are never cleared, so on a reskin all four are already set and the scan
            // stops after the first child, keeping the earlier transforms.
            if(m_ProjectileShootLeftAnchor != null && m_ProjectileShootRightAnchor != null && m_ProjectileShootUpAnchor != null && m_DisasterMachineAnchor != null)
            {
                break;
            }
        }
    }
}
