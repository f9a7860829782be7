/*
 * Drives the shared menu choreography for disaster-selection states: raising and lowering the
 * table with DOTween, flickering the world map on, revealing map markers and disaster screens, and
 * closing those screens before the interface is hidden. On the way in, MoveUpTable's tween can
 * show the interface, and FlashWorldMap ends by activating the map locations and scaling up every
 * disaster screen. On the way out, ScaleDownDisasterScenes runs three iTween stages on each
 * screen, linked by method-name callbacks, and only the last screen goes on to ScaleDownInterface.
 * Both table methods share m_TableMoveTweener, so starting a new move kills the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BaseDisasterMenuState : MainMenuState {
    [SerializeField]
    protected GameObject m_Table;
    [SerializeField]
    protected GameObject m_WorldMap;
    [SerializeField]
    protected List<MapLocationPulse> m_MapLocationPulses;
    [SerializeField]
    protected AudioClip m_MapLoadSound;

    protected int m_SelectedDisasterIndex;
    protected List<PulseHint> m_DisasterDisplayHints = new List<PulseHint>();
    protected Timer m_HintTimer;
    protected int m_NumberOfHints;

    protected Tweener m_TableMoveTweener;
    protected Tweener m_DisasterScreenTweener;
    /// <summary>
    /// Each of the three closing stages lasts this long, so a screen closes in about 0.3 seconds.
    /// </summary>
    private float DISASTER_SCREEN_CLOSING_TIME = 0.1f;
    /// <summary>
    /// Fraction of the final Y scale that a screen is squashed to in the first closing stage; for
    /// example, a final Y of 2 becomes 0.15.
    /// </summary>
    private float DISASTER_SCREEN_CLOSING_Y_SCALE = 0.075f;

    /// <summary>
    /// Snaps the table to the in position first, so the 0.75 second rise starts from the same place
    /// even if a retract was part-way through.
    /// </summary>
    protected void MoveUpTable(bool showInterface = true) {
        m_Table.transform.position = MainMenuContext.TABLE_IN_POSITION;

        // Killing the old tween stops it fighting the new one and drops its OnComplete, so a
        // cancelled rise does not show the interface.
        if (m_TableMoveTweener != null) {
            m_TableMoveTweener.Kill();
        }

        m_TableMoveTweener = m_Table.transform.DOMove(MainMenuContext.TABLE_OUT_POSITION, 0.75f);

        if (showInterface) {
            m_TableMoveTweener.OnComplete(() => {
                ShowInterface();
            });
        }
    }

    protected void RetractTable() {
        if (m_TableMoveTweener != null) {
            m_TableMoveTweener.Kill();
        }
        // Unlike MoveUpTable, there is no snap here, so the retract starts from wherever the table
        // currently is.
        m_TableMoveTweener = m_Table.transform.DOMove(MainMenuContext.TABLE_IN_POSITION, 0.75f);
    }

    /// <summary>
    /// Coroutine that toggles the map on and off at random 0.05 to 0.15 second intervals until
    /// about one second has been spent. The last wait is cut to the time left; for example, with
    /// 0.04 left and 0.12 drawn, it waits 0.04 and stops.
    /// </summary>
    protected System.Collections.IEnumerator FlashWorldMap(bool showInterface = true) {
        float timeLeft = 1;
        bool isFinished = false;
        // Waits for the end of the frame before the sound and the first toggle.
        yield return new WaitForEndOfFrame();

        AudioManager.Instance.PlaySFX(m_MapLoadSound);

        while (!isFinished) {
            m_WorldMap.SetActive(!m_WorldMap.activeSelf);
            float waitTime = Random.Range(0.05f, 0.15f);

            if (timeLeft < waitTime) {
                isFinished = true;
                waitTime = timeLeft;
            } else {
                timeLeft -= waitTime;
            }

            yield return new WaitForSeconds(waitTime);
        }

        // The flicker toggles an unpredictable number of times, so the map is forced on here;
        // without showInterface it stays in whatever state the last toggle left it.
        if (showInterface) {
            m_WorldMap.SetActive(true);
            ActivateMapLocations();
            ScaleUpDisasterScenes();
        }
    }

    /// <summary>
    /// Only the last screen in the list is told to continue into ScaleDownInterface. If that screen
    /// is already inactive, TurnOffDisasterScreen returns early and this chain never scales the
    /// interface down.
    /// </summary>
    protected virtual void ScaleDownDisasterScenes() {
        for (int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; i++) {
            if (i == CurrentMainMenuContext.DisasterLevels.Count -1) {
                TurnOffDisasterScreen(CurrentMainMenuContext.DisasterLevels[i], true);
            } else {
                TurnOffDisasterScreen(CurrentMainMenuContext.DisasterLevels[i], false);
            }
        }
    }

    protected void ActivateMapLocations() {
        for (int i = 0; i < m_MapLocationPulses.Count; i++) {
            m_MapLocationPulses[i].ActivateMapLocation();
        }
    }

    protected void ShowInterface(System.Action OnInterfaceShown = null) {
        CurrentMainMenuContext.TransitionInterface(true, false, OnInterfaceShown);
    }

    /// <summary>
    /// Stage one of three squashes the screen's height while keeping its full width. The parameter
    /// list travels through every stage, holding the screen at index 0 and the continue flag at
    /// index 1.
    /// </summary>
    protected void TurnOffDisasterScreen(GameObject disasterScreen, bool triggerNextAction) {
        // A screen that is already hidden is skipped along with its whole callback chain.
        if (!disasterScreen.activeSelf) {
            return;
        }

        List<object> parameters = new List<object>() { disasterScreen, triggerNextAction };

        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE.x, MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE.y * DISASTER_SCREEN_CLOSING_Y_SCALE, MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE.z));
        args.Add("time", DISASTER_SCREEN_CLOSING_TIME);
        args.Add("easetype", iTween.EaseType.linear);
        // iTween calls completion handlers by name on the oncompletetarget object, so renaming the
        // Part2, Part3 or ScaleDownInterface methods breaks the chain.
        args.Add("oncomplete", "TurnOffDisasterScreenPart2");
        args.Add("oncompleteparams", parameters);
        args.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(disasterScreen, args);
    }

    /// <summary>
    /// Stage two collapses width and depth to zero while keeping the squashed height.
    /// </summary>
    protected void TurnOffDisasterScreenPart2(List<object> parameters) {
        GameObject disasterScreen = (GameObject)parameters[0];

        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(0, MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE.y * DISASTER_SCREEN_CLOSING_Y_SCALE, 0));
        args.Add("time", DISASTER_SCREEN_CLOSING_TIME);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("oncomplete", "TurnOffDisasterScreenPart3");
        args.Add("oncompleteparams", parameters);
        args.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(disasterScreen, args);
    }
    /// <summary>
    /// Stage three shrinks the screen to zero and, only when the flag is set, hooks
    /// ScaleDownInterface to the end.
    /// </summary>
    protected void TurnOffDisasterScreenPart3(List<object> parameters) {
        GameObject disasterScreen = (GameObject)parameters[0];
        bool triggerNextAction = (bool)parameters[1];

        Hashtable args = new Hashtable();
        args.Add("scale", Vector3.zero);
        args.Add("time", DISASTER_SCREEN_CLOSING_TIME);
        args.Add("easetype", iTween.EaseType.linear);

        if (triggerNextAction) {
            args.Add("oncomplete", "ScaleDownInterface");
            args.Add("oncompletetarget", gameObject);
        }
        iTween.ScaleTo(disasterScreen, args);
    }

    /// <summary>
    /// Hides the interface and passes EndOutroSequence as the callback for when that transition
    /// finishes.
    /// </summary>
    protected virtual void ScaleDownInterface() {
        CurrentMainMenuContext.TransitionInterface(false, false, EndOutroSequence);
    }

    /// <summary>
    /// Every screen tweens to the final scale over the same 0.5 seconds, and only the last one's
    /// completion calls OnScaleUpDisasterScenesCompleted; with an empty list that hook never runs.
    /// </summary>
    protected virtual void ScaleUpDisasterScenes() {
        for (int i = 0; i < CurrentMainMenuContext.DisasterLevels.Count; i++) {
            if (i == CurrentMainMenuContext.DisasterLevels.Count - 1) {
                CurrentMainMenuContext.DisasterLevels[i].transform.DOScale(MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE, 0.5f).SetEase(Ease.OutQuad).OnComplete(OnScaleUpDisasterScenesCompleted);    
            } else {
                CurrentMainMenuContext.DisasterLevels[i].transform.DOScale(MainMenuContext.DISASTER_DISPLAY_FINAL_SCALE, 0.5f).SetEase(Ease.OutQuad);    
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses, called once per ScaleUpDisasterScenes when the last screen's
    /// tween ends.
    /// </summary>
    protected virtual void OnScaleUpDisasterScenesCompleted() {

    }

    /// <summary>
    /// Writes fakeState to the four listed cities whatever its value. Clearing their mission types
    /// is optional, and only a BLUE state also calls ForceAllStaticDisasterPeaceFull on the
    /// context.
    /// </summary>
    protected void FakeCityStateToBlue(GameEnums.eCityState fakeState, bool setMissionTypeToNone, bool disableCameraAfterAFrame) {
        SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.GRIFFIN_ROCK, false).m_CityState = fakeState;
        SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.FROSTBURG, false).m_CityState = fakeState;
        SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.SEAWEED_TOWN, false).m_CityState = fakeState;
        SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.TECHNOPOLIS, false).m_CityState = fakeState;

        if (setMissionTypeToNone) {
            SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.GRIFFIN_ROCK, false).m_CurrentMissionType = GameEnums.eGameType.NONE;
            SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.FROSTBURG, false).m_CurrentMissionType = GameEnums.eGameType.NONE;
            SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.SEAWEED_TOWN, false).m_CurrentMissionType = GameEnums.eGameType.NONE;
            SingletonComponent<DisasterManager>.Instance.GetCityStatus(GameEnums.eLevel.TECHNOPOLIS, false).m_CurrentMissionType = GameEnums.eGameType.NONE;
        }

        if (fakeState == GameEnums.eCityState.BLUE) {
            CurrentMainMenuContext.ForceAllStaticDisasterPeaceFull();
        }
    }
}
