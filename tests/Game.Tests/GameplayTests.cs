using System;
using System.Collections.Generic;
using System.Linq;
using GameEnums;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Opening a game scene the way the menu does: level data in the DisasterManager, then the flow's
// GO_TO_GAME_SCENE; the game scene view builds the gameplay context for the game type.
internal static class GameplayBoot
{
    public const float FRAME = 1f / 30f;
    public const string MENU_VIEW = "TestMenu";

    public static DisasterManager LevelData(eGameType gameType, eLevel city, int missionIndex, params eCharacters[] characters)
    {
        EngineLoop.Reset();
        ProgressionTracker.ResetLevelDifficultyProgression();
        Scenes.RegisterAll();

        // What the first scene holds under the menu and the game: the cameras and the level data.
        Scenes.BuildCameras();

        DisasterManager manager = Scenes.BuildDisasterManager();
        CurrentLevelData levelData = manager.CurrentLevelData;
        levelData.CityType = city;
        levelData.GameType = gameType;
        levelData.CurrentMissionIndex = missionIndex;
        levelData.CurrentCharacterIndex = 0;
        levelData.Characters = new List<eCharacters>(characters);
        levelData.PlayStateTypes = characters.Select(c => ePlayStateType.MISSION).ToList();
        return manager;
    }

    public static GamePlayContext OpenGameScene()
    {
        // The game scene replaces the menu, which a close brings back: a plain view stands for it.
        SceneManager.RegisterScene(MENU_VIEW, () => new GameObject(MENU_VIEW).AddComponent<View>());
        Scenes.Set(FlowManager.Instance, "m_StartViewKey", MENU_VIEW);
        RunUntil(() => FlowManager.Instance.CurrentView != null);

        // As the bot selection launches it, through the portal.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE);
        FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE", parameters);
        RunUntil(() => GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentState != null);
        return GamePlayContext.Instance;
    }

    /// <summary>
    /// Runs until the first character is out of its portal and the play state runs.
    /// </summary>
    public static GamePlayContext StartRun(eGameType gameType = eGameType.RESCUE_STRAGGLERS, int missionIndex = 0)
    {
        LevelData(gameType, eLevel.GRIFFIN_ROCK, missionIndex, eCharacters.HEATWAVE, eCharacters.CHASE);
        OpenGameScene();
        RunUntil(() => GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY && IsRunning(GamePlayContext.Instance.CurrentCharacter));
        return GamePlayContext.Instance;
    }

    public static bool IsRunning(Character character)
    {
        return character.CharacterState != null && character.CharacterState.CurrentSubState != null &&
            character.CharacterState.CurrentSubState.StateId == eCharacterSubStateId.RUNNING;
    }

    public static void RunUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            EngineLoop.Frame(FRAME);
        }
        Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
    }

    public static void Run(float seconds)
    {
        EngineLoop.Run(Mathf.CeilToInt(seconds / FRAME), FRAME);
    }

    /// <summary>
    /// Pauses the run through the in-game pause button and waits for the pause menu to settle.
    /// </summary>
    public static PauseMenuView OpenPauseMenu()
    {
        GameUI.Instance.PausePanel.UIButton.OnButtonDown();
        GameUI.Instance.PausePanel.UIButton.OnButtonFire();
        RunUntil(() => FlowManager.Instance.CurrentView is PauseMenuView && FlowManager.Instance.IsIdle);
        return (PauseMenuView)FlowManager.Instance.CurrentView;
    }

    public static List<Unit> SpawnedUnits()
    {
        return UnityEngine.Object.FindObjectsOfType<Unit>().Where(u => !u.IsAvailable).OrderBy(u => u.transform.position.x).ToList();
    }

    /// <summary>
    /// An obstacle from the track's pool, put where the current character runs.
    /// </summary>
    public static PoolableObstacleCollection ObstacleOnCharacter()
    {
        Character character = GamePlayContext.Instance.CurrentCharacter;
        // Obstacles come with the mission's sequences, past the blank units the track starts with.
        RunUntil(() =>
        {
            List<Unit> under = SpawnedUnits().FindAll(u => u.PositionIsInUnit(character.transform.position));
            return under.Count > 0 && under.TrueForAll(u => u.UnitData.SequenceData != null);
        });
        PoolableObstacleCollection obstacle = SequencePoolController.Instance.GetNextAvailableObstacles(GamePlayContext.Instance.CurrentLane.LaneType, eObstacleHeight.LOW);
        obstacle.transform.position = character.transform.position;
        obstacle.EnableColliders(true);
        return obstacle;
    }

}

public class GameplayTests
{
    private static List<PoolableObstacleCollection> ObstaclesLeft()
    {
        return SequenceController.Instance.GetObstaclesOnCurrentUnits().FindAll(o => !Scenes.Get<bool>(o, "m_IsDestroyed"));
    }

    [Fact]
    public void GameSceneCreatesTheContextOfItsGameTypeAndLaysTheFirstUnits()
    {
        GameplayBoot.LevelData(eGameType.EVACUATE_CITY, eLevel.SEAWEED_TOWN, 0, eCharacters.BLADES, eCharacters.BOULDER);
        GamePlayContext context = GameplayBoot.OpenGameScene();

        Assert.StartsWith("GamePlayContextEvacuateCity", context.name);
        Assert.Equal(eLevel.SEAWEED_TOWN, context.CurrentLevel);
        Assert.Equal(eCharacters.BLADES, context.CurrentCharacter.CharacterId);
        Assert.Equal(2, context.Characters.Count);
        Assert.Equal((string)eGamePlayStateID.INTRO, context.CurrentState.StateId);
        Assert.IsType<CivilianMissionPanel>(GameUI.Instance.MissionUIPanel);

        // Blank units from the left edge of the camera across the screen; the intro drops the one
        // queued off screen, as empty ones follow.
        List<Unit> units = GameplayBoot.SpawnedUnits();
        Assert.True(units[units.Count - 1].transform.position.x + units[units.Count - 1].Width / 2f > MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT));
        Assert.All(units, u => Assert.True(u.IsOnScreen()));
        Assert.Equal(MiniGameCameraHandler.Instance.GetCameraLimit(MiniGameCameraHandler.eCameraLimit.LEFT).x, units[0].transform.position.x, 1);
        for (int i = 1; i < units.Count; i++)
        {
            Assert.Equal(units[i - 1].transform.position.x + units[i].Width, units[i].transform.position.x, 1);
        }
    }

    [Fact]
    public void TrackScrollsAtTheSpeedAndRecyclesUnitsThatLeaveTheScreen()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        GameplayBoot.RunUntil(() => Mathf.Approximately(SpeedController.Instance.GetSpeedMultiplier(), context.CurrentCharacter.GetSpeed(eCharacterStateId.VEHICULE_MODE)));

        Unit first = GameplayBoot.SpawnedUnits()[0];
        float start = first.transform.position.x;
        GameplayBoot.Run(0.5f);
        float expected = Scenes.GAME_TRACK_BASE_SPEED * SpeedController.Instance.GetSpeedMultiplier() * 0.5f;
        Assert.Equal(start - expected, first.transform.position.x, 0);

        // Running on, the units that scrolled past the left edge go back to the pool while new
        // ones keep coming from the mission's sequences.
        float leftEdge = MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT);
        GameplayBoot.Run(6f);
        Assert.True(first.IsAvailable || first.transform.position.x > leftEdge);
        List<Unit> units = GameplayBoot.SpawnedUnits();
        Assert.All(units, u => Assert.True(u.transform.position.x + u.Width / 2f >= leftEdge));
        Assert.Contains(units, u => u.UnitData != null && u.UnitData.SequenceData != null && u.UnitData.SequenceData.Name.StartsWith("GriffinRock"));
    }

    [Fact]
    public void TheGrassOfTheLaneTheBotLeavesFadesToTheOffLaneColour()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        Renderer grass = GameplayBoot.SpawnedUnits()[0].TopGrassAnchor.GetComponentInChildren<Renderer>();
        Assert.EndsWith("_UPPER", grass.sharedMaterial.name);

        if (context.CurrentLane.LaneType == eLane.BOTTOM)
        {
            character.OnSwipeUp();
            GameplayBoot.RunUntil(() => context.CurrentLane.LaneType == eLane.TOP && GameplayBoot.IsRunning(character));
        }
        character.OnSwipeDown();
        GameplayBoot.RunUntil(() => context.CurrentLane.LaneType == eLane.BOTTOM);
        GameplayBoot.Run(1f);
        Assert.Equal(Color.black, grass.sharedMaterial.color);
    }

    [Fact]
    public void RestartFromThePauseMenuResetsTheLevel()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        context.CurrentCharacter.RemoveLife(2);

        PauseMenuView pauseMenu = GameplayBoot.OpenPauseMenu();
        GameplayBoot.Run(0.2f);
        Assert.True(PauseManager.Instance.IsPaused);

        UIButton startOver = Scenes.Get<UIButton>(pauseMenu, "m_ResetLevelButton");
        startOver.OnButtonDown();
        startOver.OnButtonFire();
        GameplayBoot.RunUntil(() => GamePlayContext.Instance != context && GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentState != null);

        GamePlayContext restarted = GamePlayContext.Instance;
        Assert.False(PauseManager.Instance.IsPaused);
        Assert.Equal((string)eGamePlayStateID.INTRO, restarted.CurrentState.StateId);
        Assert.Equal((int)GameConstants.CHARACTER_MAX_LIVES, restarted.CurrentCharacter.LivesLeft);
        Assert.Equal(eCharacters.HEATWAVE, restarted.CurrentCharacter.CharacterId);
        GameplayBoot.Run(0.2f);
        Assert.True(context == null);
        // The pause menu stopped time: the new run goes on at normal speed.
        GameplayBoot.RunUntil(() => restarted.CurrentState.StateId == eGamePlayStateID.PLAY);
    }

    [Fact]
    public void LosingEveryLifeOpensTheFailPopupAndCountsAFailedAttempt()
    {
        // Griffin Rock's third mission is EASY; three failed attempts lower it one step.
        Assert.Equal(eDifficulty.EASY, ProgressionTracker.GetDifficulty(eLevel.GRIFFIN_ROCK, 2));
        for (int attempt = 0; attempt < 3; attempt++)
        {
            GamePlayContext context = GameplayBoot.StartRun(eGameType.RESCUE_STRAGGLERS, 2);
            if (attempt == 0)
            {
                Assert.Equal(eDifficulty.EASY, context.ActiveMission.Difficulty);
            }

            context.CurrentCharacter.RemoveLife((int)GameConstants.CHARACTER_MAX_LIVES);
            GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is FailPopupView);
            Assert.True(PauseManager.Instance.IsPaused);
            Assert.Equal(0f, SpeedController.Instance.GetSpeedMultiplier());
        }

        Assert.Equal(eDifficulty.VERY_EASY, ProgressionTracker.GetDifficulty(eLevel.GRIFFIN_ROCK, 2));
    }

    [Fact]
    public void RunLostInASpecialEventWaitsBehindTheFailPopup()
    {
        DisasterManager manager = GameplayBoot.LevelData(eGameType.RESCUE_STRAGGLERS, eLevel.GRIFFIN_ROCK, 5, eCharacters.HEATWAVE, eCharacters.CHASE);
        manager.CurrentLevelData.PlayStateTypes[0] = ePlayStateType.SPECIAL_EVENT;
        GamePlayContext context = GameplayBoot.OpenGameScene();
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.PLAY, 900);
        SpecialEvent specialEvent = SpecialEventController.Instance.CurrentSpecialEvent;

        context.CurrentCharacter.RemoveLife((int)GameConstants.CHARACTER_MAX_LIVES);
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is FailPopupView);

        // Behind the popup the event throws no more incidents, and the next bot does not come.
        int incidents = Scenes.Get<int>(specialEvent, "m_SpawnedIncidents");
        GameplayBoot.Run(20f);
        Assert.Equal(incidents, Scenes.Get<int>(specialEvent, "m_SpawnedIncidents"));
        Assert.Equal(0, context.CurrentCharacterIndex);
        Assert.Equal((string)eGamePlayStateID.PLAY, context.CurrentState.StateId);
    }

    [Fact]
    public void MissionEndGoesBackToTheMenuThroughTheFlow()
    {
        // The second mission has obstacles from its first sequence.
        GamePlayContext context = GameplayBoot.StartRun(eGameType.RESCUE_STRAGGLERS, 1);
        Scenes.Set(context.GetState(eGamePlayStateID.PLAY), "m_MissionDuration", 3f);
        context.SetCurrentState(eGamePlayStateID.PLAY);

        // The first character's part ends: the next one takes over through the portals on a track
        // with no obstacle left, and the power meter's icon names it.
        GameplayBoot.RunUntil(() => context.CurrentCharacterIndex == 1);
        Assert.Equal(eCharacters.CHASE, context.CurrentCharacter.CharacterId);
        GameplayBoot.RunUntil(() =>
        {
            Assert.Empty(ObstaclesLeft());
            return context.CurrentState.StateId == eGamePlayStateID.PLAY;
        });
        CustomGameButton specialButton = (CustomGameButton)GameUI.Instance.EnergonMeterUI.UIButton;
        Assert.Contains(GenericFunctions.GetTransformerNameFromEnum(eCharacters.CHASE), specialButton.TopIcon.CurrentSprite);

        // After the last part the outro closes the game scene toward the menu, where the payoff is.
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.OUTRO);
        Assert.Empty(ObstaclesLeft());
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.Key == GameplayBoot.MENU_VIEW);
        Assert.Equal(Scenes.GAME_SCENE_NAME, FlowManager.Instance.FromViewKey);
    }
}
