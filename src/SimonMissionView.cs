/*
 * Hosts the minigame and starts it exactly once: in Start when no FlowManager instance exists, or
 * in OnViewLoaded when one does. The difficulty comes from the current level's city type and
 * mission index, and on success the view asks the flow manager to close it, or only logs when
 * there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class SimonMissionView : View
{
    [SerializeField] private SimonGameController m_GameController;

    protected override void Start()
    {
        base.Start();

        // Without a flow manager, OnViewLoaded is not expected to start the game, so Start does.
        if (FlowManager.IsInstanceNull)
        {
            StartMiniGame();
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        if (!FlowManager.IsInstanceNull)
        {
            StartMiniGame();
        }
    }

    protected void StartMiniGame()
    {
        #region Audio

        AudioManager.Instance.SetMusicAsLooping(true);
        AudioManager.Instance.PlayMusic();
        AudioManager.Instance.PlayMusic(GameConstants.DISASTER_MACHINE_MUSIC, false, AudioManager.Instance.MusicVolume);

        #endregion

        // Difficulty is looked up from the current level's city type and mission index; the
        // controller's table must contain the returned value.
        var difficulty = ProgressionTracker.GetDifficulty(SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType, SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex);

        m_GameController.Initialize(OnMiniGameSuccess, difficulty);
    }

    protected void OnMiniGameSuccess()
    {
        if (!FlowManager.IsInstanceNull)
        {
            // Closes this view through the same CLOSE action the pause menu uses.
            FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
        }
        else
        {
            Debug.Log("MiniGame Over");
        }
    }
}
