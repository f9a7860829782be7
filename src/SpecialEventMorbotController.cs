/*
 * Drives a scripted leader enemy through a fight. It loads the leader puppet as a child and flies
 * it along intro anchors. It then parks it at hover anchors picked from the player character's
 * mode, charges and fires at either the road or the bot, and crosses between those two sides along
 * a transition path. It also plays gun-jam and outro effects. Intro and hover moves use iTween,
 * while the side switch uses DOTween. m_CurrentShootState picks the hover anchors, the charge
 * target and the shoot animation, and m_DoHovering blocks hover moves while a spray incident's
 * attack runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class SpecialEventMorbotController : Observer
{
    /// <summary>
    /// Seconds per intro segment; with 5 intro anchors the whole path tween lasts 0.5 * 4 = 2 s.
    /// </summary>
    private const float INTRO_ANCHOR_TO_ANCHOR_TIME = 0.5f;

    private const float HOVER_ANCHOR_TRANSITION_DURATION = 0.5f;

    /// <summary>
    /// Child transform names searched in the loaded puppet when it reports PuppetLoaded; the
    /// matches replace the inspector projectile anchors.
    /// </summary>
    private const string PROJECTILE_ANCHOR_SHOOT_ROAD_NAME = "Glow";
    private const string PROJECTILE_ANCHOR_SHOOT_BOT_NAME = "Glow 2";

    private const float HOVER_BOT_MODE_X_OFFSET_SHOOT_ROAD = 250;
    private const float HOVER_VEHICLE_MODE_X_OFFSET_SHOOT_ROAD = 628.4667f;
    private const float HOVER_SPECIAL_MODE_X_OFFSET_SHOOT_ROAD = 900;

    private const float HOVER_BOT_MODE_X_OFFSET_SHOOT_BOT = -250;
    private const float HOVER_VEHICLE_MODE_X_OFFSET_SHOOT_BOT = -628.4667f;
    private const float HOVER_SPECIAL_MODE_X_OFFSET_SHOOT_BOT = -900;

    /// <summary>
    /// TRANSITION is set while the DOTween side switch runs; in it, ChargeShot stops the charge and
    /// UpdateHoverPosition moves nothing.
    /// </summary>
    public enum ShootState
    {
        INTRO,
        TRANSITION,
        SHOOT_ROAD,
        SHOOT_BOT
    }

    #region AnimationMessages
    public Action m_OnIntroFinished;
    /// <summary>
    /// Cleared right after each Shoot invokes it, so a listener must be assigned again before every
    /// shot.
    /// </summary>
    public Action<Vector3> m_OnProjectileFired;
    /// <summary>
    /// Raised by SetShootPosition when no move is needed, or when a side-switch path completes.
    /// </summary>
    public Action m_OnMorbotInPosition;
    #endregion

    #region Inspector
    [Header("Components")]
    [SerializeField]
    private MorbotContext m_MorbotContext;

    [Header("ChargingEffect")]
    [SerializeField]
    private MorbotLeaderChargingEffect m_GriffinRockChargingEffectPrefab;
    [SerializeField]
    private MorbotLeaderChargingEffect m_FrostBurgChargingEffectPrefab;
    [SerializeField]
    private MorbotLeaderChargingEffect m_SeaweedTownChargingEffectPrefab;
    [SerializeField]
    private MorbotLeaderChargingEffect m_TechnopolisChargingEffectPrefab;

    /// <summary>
    /// Intro anchor index at which UpdateCurrentIntroAnchorIndex switches the puppet to
    /// CHARGE_SHOOT_ROAD; 0 means the switch happens on the first call made by StartIntroSequence.
    /// </summary>
    [SerializeField]
    private int m_IntroStartChangeStateIndex = 0;

    [Header("Intro Phase")]
    [SerializeField]
    private List<Transform> m_IntroAnchors = new List<Transform>();

    [Header("Hover Phase")]
    [SerializeField]
    private Transform m_HoverBotStateAnchorShootRoad;
    [SerializeField]
    private Transform m_HoverVehicleStateAnchorShootRoad;
    [SerializeField]
    private Transform m_HoverSpecialStateAnchorShootRoad;

    [SerializeField]
    private Transform m_HoverBotStateAnchorShootBot;
    [SerializeField]
    private Transform m_HoverVehicleStateAnchorShootBot;
    [SerializeField]
    private Transform m_HoverSpecialStateAnchorShootBot;

    [SerializeField]
    private Transform m_ProjectileAnchor_ShootRoad;
    [SerializeField]
    private Transform m_ProjectileAnchor_ShootBot;

    [Header("Transition Phase")]
    [SerializeField]
    private List<Transform> m_TransitionShootRoadToBotAnchors = new List<Transform>();

    [Header("Outro Phase")]
    [SerializeField]
    private List<ParticleSystem> m_OutroParticles = new List<ParticleSystem>();
    #endregion

    public ShootState CurrentShootState
    {
        get { return m_CurrentShootState; }
    }

    public MorbotContext MorbotContext
    {
        get { return m_MorbotContext; }
    }

    #region Internal states
    /// <summary>
    /// Index of the intro anchor whose rotation and scale are currently being tweened toward.
    /// </summary>
    private int m_CurrentIntroAnchorIndex;
    private bool m_Initialized = false;
    /// <summary>
    /// False from the moment a spray incident is passed to ChargeShot until that incident's
    /// OnAttackDone fires.
    /// </summary>
    private bool m_DoHovering = true;

    private ShootState m_CurrentShootState;

    /// <summary>
    /// Instance created in Awake, before Start, because Reset and every charge call use it.
    /// </summary>
    private MorbotLeaderChargingEffect m_CharginEffect;
    private Incident m_CurrentIncident;
    #endregion

    #region Callback methods

    protected void Awake()
    {
        // Picks the charging effect prefab for the current city; any city not listed falls back to
        // the Griffin Rock prefab.
        switch (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                m_CharginEffect = Instantiate(m_GriffinRockChargingEffectPrefab);
                break;
            case GameEnums.eLevel.FROSTBURG:
                m_CharginEffect = Instantiate(m_FrostBurgChargingEffectPrefab);
                break;
            case GameEnums.eLevel.SEAWEED_TOWN:
                m_CharginEffect = Instantiate(m_SeaweedTownChargingEffectPrefab);
                break;
            case GameEnums.eLevel.TECHNOPOLIS:
                m_CharginEffect = Instantiate(m_TechnopolisChargingEffectPrefab);
                break;

            default:
                m_CharginEffect = Instantiate(m_GriffinRockChargingEffectPrefab);
                break;
        }
    }

    protected override void Start()
    {
        base.Start();

        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        // Adjusts the flying sound volume every frame from the distance to the player.
        MoveUpdate();
    }

    // Clean up memory
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_MorbotContext = null;

        m_OnIntroFinished = null;
        m_OnProjectileFired = null;
        m_OnMorbotInPosition = null;

        m_GriffinRockChargingEffectPrefab = null;
        m_FrostBurgChargingEffectPrefab = null;
        m_SeaweedTownChargingEffectPrefab = null;
        m_TechnopolisChargingEffectPrefab = null;

        m_HoverBotStateAnchorShootRoad = null;
        m_HoverVehicleStateAnchorShootRoad = null;
        m_HoverSpecialStateAnchorShootRoad = null;

        m_HoverBotStateAnchorShootBot = null;
        m_HoverVehicleStateAnchorShootBot = null;
        m_HoverSpecialStateAnchorShootBot = null;

        m_ProjectileAnchor_ShootRoad = null;
        m_ProjectileAnchor_ShootBot = null;

        m_CharginEffect = null;
        m_CurrentIncident = null;

        if (m_IntroAnchors != null)
        {
            m_IntroAnchors.Clear();
            m_IntroAnchors = null;
        }

        if (m_TransitionShootRoadToBotAnchors != null)
        {
            m_TransitionShootRoadToBotAnchors.Clear();
            m_TransitionShootRoadToBotAnchors = null;
        }

        if (m_OutroParticles != null)
        {
            m_OutroParticles.Clear();
            m_OutroParticles = null;
        }
    }
    #endregion

    /// <summary>
    /// Guarded by m_Initialized, so a second call skips loading and only runs Reset.
    /// </summary>
    public void Initialize()
    {
        if (!m_Initialized)
        {
            float camera_offset = MiniGameCameraHandler.Instance.GetCameraEdgeOnMaxZoomOut(MiniGameCameraHandler.eCameraLimit.RIGHT, true);

            // update intro position
            m_IntroAnchors[0].position = new Vector3(camera_offset, m_IntroAnchors[0].position.y, m_IntroAnchors[0].position.z);
            // Ending the intro on the road-side bot hover anchor places the puppet where
            // UpdateHoverPosition would put it in BOT_MODE.
            m_IntroAnchors[m_IntroAnchors.Count - 1].position = m_HoverBotStateAnchorShootRoad.transform.position;

            // instantiate morbot leader
            GameObject newGO = GetComponent<ResourceAssetLoader.Loader>().LoadAndAssignAssetAsChildren("Morbot", this.transform, true, true, true);
            m_MorbotContext = newGO.GetComponent<MorbotContext>();
            // Parked far off-screen until StartIntroSequence places it on the first intro anchor.
            m_MorbotContext.transform.position = new Vector3(9999, 9999, 999);
            m_MorbotContext.Load(MorbotContext.eMorbotType.LEADER, eMorebotStateId.FLY_TO_SHOOT);
            // Registering routes the puppet's PuppetLoaded notification to OnNotify, which locates
            // the projectile anchors.
            m_MorbotContext.RegisterObserver(this);
            m_Initialized = true;
        }
        Reset();
    }

    /// <summary>
    /// Rewinds the intro index, stops any charge, snaps the puppet to FLY_TO_SHOOT without
    /// animation and faces it right.
    /// </summary>
    public void Reset()
    {
        m_CurrentIntroAnchorIndex = 0;
        m_CharginEffect.StopCharge();

        if (m_MorbotContext != null)
        {
            m_MorbotContext.SetCurrentStateSkipAnim(eMorebotStateId.FLY_TO_SHOOT);
        }

        m_MorbotContext.CurrentOrientation = MorbotContext.eMorbotOrientation.RIGHT;
    }

    /// <summary>
    /// Snaps the puppet onto the first intro anchor, starts the position path, then starts the
    /// rotation and scale chain by calling UpdateCurrentIntroAnchorIndex directly.
    /// </summary>
    public void StartIntroSequence()
    {
        m_MorbotContext.gameObject.SetActive(true);
        m_MorbotContext.PlayFlyingSFX();

        // Re-enters FLY_TO_SHOOT only when the puppet has no state or is in another state, so a
        // running fly animation is not restarted.
        if (!(m_MorbotContext.CurrentState != null && (m_MorbotContext.CurrentState as MorbotState).StateId == eMorebotStateId.FLY_TO_SHOOT))
        {
            m_MorbotContext.SetCurrentStateSkipAnim(eMorebotStateId.FLY_TO_SHOOT);
        }

        m_MorbotContext.transform.position = m_IntroAnchors[0].position;
        m_MorbotContext.transform.localEulerAngles = m_IntroAnchors[0].localEulerAngles;
        m_MorbotContext.transform.localScale = m_IntroAnchors[0].localScale;

        // Position runs as one path tween over all anchors, while rotation and scale advance one
        // anchor at a time; both take (Count - 1) * 0.5 s in total.
        MoveMorbotInIntroPath();
        UpdateCurrentIntroAnchorIndex();

        VOController.PlayVoiceOver("INTRO_LEADER");
    }

    /// <summary>
    /// Called when the intro ends: starts an immediate charge at the road anchor and makes road
    /// shooting the current side.
    /// </summary>
    private void ChargingUp()
    {
        m_CharginEffect.Charge(m_ProjectileAnchor_ShootRoad, 0);
        m_CurrentShootState = ShootState.SHOOT_ROAD;
    }

    /// <summary>
    /// The target anchor follows the current side; the bot side is refused while the puppet is in
    /// GUN_JAM, and INTRO or TRANSITION stop the charge. An effect that is already charging is not
    /// restarted.
    /// </summary>
    public void ChargeShot(float duration = 0, Incident incident = null)
    {
        Transform targetTrans = null;

        if (m_CurrentShootState == ShootState.SHOOT_BOT && m_MorbotContext.CurrentState.StateId != eMorebotStateId.GUN_JAM)
        {
            targetTrans = m_ProjectileAnchor_ShootBot;
        }
        else if (m_CurrentShootState == ShootState.SHOOT_ROAD)
        {
            targetTrans = m_ProjectileAnchor_ShootRoad;
        }

        if (targetTrans != null)
        {
            if (!m_CharginEffect.IsActivated)
            {
                m_CharginEffect.Charge(targetTrans, duration);
            }
        }
        else
        {
            m_CharginEffect.StopCharge();
        }

        // A new spray incident detaches the previous incident's callback, so only the latest
        // attack can re-enable hovering.
        if (incident != null && incident is MorbotLeaderSprayIncident)
        {
            if (m_CurrentIncident != null)
            {
                (m_CurrentIncident as MorbotLeaderSprayIncident).OnAttackDone = null;
            }

            m_DoHovering = false;
            (incident as MorbotLeaderSprayIncident).OnAttackDone = OnShootNoRecoilStateOver;

            m_CurrentIncident = incident;
        }
    }

    public void StopChargingShot()
    {
        m_CharginEffect.StopCharge();
    }

    /// <summary>
    /// Moves to the hover anchor for the current side, then fires. The move is skipped while
    /// hovering is disabled.
    /// </summary>
    public void SetReadyShoot()
    {
        UpdateHoverPosition();
        Shoot();
    }

    /// <summary>
    /// If already on the requested side, signals in-position at once. Otherwise the move starts and
    /// the puppet's turn animation gets 90% of the time; for example, a 2 s move gets a 1.8 s
    /// animation.
    /// </summary>
    public void SetShootPosition(ShootState nextShootState, float duration)
    {
        if (m_CurrentShootState == nextShootState)
        {
            m_OnMorbotInPosition.SafeInvoke();
        }
        else
        {
            ChangeShootState(nextShootState, duration);

            if (nextShootState == ShootState.SHOOT_BOT)
            {
                m_MorbotContext.SetCurrentStateVariableDuration(eMorebotStateId.SHOOT_ROAD_TO_SHOOT_BOT, duration * 0.9f);
            }
            else if (nextShootState == ShootState.SHOOT_ROAD)
            {
                m_MorbotContext.SetCurrentStateVariableDuration(eMorebotStateId.SHOOT_BOT_TO_SHOOT_ROAD, duration * 0.9f);
            }
        }
    }

    /// <summary>
    /// callBackFunctionName names a method on this GameObject that iTween calls on completion.
    /// Nothing moves in INTRO or TRANSITION, or when the character is in none of the three listed
    /// modes.
    /// </summary>
    public void UpdateHoverPosition(string callBackFunctionName = "")
    {
        if (!m_DoHovering) return;

        if (GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentCharacter != null && GamePlayContext.Instance.CurrentCharacter.CurrentState != null)
        {
            if (m_CurrentShootState == ShootState.SHOOT_ROAD)
            {
                if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.BOT_MODE)
                {
                    SetTransformToNewAnchor(m_HoverBotStateAnchorShootRoad, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
                else if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.SPECIAL_MODE)
                {
                    SetTransformToNewAnchor(m_HoverSpecialStateAnchorShootRoad, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
                else if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.VEHICULE_MODE)
                {
                    SetTransformToNewAnchor(m_HoverVehicleStateAnchorShootRoad, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
            }
            else if (m_CurrentShootState == ShootState.SHOOT_BOT)
            {
                if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.BOT_MODE)
                {
                    SetTransformToNewAnchor(m_HoverBotStateAnchorShootBot, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
                else if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.SPECIAL_MODE)
                {
                    SetTransformToNewAnchor(m_HoverSpecialStateAnchorShootBot, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
                else if (GamePlayContext.Instance.CurrentCharacter.CurrentState.StateId == eCharacterStateId.VEHICULE_MODE)
                {
                    SetTransformToNewAnchor(m_HoverVehicleStateAnchorShootBot, HOVER_ANCHOR_TRANSITION_DURATION, callBackFunctionName);
                }
            }
        }
    }

    /// <summary>
    /// Only switches between SHOOT_ROAD and SHOOT_BOT start a path; any other pair does nothing.
    /// </summary>
    private void ChangeShootState(ShootState nextShootState, float duration)
    {
        if (CurrentShootState == ShootState.SHOOT_BOT && nextShootState == ShootState.SHOOT_ROAD)
        {
            TransitionShootBotToShootRoad(duration);
        }
        if (CurrentShootState == ShootState.SHOOT_ROAD && nextShootState == ShootState.SHOOT_BOT)
        {
            TransitionShootRoadToShootBot(duration);
        }
    }

    /// <summary>
    /// Plays GUN_JAM for the given time with the outro particles, and a coroutine stops the
    /// particles after the same time.
    /// </summary>
    public void PlayGunJammedSequence(float duration)
    {
        m_MorbotContext.SetCurrentStateVariableDuration(eMorebotStateId.GUN_JAM, duration);

        for (int i = 0; i < m_OutroParticles.Count; i++)
        {
            m_OutroParticles[i].Play(true);
            // The jam sound plays once per particle system in the list, not once per call.
            AudioManager.Instance.PlaySFX("TRR_MB_GunJam");
        }

        StartCoroutine(StopOutroParticles(duration));
    }

    protected IEnumerator StopOutroParticles(float duration)
    {
        yield return new WaitForSeconds(duration);
        for (int i = 0; i < m_OutroParticles.Count; i++)
        {
            m_OutroParticles[i].Stop(true);
        }
    }

    /// <summary>
    /// If the puppet is not yet in FLY_HIT, the current state skips its end animation. This
    /// controller then listens to FLY_HIT so its start triggers the outro effects, and FLY_HIT is
    /// entered for 2 s.
    /// </summary>
    public void PlayOutro()
    {
        m_MorbotContext.CurrentOrientation = MorbotContext.eMorbotOrientation.LEFT;

        if ((m_MorbotContext.CurrentState as MorbotState).StateId != eMorebotStateId.FLY_HIT)
        {
            (m_MorbotContext.CurrentState as MorbotState).SkipEndAnimation = true;
            m_MorbotContext.GetState(eMorebotStateId.FLY_HIT).RegisterObserver(this);
            m_MorbotContext.SetCurrentStateVariableDuration(eMorebotStateId.FLY_HIT, 2.0f);
        }
        else
        {
            PlayOutroFX();
        }
    }

    /// <summary>
    /// MorbotState notifications come only from the FLY_HIT registration made in PlayOutro; args[0]
    /// carries the state.
    /// </summary>
    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        base.OnNotify(aSubject, aArgs);

        if (aSubject is MorbotState)
        {
            sNotification notification = (sNotification)aArgs;
            OnMorbotFlyHitStateBegin((State)notification.args[0]);
        }
        else if (aSubject is MorbotContext)
        {
            if (string.Equals(((sNotification)aArgs).Key, "PuppetLoaded"))
            {
                // Search includes inactive children; the loop stops as soon as both projectile
                // anchors are found.
                Transform[] allTransforms = m_MorbotContext.AnimationController.GetComponentsInChildren<Transform>(true);

                for (int i = 0, length = allTransforms.Length; i < length; i++)
                {
                    if (string.Equals(allTransforms[i].name, PROJECTILE_ANCHOR_SHOOT_ROAD_NAME))
                    {
                        m_ProjectileAnchor_ShootRoad = allTransforms[i];
                    }

                    if (string.Equals(allTransforms[i].name, PROJECTILE_ANCHOR_SHOOT_BOT_NAME))
                    {
                        m_ProjectileAnchor_ShootBot = allTransforms[i];
                    }

                    if (m_ProjectileAnchor_ShootBot != null && m_ProjectileAnchor_ShootRoad != null)
                        break;
                }

                m_OutroParticles.Add(m_MorbotContext.WeaponDamageParticleSystem);
            }
        }
    }

    /// <summary>
    /// Unregistering first keeps later FLY_HIT entries from replaying the outro.
    /// </summary>
    protected virtual void OnMorbotFlyHitStateBegin(State state)
    {
        m_MorbotContext.GetState(eMorebotStateId.FLY_HIT).UnregisterObserver(this);

        m_MorbotContext.CurrentOrientation = MorbotContext.eMorbotOrientation.LEFT;

        PlayOutroFX();
    }

    protected virtual void PlayOutroFX()
    {
        for (int i = 0; i < m_OutroParticles.Count; i++)
        {
            m_OutroParticles[i].Play(true);
            AudioManager.Instance.PlaySFX("TRR_MB_GunJam");
        }
    }

    #region Timer
    /// <summary>
    /// Assigned as a spray incident's OnAttackDone; restores hover moves after the attack.
    /// </summary>
    private void OnShootNoRecoilStateOver()
    {
        m_DoHovering = true;
    }
    #endregion

    #region internal
    private void MoveMorbotInIntroPath()
    {
        Hashtable tweenVars = new Hashtable();
        tweenVars.Add("time", (INTRO_ANCHOR_TO_ANCHOR_TIME * (m_IntroAnchors.Count - 1)));
        tweenVars.Add("easetype", iTween.EaseType.linear);
        // iTween moves along the anchor transforms in list order, from first to last.
        tweenVars.Add("path", m_IntroAnchors.ToArray());
        iTween.MoveTo(m_MorbotContext.gameObject, tweenVars);
    }

    private void SetMorbotToNextIntroAnchorRotationScaleOnly(int targetAnchorIndex)
    {
        Hashtable tweenVars2 = new Hashtable();
        tweenVars2.Add("rotation", m_IntroAnchors[targetAnchorIndex].localEulerAngles);
        tweenVars2.Add("time", INTRO_ANCHOR_TO_ANCHOR_TIME);
        tweenVars2.Add("easetype", iTween.EaseType.linear);
        // Only the rotation tween carries the completion callback, so each finished segment calls
        // UpdateCurrentIntroAnchorIndex, which starts the next one.
        tweenVars2.Add("oncomplete", "UpdateCurrentIntroAnchorIndex");
        tweenVars2.Add("oncompletetarget", this.gameObject);
        iTween.RotateTo(m_MorbotContext.gameObject, tweenVars2);

        tweenVars2 = new Hashtable();
        tweenVars2.Add("scale", m_IntroAnchors[targetAnchorIndex].localScale);
        tweenVars2.Add("time", INTRO_ANCHOR_TO_ANCHOR_TIME);
        tweenVars2.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(m_MorbotContext.gameObject, tweenVars2);
    }

    /// <summary>
    /// With 4 anchors, StartIntroSequence calls this at index 0, which becomes 1 and starts the
    /// tween to anchor 1. Completions then raise it to 2 and 3, and at 4 (equal to Count) the intro
    /// ends with hover, charge and m_OnIntroFinished.
    /// </summary>
    private void UpdateCurrentIntroAnchorIndex()
    {
        if (m_CurrentIntroAnchorIndex == m_IntroStartChangeStateIndex)
        {
            m_MorbotContext.SetCurrentState(eMorebotStateId.CHARGE_SHOOT_ROAD);
        }

        m_CurrentIntroAnchorIndex++;

        if (m_CurrentIntroAnchorIndex < m_IntroAnchors.Count)
        {
            SetMorbotToNextIntroAnchorRotationScaleOnly(m_CurrentIntroAnchorIndex);
        }
        else
        {
            UpdateHoverPosition();
            ChargingUp();
            m_OnIntroFinished.SafeInvoke();
        }
    }

    private void SetTransformToNewAnchor(Transform newAnchor, float duration, string callBackFunctionName = "")
    {
        Hashtable tweenVars = new Hashtable();
        tweenVars.Add("position", newAnchor.position);
        tweenVars.Add("time", duration);
        tweenVars.Add("easetype", iTween.EaseType.easeInOutQuad);
        // An empty name means the move runs without a completion callback.
        if (callBackFunctionName != string.Empty)
        {
            tweenVars.Add("oncomplete", callBackFunctionName);
            tweenVars.Add("oncompletetarget", this.gameObject);
        }
        // Position, rotation and scale tweens share the duration and ease, so all three reach the
        // anchor together.
        iTween.MoveTo(m_MorbotContext.gameObject, tweenVars);

        tweenVars = new Hashtable();
        tweenVars.Add("rotation", newAnchor.localEulerAngles);
        tweenVars.Add("time", duration);
        tweenVars.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.RotateTo(m_MorbotContext.gameObject, tweenVars);

        tweenVars = new Hashtable();
        tweenVars.Add("scale", newAnchor.localScale);
        tweenVars.Add("time", duration);
        tweenVars.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.ScaleTo(m_MorbotContext.gameObject, tweenVars);
    }

    private void MoveUpdate()
    {
        // Volume is 1 minus the distance to the player divided by the bot-side hover anchor's
        // distance, clamped to 0.35 to 1. With a reference of 10 and a distance of 4 it gives 0.6;
        // at 6.5 or more it gives 0.35. Vector2 ignores z.
        float total_leader_distance_to_character = Vector2.Distance(m_HoverBotStateAnchorShootBot.position, GamePlayContext.Instance.CurrentCharacter.transform.position);
        float distance_to_character = Vector2.Distance(m_MorbotContext.transform.position, GamePlayContext.Instance.CurrentCharacter.transform.position);
        float scale = (1 - distance_to_character / total_leader_distance_to_character);
        scale = Mathf.Clamp(scale, 0.35f, 1);

        m_MorbotContext.UpdateSFXVolume(scale);
    }

    private void StopAllHoverPositionUpdate()
    {
        // Cancels every iTween on the puppet so hover moves do not fight the DOTween side-switch
        // path.
        iTween.Stop(m_MorbotContext.gameObject);
    }

    /// <summary>
    /// Technopolis adds a flamethrower loop on the road side and skips the animation into the
    /// no-recoil bot state; other cities use the normal bot charge state.
    /// </summary>
    private void Shoot()
    {
        if (m_CurrentShootState == ShootState.SHOOT_ROAD)
        {
            if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType == GameEnums.eLevel.TECHNOPOLIS)
                AudioManager.Instance.PlaySFX("TRR_MB_Flamethrower_LOOP");

            m_MorbotContext.SetCurrentState(eMorebotStateId.CHARGE_SHOOT_ROAD);
        }
        else if (m_CurrentShootState == ShootState.SHOOT_BOT)
        {
            if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType == GameEnums.eLevel.TECHNOPOLIS)
            {
                m_MorbotContext.SetCurrentStateSkipAnim(eMorebotStateId.CHARGE_SHOOT_BOT_NO_RECOIL);
            }
            else
            {
                m_MorbotContext.SetCurrentState(eMorebotStateId.CHARGE_SHOOT_BOT);
            }
        }

        m_MorbotContext.PlayShootSFX();

        // Listeners receive the charging effect's launch position.
        m_OnProjectileFired.SafeInvoke(m_CharginEffect.ProjectileLaunchPosition);
        m_OnProjectileFired = null;

        // The charge effect is stopped 0.15 s after firing; the null check covers an effect
        // released in OnDestroy before then.
        CoroutineUtils.CoroutineRunner.DelayedInvokation(() =>
        {
            if (m_CharginEffect != null)
            {
                m_CharginEffect.StopCharge();
            }
        }, 0.15f);
    }

    /// <summary>
    /// Moves the puppet far off-screen at once and deactivates it one second later.
    /// </summary>
    private void OutroFinished()
    {
        m_MorbotContext.transform.position = new Vector3(9999, 9999, 999);

        CoroutineUtils.CoroutineRunner.DelayedInvokation(() =>
        {
            if (m_MorbotContext != null)
            {
                m_MorbotContext.gameObject.SetActive(false);
            }
        }, 1.0f);
    }

    #region Tweens

    /// <summary>
    /// Sets TRANSITION before moving, so charge and hover calls made during the path are ignored.
    /// </summary>
    private void TransitionShootRoadToShootBot(float duration)
    {
        StopAllHoverPositionUpdate();

        m_CurrentShootState = ShootState.TRANSITION;

        Vector3[] anchors = new Vector3[m_TransitionShootRoadToBotAnchors.Count];
        for (int i = 0; i < anchors.Length; i++)
        {
            anchors[i] = m_TransitionShootRoadToBotAnchors[i].position;
        }

        // Flies in straight lines through the transition anchor positions. On completion it takes
        // the bot side, signals in-position, moves to the hover anchor and charges.
        m_MorbotContext.transform.DOPath(anchors, duration, PathType.Linear, PathMode.Full3D).OnComplete(() =>
        {
            m_CurrentShootState = ShootState.SHOOT_BOT;
            m_OnMorbotInPosition.SafeInvoke();
            UpdateHoverPosition();
            ChargeShot();
        });
    }

    private void TransitionShootBotToShootRoad(float duration)
    {
        StopAllHoverPositionUpdate();

        m_CurrentShootState = ShootState.TRANSITION;

        Vector3[] anchors = new Vector3[m_TransitionShootRoadToBotAnchors.Count];
        for (int i = 0; i < anchors.Length; i++)
        {
            anchors[i] = m_TransitionShootRoadToBotAnchors[i].position;
        }

        // Same anchors in reverse; for example, A, B, C becomes C, B, A, so the return retraces
        // the outbound path.
        Vector3[] anchorsReverse = new Vector3[anchors.Length];
        for (int i = 0; i < anchorsReverse.Length; i++)
        {
            anchorsReverse[i] = anchors[anchors.Length - (i + 1)];
        }

        // On completion it takes the road side, signals in-position, moves to the hover anchor and
        // starts charging again.
        m_MorbotContext.transform.DOPath(anchorsReverse, duration, PathType.Linear, PathMode.Full3D).OnComplete(() =>
        {
            m_CurrentShootState = ShootState.SHOOT_ROAD;
            m_OnMorbotInPosition.SafeInvoke();
            UpdateHoverPosition();
            ChargeShot();
        });
    }
    #endregion

    #endregion

}
