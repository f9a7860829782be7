/*
 * Shows one city's disaster scene and animates it between two city snapshots. Initialize loads the
 * snapshots from DisasterManager, groups every BaseDisasterVisualElement under the serialized
 * roots by city state and by mission type, hides all of them, then shows the current groups. The
 * displayed snapshot is what is on screen, and the current one is what should be. The transition
 * methods hide the displayed mission's elements, show the current one's, and cross-fade the state
 * groups. Animated elements are picked by game type for the intro and outro sequences. Initialize
 * must run before any transition, because the dictionaries are only filled there.
 */
using TelraTia.Extensions;
using CoroutineUtils;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DisasterScene : MonoBehaviour
{
	public const float CITY_STATE_TRANSITION_TIME		= 0.5f;
	public const float MISSION_TRANSITION_TIME			= 0.5f;
	/// <summary>
	/// EnableIcon divides its delay by this value, so an update of 0.5 s waits 0.5 / 20 = 0.025 s.
	/// </summary>
	private const float ICON_TRANSITION_MODIFIER		= 20.0f;

	/// <summary>
	/// Ambient sound names are built as prefix + city code + suffix, so GRIFFIN_ROCK's start sound
	/// is "TRR_Amb_GR_START".
	/// </summary>
	private const string PREFIX_SFX_AMB					= "TRR_Amb_";
	private const string SUFFIX_START_SFX_AMB			= "_START";
	private const string SUFFIX_LOOP_SFX_AMB			= "_LOOP";
	private const string SUFFIX_END_SFX_AMB				= "_END";

	/// <summary>
	/// Only these four levels have ambient codes. PlayAmbSFX indexes this map directly, so any
	/// other m_CityType throws KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<GameEnums.eLevel, string> AMB_SFX_BY_CITY = new Dictionary<GameEnums.eLevel, string>()
	{
		{ GameEnums.eLevel.GRIFFIN_ROCK, "GR" },
		{ GameEnums.eLevel.SEAWEED_TOWN, "SWT" },
		{ GameEnums.eLevel.FROSTBURG, "FB" },
		{ GameEnums.eLevel.TECHNOPOLIS, "TEC" },
	};

	public System.Action OnGoTONextLevelDone = null;

	#region Data Members

	[Header("Render Camera Related")]
	[SerializeField] protected Camera m_RenderCamera					= null;

	[Header("City/Mission Data")]
	[SerializeField] protected GameEnums.eLevel m_CityType				= GameEnums.eLevel.INVALID;
	/// <summary>
	/// Both snapshots come from DisasterManager. LoadCityStatus without its flag refreshes only
	/// m_CurrentCityStatus, so the two can differ. The transition methods read the displayed
	/// snapshot for what to hide and the current one for what to show.
	/// </summary>
	protected CityStatus m_DisplayedCityStatus							= null;
	protected CityStatus m_CurrentCityStatus							= null;

	[Header("City State Assets")]
	[Space(2f)]
	[SerializeField] protected List<GameObject> m_RedStateAssets				= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_YellowSateAssets				= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_GreenStateAssets				= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_BlueStateAssets				= new List<GameObject>();
	protected Tweener m_IndicatorTweener										= null;

	[Header("Missions Assets")]
	[Space(2f)]
	[SerializeField] protected List<GameObject> m_EvacuateCityAssets			= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_RescueStragglersAssets		= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_CatchBaddiesAssets			= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_MorbotKingAssets				= new List<GameObject>();
	[SerializeField] protected List<GameObject> m_DisasterMachineAssets			= new List<GameObject>();

	[Header("Animated Assets")]
	[SerializeField] protected List<AnimatedVisualElements> m_AnimatedVisualElements	= new List<AnimatedVisualElements>();
	protected Tweener m_PunchRotationTweener											= null;

	/// <summary>
	/// Filled only by InitializeVisualElementDictionaries. Every indexer on these maps throws until
	/// Initialize has run.
	/// </summary>
	protected Dictionary<GameEnums.eCityState, List<BaseDisasterVisualElement>> m_CityStateVisualElements	= new Dictionary<GameEnums.eCityState, List<BaseDisasterVisualElement>>();
	protected Dictionary<GameEnums.eGameType, List<BaseDisasterVisualElement>> m_MissionRelatedVisualElements	= new Dictionary<GameEnums.eGameType, List<BaseDisasterVisualElement>>();

	#endregion

	#region Initialization

	private void Awake()
	{
		if(m_RenderCamera == null)
		{
			// Fallback lookup when no camera is assigned in the inspector; the search includes
			// this GameObject itself.
			m_RenderCamera = GetComponentInChildren<Camera>();
		}
	}

	private void OnDestroy()
	{
		m_CityStateVisualElements		= null;
		m_MissionRelatedVisualElements	= null;

		m_RedStateAssets	= null;
		m_YellowSateAssets	= null;
		m_GreenStateAssets	= null;
		m_BlueStateAssets	= null;

		m_EvacuateCityAssets		= null;
		m_RescueStragglersAssets	= null;
		m_CatchBaddiesAssets		= null;
		m_MorbotKingAssets			= null;
		m_DisasterMachineAssets		= null;
	}

	/// <summary>
	/// LoadCityStatus(true) runs first so both snapshots start from the same data, and the
	/// dictionaries are built before any Hide or Show call uses them.
	/// </summary>
	public void Initialize()
	{
		LoadCityStatus(true);
		InitializeVisualElementDictionaries();
		// A locked city is shown disabled unless its state is BLUE; a locked BLUE city still
		// renders normally.
		if(!m_CurrentCityStatus.m_IsUnlocked && m_CurrentCityStatus.m_CityState != GameEnums.eCityState.BLUE)
		{
			SetActiveDisabledScene(true);
			return;
		}

		// Hiding every group first leaves only the current state and mission visible after the two
		// Show calls.
		CleanScene();
		ShowCurrentCityState(true);
		ShowCurrentMission(true);
		UpdateIndicatorAnchor();
		UpdateActivityIcon();
	}

	#endregion

	#region Accessors

	public GameEnums.eLevel CityType		{ get { return m_CityType; } }
	/// <summary>
	/// These accessors read the current snapshot, not the displayed one.
	/// </summary>
	public int CurrentMissionIndex			{ get { return m_CurrentCityStatus.m_CurrentMissionIndex; } }
	public GameEnums.eCityState CityState	{ get { return m_CurrentCityStatus.m_CityState; } }
	public GameEnums.eGameType GameType		{ get {return m_CurrentCityStatus.m_CurrentMissionType; } }

	public CityStatus DisplayedCityStatus	{ get { return m_DisplayedCityStatus; } }
	public CityStatus CurrentCityStatus		{ get { return m_CurrentCityStatus; } }

	public Camera RenderCamera				{ get { return m_RenderCamera; } }

	#endregion

	#region Data Management

	/// <summary>
	/// Pass true to make the displayed snapshot match the freshly loaded one. Leave it false to
	/// keep the old on-screen state for a later transition.
	/// </summary>
	public void LoadCityStatus(bool updateDisplayedCityStatus = false)
	{
		m_CurrentCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(m_CityType, true);
		if(updateDisplayedCityStatus)
		{
			m_DisplayedCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(m_CityType, true);
		}
	}

	#endregion

	#region Display

	/// <summary>
	/// Passing false has no effect.
	/// </summary>
	public void ActivateUIElements(bool isActive)
	{
		if(isActive)
		{
			UpdateActivityIcon();
			UpdateIndicatorAnchor();
		}
	}

	public void UpdateUIElements(float duration = 0.0f)
	{
		UpdateActivityIcon(duration);
		UpdateIndicatorAnchor(duration);
	}

	/// <summary>
	/// Hides the displayed mission's elements. Only the last element receives OnTransitionComplete,
	/// so the callback is passed once. With an empty group no Hide runs and the callback is not
	/// invoked, but the fade-out sound still plays.
	/// </summary>
	public void TransitionOutCurrentMissionAssets(float duration, System.Action OnTransitionComplete = null)
	{
		for(int i = 0; i < m_MissionRelatedVisualElements[m_DisplayedCityStatus.m_CurrentMissionType].Count; ++i)
		{
			if(i == m_MissionRelatedVisualElements[m_DisplayedCityStatus.m_CurrentMissionType].Count - 1)
			{
				m_MissionRelatedVisualElements[m_DisplayedCityStatus.m_CurrentMissionType][i].Hide(false, duration, OnTransitionComplete);
			}
			else
			{
				m_MissionRelatedVisualElements[m_DisplayedCityStatus.m_CurrentMissionType][i].Hide(false, duration);
			}
		}
		AudioManager.Instance.PlaySFX("TRR_PayOff_AlertFadeOut");
	}

	/// <summary>
	/// Shows the current mission's elements. An empty group, such as BASE, FTUX or NONE, invokes
	/// OnTransitionComplete at once so a caller chaining transitions still proceeds.
	/// </summary>
	public void TransitionInNextMissionAssets(float duration, System.Action OnTransitionComplete = null)
	{
		if(m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType].Count <= 0)
		{
			if(OnTransitionComplete != null)
			{
				OnTransitionComplete();
			}
			return;
		}

		for(int i = 0; i < m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType].Count; ++i)
		{
			if(i == m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType].Count - 1)
			{
				m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType][i].Show(false, duration, OnTransitionComplete);
			}
			else
			{
				m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType][i].Show(false, duration);
			}
		}
	}

	/// <summary>
	/// Does nothing, and invokes no callback, when both snapshots have the same city state.
	/// Otherwise it fades the current state's group in and the displayed state's group out.
	/// </summary>
	public void TransitionNextCityState(float duration, System.Action OnTransitionComplete = null)
	{
		if(m_DisplayedCityStatus.m_CityState != m_CurrentCityStatus.m_CityState)
		{
			CrossFadeVisualAssets(m_CityStateVisualElements[m_CurrentCityStatus.m_CityState], m_CityStateVisualElements[m_DisplayedCityStatus.m_CityState], duration, OnTransitionComplete);
			AudioManager.Instance.PlaySFX("TRR_PayOff_AlertFadeIN");
		}
	}

	public void SetCameraStatus(bool enabledOrDisableAfterAFrame)
	{
		if(enabledOrDisableAfterAFrame)
		{
			m_RenderCamera.enabled = enabledOrDisableAfterAFrame;
		}
	}

	/// <summary>
	/// Turns on the animated elements of the given game type. Only if at least one matched are that
	/// mission's static elements hidden immediately, so they do not show beside the animated ones.
	/// </summary>
	public void ActivateVisualElements(GameEnums.eGameType gameType)
	{
		bool isIntroElementActivated = false;
		for(int i = 0; i < m_AnimatedVisualElements.Count; ++i)
		{
			if(m_AnimatedVisualElements[i].GameType == gameType)
			{
				m_AnimatedVisualElements[i].ActivateAssets();

				isIntroElementActivated = true;
			}
		}

		if(m_MissionRelatedVisualElements.ContainsKey(gameType) && isIntroElementActivated)
		{
			for(int i = 0; i < m_MissionRelatedVisualElements[gameType].Count; ++i)
			{
				m_MissionRelatedVisualElements[gameType][i].Hide(true, 1.0f);
			}
		}
	}

	/// <summary>
	/// Turns off the matching animated elements. When asked, it immediately re-shows the static
	/// mission elements that ActivateVisualElements hid.
	/// </summary>
	public void DeactivateVisualElements(GameEnums.eGameType gameType, bool enableStaticVisualElements = false)
	{
		for(int i = 0; i < m_AnimatedVisualElements.Count; ++i)
		{
			if(m_AnimatedVisualElements[i].GameType == gameType)
			{
				m_AnimatedVisualElements[i].DeactivateAssets();
			}
		}

		if(enableStaticVisualElements && m_MissionRelatedVisualElements.ContainsKey(gameType))
		{
			for(int i = 0; i < m_MissionRelatedVisualElements[gameType].Count; ++i)
			{
				m_MissionRelatedVisualElements[gameType][i].Show(true, 1.0f);
			}
		}
	}

	/// <summary>
	/// The ambient loop starts before the intro sequences. StopAnimatedElementsIntroSequence stops
	/// it through the same "AMB_Disaster" id.
	/// </summary>
	public void PlayAnimatedElementsIntroSequence(GameEnums.eGameType gameType)
	{
		PlayAmbSFX();
		for(int i = 0; i < m_AnimatedVisualElements.Count; ++i)
		{
			if(m_AnimatedVisualElements[i].GameType == gameType)
			{
				m_AnimatedVisualElements[i].PlayIntroSequence();
			}
		}
	}

	public void StopAnimatedElementsIntroSequence(GameEnums.eGameType gameType)
	{
		AudioManager.Instance.StopLoopingSFX("AMB_Disaster", true);
		for(int i = 0; i < m_AnimatedVisualElements.Count; ++i)
		{
			if(m_AnimatedVisualElements[i].GameType == gameType)
			{
				m_AnimatedVisualElements[i].DeactivateAssets();
			}
		}
	}

	/// <summary>
	/// onOutroEnded is handed to every element of the given type, not only to one.
	/// </summary>
	public void PlayAnimatedElementsOutroSequence(GameEnums.eGameType gameType, System.Action onOutroEnded = null)
	{
		for(int i = 0; i < m_AnimatedVisualElements.Count; ++i)
		{
			if(m_AnimatedVisualElements[i].GameType == gameType)
			{
				m_AnimatedVisualElements[i].PlayOutroSequence(onOutroEnded);
			}
		}
	}

	/// <summary>
	/// Elements present in both lists are neither hidden nor shown, so shared assets stay steady.
	/// For example, fading in {A, B} and out {B, C} hides only C and shows only A. The callback
	/// goes to the last unique fade-out element, or failing that to the last unique fade-in
	/// element. If both unique lists are empty, it is never invoked.
	/// </summary>
	protected void CrossFadeVisualAssets(List<BaseDisasterVisualElement> assetsToBeFadedIn, List<BaseDisasterVisualElement> assetsToBeFadedOut, float duration = 1.0f, System.Action OnTransitionComplete = null)
	{
		List<BaseDisasterVisualElement> uniqueAssetsToBeFadedOut	= new List<BaseDisasterVisualElement>();
		List<BaseDisasterVisualElement> uniqueAssetsToBeFadedIn		= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < assetsToBeFadedOut.Count; ++i)
		{
			if(!assetsToBeFadedIn.Contains(assetsToBeFadedOut[i]))
			{
				uniqueAssetsToBeFadedOut.Add(assetsToBeFadedOut[i]);
			}
		}
		for(int i = 0; i < assetsToBeFadedIn.Count; ++i)
		{
			if(!assetsToBeFadedOut.Contains(assetsToBeFadedIn[i]))
			{
				uniqueAssetsToBeFadedIn.Add(assetsToBeFadedIn[i]);
			}
		}

		// Ensures OnTransitionComplete is handed to exactly one element even when both lists have
		// unique entries.
		bool isInvoked = false;
		for(int i = 0; i < uniqueAssetsToBeFadedOut.Count; ++i)
		{
			if(i == uniqueAssetsToBeFadedOut.Count - 1)
			{
				uniqueAssetsToBeFadedOut[i].Hide(false, duration, OnTransitionComplete);
				isInvoked = true;
			}
			else
			{
				uniqueAssetsToBeFadedOut[i].Hide(false, duration);
			}
		}

		for(int i = 0; i < uniqueAssetsToBeFadedIn.Count; ++i)
		{
			if(i == uniqueAssetsToBeFadedIn.Count - 1 && !isInvoked)
			{
				uniqueAssetsToBeFadedIn[i].Show(false, duration, OnTransitionComplete);
			}
			else
			{
				uniqueAssetsToBeFadedIn[i].Show(false, duration);
			}
		}
	}

	#endregion

	#region Helpers

	/// <summary>
	/// A zero duration means an instant refresh, as in Initialize, so the arrow sound plays only
	/// for animated updates.
	/// </summary>
	protected void UpdateIndicatorAnchor(float duration = 0.0f)
	{
		if(duration != 0.0f)
		{
			AudioManager.Instance.PlaySFX("TRR_PayOff_ArrowMove");
		}
	}

	/// <summary>
	/// An existing punch tween is killed only for animated updates. Kill(false) stops it without
	/// jumping to its end state.
	/// </summary>
	protected void UpdateActivityIcon(float duration = 0.0f)
	{
		if(duration > 0.0f && m_PunchRotationTweener != null)
		{
			DG.Tweening.TweenExtensions.Kill(m_PunchRotationTweener, false);
		}
		StartCoroutine(EnableIcon(duration));
	}

	#endregion

	#region Visual Elements Management

	protected void ShowCurrentCityState(bool showImmediate = false)
	{
		for(int i = 0; i < m_CityStateVisualElements[m_CurrentCityStatus.m_CityState].Count; ++i)
		{
			m_CityStateVisualElements[m_DisplayedCityStatus.m_CityState][i].Show(showImmediate, 1.0f);
		}
	}

	protected void ShowCurrentMission(bool showImmediate = false)
	{
		for(int i = 0; i < m_MissionRelatedVisualElements[m_CurrentCityStatus.m_CurrentMissionType].Count; ++i)
		{
			m_MissionRelatedVisualElements[m_DisplayedCityStatus.m_CurrentMissionType][i].Show(showImmediate, 1.0f);
		}
	}

	/// <summary>
	/// Hides every state and mission group immediately, whatever the snapshots say.
	/// </summary>
	private void CleanScene()
	{
		foreach(KeyValuePair<GameEnums.eCityState, List<BaseDisasterVisualElement>> cityStateVisualElementGroup in m_CityStateVisualElements)
		{
			HideAllVisualElements(cityStateVisualElementGroup.Value);
		}

		foreach(KeyValuePair<GameEnums.eGameType, List<BaseDisasterVisualElement>> missionVisualElementGroup in m_MissionRelatedVisualElements)
		{
			HideAllVisualElements(missionVisualElementGroup.Value);
		}
	}

	private void HideAllVisualElements(List<BaseDisasterVisualElement> visualElements)
	{
		for(int i = 0; i < visualElements.Count; ++i)
		{
			visualElements[i].Hide(true, 1.0f);
		}
	}

	/// <summary>
	/// The maps are cleared first so a second Initialize, through SetActiveDisabledScene(false),
	/// does not throw on duplicate keys. GetComponentsInChildren with no argument skips components
	/// on inactive GameObjects.
	/// </summary>
	private void InitializeVisualElementDictionaries()
	{
		m_CityStateVisualElements.Clear();
		m_MissionRelatedVisualElements.Clear();

		List<BaseDisasterVisualElement> tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_RedStateAssets.Count; ++i)
		{
			tempGroup.AddRange(m_RedStateAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_CityStateVisualElements.Add(GameEnums.eCityState.RED, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_YellowSateAssets.Count; ++i)
		{
			tempGroup.AddRange(m_YellowSateAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_CityStateVisualElements.Add(GameEnums.eCityState.YELLOW, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_GreenStateAssets.Count; ++i)
		{
			tempGroup.AddRange(m_GreenStateAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_CityStateVisualElements.Add(GameEnums.eCityState.GREEN, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_BlueStateAssets.Count; ++i)
		{
			tempGroup.AddRange(m_BlueStateAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_CityStateVisualElements.Add(GameEnums.eCityState.BLUE, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_EvacuateCityAssets.Count; ++i)
		{
			tempGroup.AddRange(m_EvacuateCityAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.EVACUATE_CITY, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_RescueStragglersAssets.Count; ++i)
		{
			tempGroup.AddRange(m_RescueStragglersAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.RESCUE_STRAGGLERS, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_CatchBaddiesAssets.Count; ++i)
		{
			tempGroup.AddRange(m_CatchBaddiesAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.CATCH_BADDIES, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_MorbotKingAssets.Count; ++i)
		{
			tempGroup.AddRange(m_MorbotKingAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.MORBOT_KING, tempGroup);

		tempGroup	= new List<BaseDisasterVisualElement>();
		for(int i = 0; i < m_DisasterMachineAssets.Count; ++i)
		{
			tempGroup.AddRange(m_DisasterMachineAssets[i].GetComponentsInChildren<BaseDisasterVisualElement>());
		}
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.DISASTER_MACHINE, tempGroup);

		// These mission types have no assets but still get empty lists, so indexing by them cannot
		// throw.
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.BASE, new List<BaseDisasterVisualElement>());
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.FTUX, new List<BaseDisasterVisualElement>());
		m_MissionRelatedVisualElements.Add(GameEnums.eGameType.NONE, new List<BaseDisasterVisualElement>());
	}

	/// <summary>
	/// Passing true hides everything and refreshes the UI. Passing false rebuilds the whole scene
	/// through Initialize.
	/// </summary>
	private void SetActiveDisabledScene(bool isDisabled = true)
	{
		if(isDisabled)
		{
			CleanScene();
			ActivateUIElements(true);
		}
		else
		{
			Initialize();
		}
	}

	#endregion

	#region Coroutines

	private IEnumerator DisableRenderCameraAfterAFrame()
	{
		m_RenderCamera.enabled = true;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		m_RenderCamera.enabled = false;
	}

	/// <summary>
	/// The wait is duration / ICON_TRANSITION_MODIFIER, and the switch reads the displayed
	/// snapshot's mission type.
	/// </summary>
	private IEnumerator EnableIcon(float duration)
	{
		yield return new WaitForSeconds(duration / ICON_TRANSITION_MODIFIER);
		switch(m_DisplayedCityStatus.m_CurrentMissionType)
		{
			case GameEnums.eGameType.EVACUATE_CITY:
				break;
			case GameEnums.eGameType.RESCUE_STRAGGLERS:
				break;
			case GameEnums.eGameType.CATCH_BADDIES:
				break;
			case GameEnums.eGameType.DISASTER_MACHINE:
				break;
			case GameEnums.eGameType.NONE:
				// Reads the saved mission index stored under the city's asset name +
				// "CurrentMissionIndex", defaulting to 0 when nothing is saved.
				if(SaveManager.Instance.Load<int>(m_DisplayedCityStatus.m_CityType.ToString().EnumToAssetName() + "CurrentMissionIndex", 0) == 8)
				{
				}
				else if(m_DisplayedCityStatus.m_CityState == GameEnums.eCityState.BLUE)
				{
				}
				break;
		}
	}

	/// <summary>
	/// All three names share the city code from AMB_SFX_BY_CITY. When SFX is muted, no loop is
	/// started at all.
	/// </summary>
	private void PlayAmbSFX()
	{
		string startSFX				= PREFIX_SFX_AMB + AMB_SFX_BY_CITY[m_CityType] + SUFFIX_START_SFX_AMB;
		string loopSFX				= PREFIX_SFX_AMB + AMB_SFX_BY_CITY[m_CityType] + SUFFIX_LOOP_SFX_AMB;
		string endSFX				= PREFIX_SFX_AMB + AMB_SFX_BY_CITY[m_CityType] + SUFFIX_END_SFX_AMB;

		if(!AudioManager.Instance.IsSFXMuted) 
		{
			AudioManager.Instance.PlayLoopingSFX("AMB_Disaster", startSFX, loopSFX, endSFX, 1f, true);
		}
	}

	#endregion
}
