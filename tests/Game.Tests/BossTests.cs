using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boss jobs: the disaster machine's Simon mini-game, the Morbot King fight and the tutorial's
// end, run through the game's own code with the start's scene builders.
public class BossTests
{
    #region Helpers

    /// <summary>
    /// Stands in for the game scene the mini-game opens over.
    /// </summary>
    private class GameSceneStandIn : View
    {
    }

    /// <summary>
    /// The buttons of the pattern shown (open and pressable), or null once the view is closed.
    /// </summary>
    private static List<SimonButton> WaitForPattern(SimonMissionView view)
    {
        List<SimonButton> lit = new List<SimonButton>();
        GameplayBoot.RunUntil(() =>
        {
            lit.Clear();
            if (FlowManager.Instance.CurrentView != view)
            {
                return true;
            }
            foreach (SimonButton button in view.GetComponentsInChildren<SimonButton>())
            {
                if (button.Collider.enabled)
                {
                    lit.Add(button);
                }
            }
            return lit.Count > 0;
        }, 900);
        return lit.Count > 0 ? lit : null;
    }

    #endregion

    [Fact]
    public void SimonTakesItsRoundsFromTheDifficultyStartsOverAfterAFailedRoundAndClosesAfterTheLast()
    {
        // Griffin Rock's fifth mission is AVERAGE: 7 rounds, the first shown at once, so 6 patterns.
        GameplayBoot.LevelData(GameEnums.eGameType.NONE, GameEnums.eLevel.GRIFFIN_ROCK, 4);
        SceneManager.RegisterScene("FTUX_GAME_SCENE", () => new GameObject("GameScene").AddComponent<GameSceneStandIn>());
        FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE_FTUX");
        FlowManager.Instance.TriggerAction("SIMON_MINI_GAME");
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is SimonMissionView, 150);
        SimonMissionView view = (SimonMissionView)FlowManager.Instance.CurrentView;

        // One pattern done, then one of several buttons left unfinished until the door's time runs out.
        foreach (SimonButton button in WaitForPattern(view))
        {
            button.OnButtonDown();
        }
        List<SimonButton> pattern = WaitForPattern(view);
        while (pattern.Count < 2)
        {
            pattern.ForEach(b => b.OnButtonDown());
            pattern = WaitForPattern(view);
        }
        pattern[0].OnButtonDown();
        GameplayBoot.Run(13f);
        // The door has shut on the unfinished round: its alarm lights are off and stay off.
        Renderer redInterior = Scenes.Get<Renderer>(view.GetComponentInChildren<SimonDoor>(), "m_RedInterior");
        for (int i = 0; i < 30; i++)
        {
            Assert.Equal(0f, redInterior.material.color.a);
            EngineLoop.Frame(GameplayBoot.FRAME);
        }

        int rounds = 0;
        for (pattern = WaitForPattern(view); pattern != null; pattern = WaitForPattern(view))
        {
            pattern.ForEach(b => b.OnButtonDown());
            rounds++;
        }

        Assert.Equal(6, rounds);
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is GameSceneStandIn, 150);
    }

    [Fact]
    public void WinningSimonAfterTheLeaderFightEndsAtTheMenusPayoffWithTheNextMissionSaved()
    {
        // A lone bot's part is the leader fight; its outro brings the machine's Simon game.
        GameplayBoot.LevelData(GameEnums.eGameType.DISASTER_MACHINE, GameEnums.eLevel.GRIFFIN_ROCK, 0, GameEnums.eCharacters.HEATWAVE);
        SaveManager.Instance.Save("FTUX_Completed", true);
        // The menu opens over the start view, as over the program's intro.
        SceneManager.RegisterScene(GameplayBoot.MENU_VIEW, () => new GameObject(GameplayBoot.MENU_VIEW).AddComponent<View>());
        Scenes.Set(FlowManager.Instance, "m_StartViewKey", GameplayBoot.MENU_VIEW);
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null);
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.Key == "MainMenu", 300);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE);
        FlowManager.Instance.TriggerAction("GO_TO_GAME_SCENE", parameters);
        GameplayBoot.RunUntil(() => GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentState != null, 300);
        GamePlayContext context = GamePlayContext.Instance;

        // The player changes lane away from what the leader throws on the bot's lane.
        GameplayBoot.RunUntil(() =>
        {
            Character character = context.CurrentCharacter;
            foreach (Incident incident in UnityEngine.Object.FindObjectsOfType<Incident>())
            {
                float ahead = incident.transform.position.x - character.transform.position.x;
                if (!incident.IsDestroyed && GameplayBoot.IsRunning(character) && Scenes.Get<Lane>(incident, "m_Lane") == context.CurrentLane && ahead > 0f && ahead < 300f)
                {
                    if (context.CurrentLane.LaneType == GameEnums.eLane.TOP)
                    {
                        character.OnSwipeDown();
                    }
                    else
                    {
                        character.OnSwipeUp();
                    }
                }
            }
            return FlowManager.Instance.CurrentView is SimonMissionView;
        }, 3000);
        SimonMissionView view = (SimonMissionView)FlowManager.Instance.CurrentView;
        for (List<SimonButton> pattern = WaitForPattern(view); pattern != null; pattern = WaitForPattern(view))
        {
            pattern.ForEach(b => b.OnButtonDown());
        }

        // The game scene closes once: the menu's payoff saves the next mission.
        GameplayBoot.RunUntil(() => MainMenuContext.Instance != null && MainMenuContext.Instance.CurrentState != null &&
            MainMenuContext.Instance.CurrentState.StateId == eMainMenuStateId.DISASTER_PAYOFF_STATE, 900);
        GameplayBoot.Run(5f);
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentView.Key);
        Assert.Equal(1, SaveManager.Instance.Load("GriffinRockCurrentMissionIndex", 0));
    }

    [Fact]
    public void OnlyAPowerFiredAtASpearHurtsTheMorbotKing()
    {
        GameplayBoot.LevelData(GameEnums.eGameType.MORBOT_KING, GameEnums.eLevel.TECHNOPOLIS, 7, GameEnums.eCharacters.BLADES, GameEnums.eCharacters.CHASE);
        MorbotKingGamePlayContext context = (MorbotKingGamePlayContext)GameplayBoot.OpenGameScene();
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.PLAY);
        MorbotKing king = Scenes.Get<MorbotKing>(context, "m_MorbotKing");
        Character blades = context.CurrentCharacter;
        // On the top lane, where the King's left shots land.
        blades.OnSwipeUp();

        // Spears that reach the bot hurt the bot, not the King.
        GameplayBoot.Run(6f);
        Assert.Equal(100, Scenes.Get<int>(king, "m_CurrentLife"));

        // The meter full, Blades fires its whirlwind at the next spear on its lane: the spear's
        // damage goes back to the King.
        CollectableCounter.Instance.Set((int)GameConstants.MAXIMUM_ENERGON_COUNT);
        GameplayBoot.RunUntil(() => blades.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(blades), 600);
        GameplayBoot.RunUntil(() => System.Array.Exists(UnityEngine.Object.FindObjectsOfType<Incident>(), spear => !spear.IsDestroyed &&
            Scenes.Get<Lane>(spear, "m_Lane") == context.CurrentLane && Mathf.Abs(spear.transform.position.x - blades.transform.position.x - 200f) < 200f), 600);
        blades.OnSwipeRight();
        GameplayBoot.RunUntil(() => Scenes.Get<int>(king, "m_CurrentLife") < 100, 60);
    }

    [Fact]
    public void TheMorbotKingTauntsBeforeTheFirstBotAndWalksOnForTheNext()
    {
        GameplayBoot.LevelData(GameEnums.eGameType.MORBOT_KING, GameEnums.eLevel.GRIFFIN_ROCK, 4, GameEnums.eCharacters.HEATWAVE, GameEnums.eCharacters.CHASE);
        MorbotKingGamePlayContext context = (MorbotKingGamePlayContext)GameplayBoot.OpenGameScene();
        MorbotKing king = Scenes.Get<MorbotKing>(context, "m_MorbotKing");
        MorbotKingPart legs = Scenes.Get<List<MorbotKingPart>>(king, "m_ChildParts")[1];

        // The taunt ends walking backwards, and the legs' steps sound.
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.PLAY);
        Assert.True(legs.IsPartPlayingAction(MorbotKingAction.eMorbotKingAction.WALKING_BACKWARDS));
        GameplayBoot.Run(1f);
        Assert.Contains(Scenes.Get<List<AudioSource>>(AudioManager.Instance, "m_SFXSources"), source => source.clip != null && source.clip.name == "KingStep");

        // The first bot's share of the King's life gone, the next bot comes out while the King walks.
        king.HurtMorbotKing(50);
        GameplayBoot.RunUntil(() => context.CurrentCharacterIndex == 1 && context.CurrentState.StateId == eGamePlayStateID.INTRO, 900);
        Assert.True(legs.IsPartPlayingAction(MorbotKingAction.eMorbotKingAction.WALK));
    }

    [Fact]
    public void TheTutorialEndSavesItAsCompletedAndReturnsToTheMenu()
    {
        GameplayBoot.LevelData(GameEnums.eGameType.FTUX, GameEnums.eLevel.FTUX, 0, GameEnums.eCharacters.HEATWAVE);
        SaveManager.Instance.Save("FTUX_Completed", false);
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        GameplayBoot.RunUntil(() => GamePlayContext.Instance is GamePlayContextFtux && GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY, 3000);
        GamePlayContextFtux context = (GamePlayContextFtux)GamePlayContext.Instance;
        Character character = context.CurrentCharacter;
        FtuxObjective[] objectives = GameUI.Instance.MissionUIPanel.GetComponentsInChildren<FtuxObjective>();
        Assert.NotEqual(Color.white, ObjectiveColor(objectives[objectives.Length - 1]));

        // The player jumps when the tutorial waits for it, until its last step is done.
        GameplayBoot.RunUntil(() =>
        {
            if (context.IsWaitingForPlayerInput)
            {
                character.OnActionPress();
            }
            return SaveManager.Instance.Load("FTUX_Completed", false);
        }, 3000);

        Assert.True(SaveManager.Instance.Load("FTUX_Completed", false));
        // Each step done collected its objective on the tutorial panel.
        Assert.All(objectives, objective => Assert.Equal(Color.white, ObjectiveColor(objective)));
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.Key == "MainMenu", 300);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OnAReplayTheTutorialsSkipButtonEndsIt()
    {
        GameplayBoot.LevelData(GameEnums.eGameType.FTUX, GameEnums.eLevel.FTUX, 0, GameEnums.eCharacters.HEATWAVE);
        SaveManager.Instance.Save("FTUX_Completed", false);
        SaveManager.Instance.Save("FTUX_Replay", true);
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        GameplayBoot.RunUntil(() => GamePlayContext.Instance is GamePlayContextFtux && GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY, 3000);

        FtuxSkipButton skip = GameUI.Instance.MissionUIPanel.GetComponentInChildren<FtuxSkipButton>();
        skip.GetComponent<UIButton>().OnButtonFire();

        Assert.True(SaveManager.Instance.Load("FTUX_Completed", false));
        Assert.False(skip.gameObject.activeSelf);
    }

    private static Color ObjectiveColor(FtuxObjective objective)
    {
        return Scenes.Get<List<AlriLix>>(objective, "m_SpriteCollection")[0].color;
    }
}
