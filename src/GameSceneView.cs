/*
 * Hosts one gameplay session. On load it snapshots the current level data from DisasterManager,
 * disables the main camera, builds a gameplay context prefab chosen by game type and sets the time
 * scale to 1. When DisasterManager's forced values are on, LoadGamePlayContext first rewrites the
 * level data (game type, characters, play states, city), then fixes the play-state sequence, and
 * only then loads the prefab. GainFocus branches on FlowManager.FromViewKey to handle returns from
 * the pause or fail popups, the info menu, the disaster machine popup and the catastrophe intros.
 * The snapshot kept at load is what ResetCurrentLevelData restores for level resets and the debug
 * payoff button.
 */
using TelraTia.Extensions;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameSceneView : View 
{
    /// <summary>
    /// Sent as a key and value pair in the CLOSE parameters when the pause or fail menu asks to go
    /// back to the main menu.
    /// </summary>
    public const                            string PARAMETERS_KEY           = "Parameters";
    public const                            string FAIL_GOTO_MAIN_MENU_KEY  = "FAIL_GO_TO_MAIN_MENU";

    /// <summary>
    /// Joined with GAMEPLAY_CONTEXT_PREFAB_PREFIX and the asset name of the game type to form the
    /// Resources path of the context prefab.
    /// </summary>
    protected const string                  GAMEPLAY_CONTEXT_PREFAB_PATH_PREFIX = "Prefabs/Game/GamePlayContexts/";
    protected const string                  GAMEPLAY_CONTEXT_PREFAB_PREFIX = "GamePlayContext";

    /// <summary>
    /// Passed as VIDEO_RESOURCE to the PLAY_CATASTROPHE_INTROS action.
    /// </summary>
    protected const string                  MOROCCO_CAPTURE_VIDEO_NAME = "MoroccoCapture";

    /// <summary>
    /// Optional; when assigned, Awake points its GotoPayoff at this view's GoToPayoff.
    /// </summary>
    [SerializeField]
    private DebugButtons                    m_DebugButtonsHandler;
    [SerializeField]
    protected bool                          m_IsFTUX = false;

    /// <summary>
    /// Snapshot of city type, mission index and game type, taken in OnViewLoaded before
    /// LoadGamePlayContext can overwrite the level data; ResetCurrentLevelData reads it back.
    /// </summary>
    private CityStatus                      m_CurrentCityStatus;
    /// <summary>
    /// A new list copied from the level's characters at load, so later edits to
    /// CurrentLevelData.Characters in LoadGamePlayContext do not change it.
    /// </summary>
    private List<GameEnums.eCharacters>     m_Characters;

    protected override void Awake()
    {
        // Clears any back-button handler left by the previous view before the base setup runs.
        FlowManager.Instance.OnBackButtonPressed = null;
        base.Awake();

        // Resets the static pickup counter so every session starts from zero.
        Energon.m_CurrentPickUpCount = 0;
        
        if(m_DebugButtonsHandler != null)
        {
            m_DebugButtonsHandler.GotoPayoff = GoToPayoff;
        }
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();

        // IsInstanceNull is checked before Instance is touched; this turns back on the main camera
        // that OnViewLoaded disabled.
        if(!CameraManager.IsInstanceNull && CameraManager.Instance.MainCamera != null)
        {
            CameraManager.Instance.MainCamera.enabled = true;
        }

        FlowManager.Instance.OnBackButtonPressed = null;
    }

    public override void OnViewLoaded (Dictionary<string, object> parameters)
    {
        base.OnViewLoaded (parameters);
        // Taken before LoadGamePlayContext so that forced overrides are not part of the state a
        // reset returns to; the city state is always recorded as RED.
        m_CurrentCityStatus = new CityStatus(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType, SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex, GameEnums.eCityState.RED, SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType, true);
        m_Characters = new List<GameEnums.eCharacters>(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters);

        // The main camera stays off while gameplay runs, and OnDestroy turns it back on.
        CameraManager.Instance.MainCamera.enabled = false;
        LoadGamePlayContext();
        // Time scale is set to 1.0, with 0.0 as the second argument, after the context has been
        // created.
        SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1.0f, 0.0f);
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus (parameters);
        
        // The pause menu and the fail popup share this branch: a non-null PauseMenuParameter
        // selects a reset or a return to the main menu, and no parameter means the menu was simply
        // dismissed.
        if (FlowManager.Instance.FromViewKey == "PAUSE_MENU" || FlowManager.Instance.FromViewKey == "FAIL_POPUP")
        {
            if(parameters.ContainsKey("PauseMenuParameter") && parameters["PauseMenuParameter"] != null)
            {
                // The value is cast to string, so a value of any other type throws
                // InvalidCastException here.
                if((string)parameters["PauseMenuParameter"] == "ResetLevel")
                {
                    // The level data is restored before the context resets, so the reset uses the
                    // load-time snapshot rather than any forced or edited values.
                    ResetCurrentLevelData();
                    GamePlayContext.Instance.ResetGameLevel();
                }
                else if((string)parameters["PauseMenuParameter"] == "GoToMainMenu")
                {
                    // The CLOSE action carries the fail-to-main-menu marker and the
                    // SNAP_TOWARD_MAINMENU portal objective.
                    Dictionary<string, object> closeParameters = new Dictionary<string, object>();
                    closeParameters.Add(PARAMETERS_KEY, FAIL_GOTO_MAIN_MENU_KEY);
                    closeParameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU);
                    FlowManager.Instance.TriggerAction("CLOSE", closeParameters, null, LoadSceneMode.Additive);
                }
            }
            else
            {
                // Dismissal path: resumes the pause manager, restores the time scale and tells the
                // pause panel that it has focus again.
                PauseManager.Instance.Resume();
                SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1.0f, 0.0f);
                GameUI.Instance.PausePanel.OnFocusGain();
            }

        }
        else if (FlowManager.Instance.FromViewKey == "INFO_MENU")
        {
            // Only an FTUX context reacts; `as` yields null for any other context type, and then
            // nothing happens.
            GamePlayContextFtux context = GamePlayContext.Instance as GamePlayContextFtux;
            if (context != null)
            {
                context.OnFocusGain();
                VOController.ResumeVOs();

                // While the tutorial waits for player input, the time scale is left as it is.
                if (!context.IsWaitingForPlayerInput)
                {
                    SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1.0f, 0.0f);
                }
            }
        }
        else if(FlowManager.Instance.FromViewKey == "DISASTER_MACHINE_POP_UP")
        {
            // Finishing the last mission plays the capture video first; otherwise the view closes
            // right away.
            if(SingletonComponent<DisasterManager>.Instance.IsCompletingLastMission())
            {
                PlayMoroccoCaptureVideo();
            }
            else
            {
                CloseAfterDisasterMachineMinigame();
            }
        }
        else if(FlowManager.Instance.FromViewKey == "CATASTROPHE_INTROS")
        {
            CloseAfterDisasterMachineMinigame();
        }
    }

    public override void LoseFocus(Dictionary<string, object> parameters)
    {
        base.LoseFocus (parameters);
        // Drops the back-button handler whenever another view takes focus.
        FlowManager.Instance.OnBackButtonPressed = null;
    }

    /// <summary>
    /// Order matters here: forced overrides and the special-event conversion run first, then both
    /// sequence checks, and only then is the prefab picked from the final GameType.
    /// </summary>
    protected virtual void LoadGamePlayContext()
    {
        if(SingletonComponent<DisasterManager>.Instance.UseForcedValues)
        {
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType = SingletonComponent<DisasterManager>.Instance.ForcedGameType;
            // The characters are copied, the list is cleared and the copy is added back, so the
            // list ends with the same entries in the same order.
            List<GameEnums.eCharacters> forcedCharacters = new List<GameEnums.eCharacters>();
            forcedCharacters.AddRange(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters);
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Clear();
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.AddRange(forcedCharacters);

            // An empty list gets HEATWAVE, so at least one character is present.
            if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count == 0)
            {
                SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.HEATWAVE);
            }
            
            // For MORBOT_KING, the character list is resized to ForcedCharacterCount, and
            // PlayStateTypes shrinks or grows by the same steps.
            if (SingletonComponent<DisasterManager>.Instance.ForcedGameType == GameEnums.eGameType.MORBOT_KING)
            {
                if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count > SingletonComponent<DisasterManager>.Instance.ForcedCharacterCount)
                {
                    // Removes entries from the end of both lists; for example, 4 characters with a
                    // forced count of 2 drops the last two characters and the last two play
                    // states.
                    while (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count > SingletonComponent<DisasterManager>.Instance.ForcedCharacterCount)
                    {
                        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.RemoveAt(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count - 1);
                        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.RemoveAt(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count - 1);
                    }
                }
                else if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count < SingletonComponent<DisasterManager>.Instance.ForcedCharacterCount)
                {
                    // Each pass adds the first missing character in the fixed order BLADES,
                    // BOULDER, BUMBLEBEE, CHASE, HEATWAVE, OPTIMUS_PRIME; for example, [HEATWAVE]
                    // with a forced count of 3 gains BLADES, then BOULDER.
                    while (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count < SingletonComponent<DisasterManager>.Instance.ForcedCharacterCount)
                    {
                        if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.BLADES))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.BLADES);
                        }
                        else if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.BOULDER))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.BOULDER);
                        }
                        else if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.BUMBLEBEE))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.BUMBLEBEE);
                        }
                        else if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.CHASE))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.CHASE);
                        }
                        else if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.HEATWAVE))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.HEATWAVE);
                        }
                        else if (!SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Contains(GameEnums.eCharacters.OPTIMUS_PRIME))
                        {
                            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Add(GameEnums.eCharacters.OPTIMUS_PRIME);
                        }
                        // One MISSION entry is added to PlayStateTypes on every pass of the loop.
                        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Add(GameEnums.ePlayStateType.MISSION);
                    }
                }

                // Every play state becomes MISSION for MORBOT_KING.
                for (int i = 0; i < SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count; i++)
                {
                    SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[i] = GameEnums.ePlayStateType.MISSION;
                }
            }

            // The city is replaced by the forced level type for every forced game type, not only
            // MORBOT_KING.
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType = SingletonComponent<DisasterManager>.Instance.ForceLevelType;

            // Runs after GameType has been forced, so the check sees the forced type.
            ConvertMorbotLeaderInSpecialEventIfNeeded();
        }

        // Both sequence checks run whether or not forced values are used.
        VerifyMorbotLeaderMissionSequence();
        VerifyDisasterMachineMissionSequence();

        string gameTypePrefabName = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType.ToString().EnumToAssetName();
        GameObject gamePlayContextPrefab = (GameObject)Instantiate(Resources.Load<GameObject>(GAMEPLAY_CONTEXT_PREFAB_PATH_PREFIX + GAMEPLAY_CONTEXT_PREFAB_PREFIX + gameTypePrefabName));
        // Parenting under this view means the context is destroyed along with it.
        gamePlayContextPrefab.transform.parent = transform;
        gamePlayContextPrefab.transform.localPosition = Vector3.zero;
        // Init is called only after the context has been parented and placed at the view's origin.
        gamePlayContextPrefab.GetComponent<GamePlayContext>().Init();
    }

    protected void PlayMoroccoCaptureVideo()
    {
        Dictionary<string, object> playVideoParameters = new Dictionary<string, object>();
        playVideoParameters.Add("VIDEO_RESOURCE", MOROCCO_CAPTURE_VIDEO_NAME);
        FlowManager.Instance.TriggerAction("PLAY_CATASTROPHE_INTROS", playVideoParameters, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// The close action is triggered before the minigame success callback, and only a
    /// DisasterMachineContext receives that callback.
    /// </summary>
    protected void CloseAfterDisasterMachineMinigame()
    {
        Dictionary<string, object> closeParameters = new Dictionary<string, object>();
        closeParameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU);
        FlowManager.Instance.TriggerAction("CLOSE", closeParameters, null, LoadSceneMode.Additive);

        if(GamePlayContext.Instance is DisasterMachineContext)
        {
            (GamePlayContext.Instance as DisasterMachineContext).OnSimonMinigameSuccess();
        }
    }
    #region Debug METHODS
    /// <summary>
    /// Restores the level data from the load-time snapshot; PlayStateTypes is regenerated from the
    /// city and mission index instead of being copied, so forced or verified edits are dropped.
    /// </summary>
    private void ResetCurrentLevelData()
    {
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType = m_CurrentCityStatus.m_CurrentMissionType;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType = m_CurrentCityStatus.m_CityType;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex = m_CurrentCityStatus.m_CurrentMissionIndex;
        // Assigns the snapshot list itself, so after this the level data and m_Characters share
        // one list instance.
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters = m_Characters;
        SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes = GenericFunctions.GetPlayStateTypesPerMission(m_CurrentCityStatus.m_CityType, m_CurrentCityStatus.m_CurrentMissionIndex);
    }

    /// <summary>
    /// Called from the debug buttons: restores the snapshot level data, then closes toward the main
    /// menu.
    /// </summary>
    private void GoToPayoff()
    {
        ResetCurrentLevelData();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU);
        FlowManager.Instance.TriggerAction("CLOSE", parameters, null, LoadSceneMode.Additive);
    }
    #endregion

    /// <summary>
    /// PlayStateTypes must not be empty, or the index Count - 1 is out of range; for example,
    /// [MISSION, SPECIAL_EVENT, MISSION] becomes [MISSION, MISSION, MORBOT_LEADER].
    /// </summary>
    private void VerifyMorbotLeaderMissionSequence()
    {
        // Catch baddies missions end with a Morbot Leader
        if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.CATCH_BADDIES)
        {
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count - 1] = GameEnums.ePlayStateType.MORBOT_LEADER;
            // Set all the other PlayStateType as ePlayStateType.MISSION
            for (int i = 0; i < SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count; i++)
            {
                if(i != SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count - 1)
                {
                    SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[i] = GameEnums.ePlayStateType.MISSION;
                }
            }
        }
    }

    /// <summary>
    /// Gives DISASTER_MACHINE the same final shape as the CATCH_BADDIES check, with MISSION
    /// everywhere and MORBOT_LEADER last, and it too needs a non-empty list.
    /// </summary>
    private void VerifyDisasterMachineMissionSequence()
    {
        if (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.DISASTER_MACHINE)
        {
            // Set all the PlayStateType as ePlayStateType.MISSION, then the last one as ePlayStateType.MORBOT_LEADER
            for (int i = 0; i < SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count; i++)
            {
                SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[i] = GameEnums.ePlayStateType.MISSION;
            }

            int playStateCount = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count;
            SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[playStateCount - 1] = GameEnums.ePlayStateType.MORBOT_LEADER;
        }
    }

    /// <summary>
    /// For EVACUATE_CITY and RESCUE_STRAGGLERS, every MORBOT_LEADER becomes SPECIAL_EVENT; for
    /// example, [MISSION, MORBOT_LEADER] becomes [MISSION, SPECIAL_EVENT].
    /// </summary>
    private void ConvertMorbotLeaderInSpecialEventIfNeeded()
    {
        if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.EVACUATE_CITY || SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.RESCUE_STRAGGLERS)
        {
            for (int i = 0; i < SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count; i++)
            {
                if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[i] == GameEnums.ePlayStateType.MORBOT_LEADER)
                {
                    SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[i] = GameEnums.ePlayStateType.SPECIAL_EVENT;
                }
            }

            // With two or more entries the last one is also forced to SPECIAL_EVENT, while a
            // single-entry list keeps its value.
            if(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count > 1)
            {
                SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes[SingletonComponent<DisasterManager>.Instance.CurrentLevelData.PlayStateTypes.Count - 1] = GameEnums.ePlayStateType.SPECIAL_EVENT;
            }
        }
    }
}
