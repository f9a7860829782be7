/*
 * Shows one city's progress on a map icon by switching serialized asset groups on and off, driven
 * by the status that DisasterManager returns for m_CityType. Start calls DisplayCityStatus, which
 * chooses one of three looks. A completed city shows the peaceful asset and reward banner and
 * hides the frame, bar and indicator. A locked city shows the disabled asset and the frame without
 * a bar, with the glow off. An unlocked city in progress shows frame, bar, indicator and glow,
 * moves the indicator to its mission anchor, and enables one colour group and one mission group.
 * Each Activate helper follows its Disable helper, so at most one group of each kind is visible.
 * ForcePeacefulIcon applies the peaceful look without reading any status.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticDisasterScene : MonoBehaviour
{
    [Header("Properties")]
    [SerializeField] private GameEnums.eLevel m_CityType;
    public GameEnums.eLevel CityType { get { return m_CityType; } }

    [Header("UI Assets")]
    [SerializeField] private AlriLix m_Frame;
    [SerializeField] private AlriLix m_FrameNoProgressionBar;
    [SerializeField] private AlriLix m_ProgressionBar;
    [SerializeField] private AlriLix m_ProgressionIndicator;
    /// <summary>
    /// One anchor per mission index is needed; every m_CurrentMissionIndex that can occur must be a
    /// valid index here.
    /// </summary>
    [SerializeField] private List<Transform> m_IndicatorAnchors = new List<Transform>();

    [Header("MISC Assets")]
    [SerializeField] private RewardBannersController m_RewardBannerController;
    [SerializeField] private GameObject m_GlowAsset;
    [SerializeField] private GameObject m_DisabledAsset;
    [SerializeField] private GameObject m_PeacefulAsset;
    /// <summary>
    /// Holds the status read by the most recent DisplayCityStatus call.
    /// </summary>
    private CityStatus m_CurrentCityStatus;

    [Header("City State Assets")]
    [SerializeField] private List<AlriLix> m_RedStateCityAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_YellowStateCityAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_GreenStateCityAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_BlueStateCityAssets = new List<AlriLix>();

    [Header("Mission Assets")]
    [SerializeField] private List<AlriLix> m_EvacuateCityAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_RescueStragglersAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_MorbotKingAssets = new List<AlriLix>();
    [SerializeField] private List<AlriLix> m_DisasterMachineAssets = new List<AlriLix>();

    // ----------------------------------------------
    // START
    // ----------------------------------------------
    private void Start()
    {
        DisplayCityStatus();
    }

    // ----------------------------------------------
    // DisplayCityStatus
    // ----------------------------------------------
    public void DisplayCityStatus()
    {
        // Get Current City Status
        m_CurrentCityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(m_CityType, true);

        // Check if city reached the peaceful state
        if (m_CurrentCityStatus.IsCompleted)
        {
            // The completed branch leaves m_DisabledAsset, m_FrameNoProgressionBar and m_GlowAsset
            // as they were, unlike ForcePeacefulIcon, which turns the disabled asset and glow off.
            m_RewardBannerController.ActivateBanner(null, m_CityType);
            m_PeacefulAsset.gameObject.SetActive(true);
            DisableAllCityStates();
            DisableAllDisasterAssets();
            m_Frame.gameObject.SetActive(false);
            m_ProgressionBar.gameObject.SetActive(false);
            m_ProgressionIndicator.gameObject.SetActive(false);
        }
        else
        {
            // Disabled or Enabled
            m_PeacefulAsset.gameObject.SetActive(false);
            // A locked city hides every state and mission group, so only the disabled look
            // remains.
            if (!m_CurrentCityStatus.m_IsUnlocked)
            {
                m_DisabledAsset.gameObject.SetActive(true);
                m_FrameNoProgressionBar.gameObject.SetActive(true);
                m_Frame.gameObject.SetActive(false);
                m_ProgressionBar.gameObject.SetActive(false);
                m_ProgressionIndicator.gameObject.SetActive(false);
                DisableAllCityStates();
                DisableAllDisasterAssets();
                m_GlowAsset.SetActive(false);

            }
            else
            {
                m_DisabledAsset.gameObject.SetActive(false);
                m_FrameNoProgressionBar.gameObject.SetActive(false);
                m_Frame.gameObject.SetActive(true);
                m_ProgressionBar.gameObject.SetActive(true);
                m_ProgressionIndicator.gameObject.SetActive(true);
                m_GlowAsset.SetActive(true);

                // Set the position of the progress indicator
                m_ProgressionIndicator.transform.localPosition = m_IndicatorAnchors[m_CurrentCityStatus.m_CurrentMissionIndex].localPosition;

                // Display the current City State
                DisableAllCityStates();
                // A state that matches no case leaves every colour group hidden.
                ActivateCityStateAssets(m_CurrentCityStatus.m_CityState);

                // Display the current City State Disaster
                DisableAllDisasterAssets();
                // A mission type that matches no case leaves every mission group hidden.
                ActivateDisasterAssets(m_CurrentCityStatus.m_CurrentMissionType);
            }
        }
    }

    // ----------------------------------------------
    // ForcePeacefulIcon
    // ----------------------------------------------
    public void ForcePeacefulIcon()
    {
        // This does not update m_CurrentCityStatus, so the next DisplayCityStatus call redraws
        // from the manager's status.
        m_PeacefulAsset.SetActive(true);
        DisableAllCityStates();
        DisableAllDisasterAssets();
        m_Frame.gameObject.SetActive(false);
        m_ProgressionBar.gameObject.SetActive(false);
        m_ProgressionIndicator.gameObject.SetActive(false);
        m_DisabledAsset.SetActive(false);
        m_GlowAsset.SetActive(false);
    }

    // ----------------------------------------------
    // DisableAllCityStates
    // ----------------------------------------------
    private void DisableAllCityStates()
    {
        for (int i = 0; i < m_RedStateCityAssets.Count; i++) m_RedStateCityAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_YellowStateCityAssets.Count; i++) m_YellowStateCityAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_GreenStateCityAssets.Count; i++) m_GreenStateCityAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_BlueStateCityAssets.Count; i++) m_BlueStateCityAssets[i].gameObject.SetActive(false);
    }

    // ----------------------------------------------
    // ActivateCityStateAssets
    // ----------------------------------------------
    private void ActivateCityStateAssets(GameEnums.eCityState cityState)
    {
        // Only the four listed states enable anything; the switch has no default branch.
        switch (cityState)
        {
            case GameEnums.eCityState.RED:
                for (int i = 0; i < m_RedStateCityAssets.Count; i++) m_RedStateCityAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eCityState.YELLOW:
                for (int i = 0; i < m_YellowStateCityAssets.Count; i++) m_YellowStateCityAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eCityState.GREEN:
                for (int i = 0; i < m_GreenStateCityAssets.Count; i++) m_GreenStateCityAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eCityState.BLUE:
                for (int i = 0; i < m_BlueStateCityAssets.Count; i++) m_BlueStateCityAssets[i].gameObject.SetActive(true);
                break;
        }
    }

    // ----------------------------------------------
    // DisableAllDisasterAssets
    // ----------------------------------------------
    private void DisableAllDisasterAssets()
    {
        for (int i = 0; i < m_EvacuateCityAssets.Count; i++) m_EvacuateCityAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_RescueStragglersAssets.Count; i++) m_RescueStragglersAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_MorbotKingAssets.Count; i++) m_MorbotKingAssets[i].gameObject.SetActive(false);
        for (int i = 0; i < m_DisasterMachineAssets.Count; i++) m_DisasterMachineAssets[i].gameObject.SetActive(false);
    }

    // ----------------------------------------------
    // ActivateDisasterAssets
    // ----------------------------------------------
    private void ActivateDisasterAssets(GameEnums.eGameType missionType)
    {
        // Only these four mission types enable assets; any other type shows none.
        switch (missionType)
        {
            case GameEnums.eGameType.EVACUATE_CITY:
                for (int i = 0; i < m_EvacuateCityAssets.Count; i++) m_EvacuateCityAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eGameType.RESCUE_STRAGGLERS:
                for (int i = 0; i < m_RescueStragglersAssets.Count; i++) m_RescueStragglersAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eGameType.MORBOT_KING:
                for (int i = 0; i < m_MorbotKingAssets.Count; i++) m_MorbotKingAssets[i].gameObject.SetActive(true);
                break;
            case GameEnums.eGameType.DISASTER_MACHINE:
                for (int i = 0; i < m_DisasterMachineAssets.Count; i++) m_DisasterMachineAssets[i].gameObject.SetActive(true);
                break;
        }
    }
}
