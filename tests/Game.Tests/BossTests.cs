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
    public void TheMorbotKingLosesAPartWhenHurtAndItsOutroStartsWhenItsLifeIsGone()
    {
        GameplayBoot.LevelData(GameEnums.eGameType.MORBOT_KING, GameEnums.eLevel.TECHNOPOLIS, 7, GameEnums.eCharacters.HEATWAVE, GameEnums.eCharacters.CHASE);
        MorbotKingGamePlayContext context = (MorbotKingGamePlayContext)GameplayBoot.OpenGameScene();
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.PLAY);
        MorbotKing king = Scenes.Get<MorbotKing>(context, "m_MorbotKing");
        MorbotKingPart rightArm = Scenes.Get<MorbotKingPart>(king, "m_RightArm");

        // Two bots share the King's life: a hurt short of the first one's share costs no part.
        king.HurtMorbotKing(20);
        Assert.False(rightArm.IsDestroyed);
        king.HurtMorbotKing(30);
        Assert.True(rightArm.IsDestroyed);

        // The arm falls off, and the second bot takes over the fight.
        GameplayBoot.RunUntil(() => context.CurrentCharacterIndex == 1 && context.CurrentState.StateId == eGamePlayStateID.PLAY, 900);

        king.HurtMorbotKing(50);
        GameplayBoot.RunUntil(() => context.CurrentState is GamePlayMorbotKingOutroState, 60);

        // The King dies, Morocco jumps away and the game scene closes back to the menu.
        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.Key == GameplayBoot.MENU_VIEW, 900);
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
