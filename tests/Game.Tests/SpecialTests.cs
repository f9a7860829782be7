/*
 * Tests that start a gameplay run through GameplayBoot, fill the energon counter to its maximum so
 * the current bot enters special mode, then send swipes, jumps, special-done calls and hand-overs
 * and check the character's state and sub-state ids, obstacles' destroyed flags, the time scale
 * and the music clip. RunInSpecialMode starts a run, records each sub-state the bot begins, then
 * calls FillMeterUntilSpecialMode, which sets the counter and steps the game until the bot runs in
 * special mode. RunUntilNextPlay waits for whichever context is current to reach PLAY, so tests
 * use it after a hand-over or a start over has brought another bot or context. Private fields are
 * read and written by name through Scenes.Get.
 */
using System.Collections.Generic;
using GameEnums;
using UnityEngine;
using Xunit;

// The specials: a full meter transforms the bot into its special mode, a right swipe fires its
// power (Heatwave's water jet here), the power clears the obstacles it reaches and the bot runs
// again; the empty meter brings the bot back to its normal mode and the city's music.
public class SpecialTests
{
    #region Helpers

    /// <summary>
    /// A run whose meter is filled: the bot transforms and runs in special mode.
    /// </summary>
    private static Character RunInSpecialMode(List<string> subStatesBegun)
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        // The listener is attached before the meter fills, so the transformation's sub-state lands
        // in the list.
        character.OnCharacterSubStateBeginDelegate += id => subStatesBegun.Add(id);
        FillMeterUntilSpecialMode(character);
        return character;
    }

    private static void FillMeterUntilSpecialMode(Character character)
    {
        // The counter is written straight to the maximum; the bot reacts over the following steps,
        // not on this call.
        CollectableCounter.Instance.Set((int)GameConstants.MAXIMUM_ENERGON_COUNT);
        // Both conditions are needed: requiring IsRunning as well as the SPECIAL_MODE id returns
        // only once the bot runs again, so a following swipe reaches the running special mode.
        GameplayBoot.RunUntil(() => character.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(character), 600);
    }

    /// <summary>
    /// Runs until the current character of the current context runs in the play state.
    /// </summary>
    private static Character RunUntilNextPlay()
    {
        // The null checks matter because this is called just after a hand-over or a start over,
        // while the instance or its state can be missing between steps.
        GameplayBoot.RunUntil(() => GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentState != null &&
            GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY && GameplayBoot.IsRunning(GamePlayContext.Instance.CurrentCharacter), 900);
        // The character is read after the wait, since a hand-over brings a different bot.
        return GamePlayContext.Instance.CurrentCharacter;
    }

    #endregion

    [Fact]
    public void ASpecialFiredWithAFullMeterRunsThePowerBackToRunningAndTheMeterEmpties()
    {
        List<string> subStatesBegun = new List<string>();
        Character character = RunInSpecialMode(subStatesBegun);
        Assert.Contains((string)eCharacterSubStateId.TRANSFORMING_SPECIAL, subStatesBegun);

        // A right swipe fires the special power; the 0.1 s run lets the sub-state change take
        // effect.
        character.OnSwipeRight();
        GameplayBoot.Run(0.1f);
        Assert.Equal((string)eCharacterSubStateId.USING_SPECIAL_POWER, character.CharacterState.CurrentSubState.StateId);
        // Heatwave's power sub-state is the water jet.
        Assert.IsType<WaterJetAttackSubState>(character.CharacterState.CurrentSubState);

        // The jet sweeps for two seconds, then the bot runs on in special mode.
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character), 120);
        Assert.Equal((string)eCharacterStateId.SPECIAL_MODE, character.CharacterState.StateId);

        // The meter runs out and the bot leaves its special mode.
        GameplayBoot.RunUntil(() => character.CharacterState.StateId != eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(character), 600);
        // Leaving special mode has drained the counter to zero.
        Assert.Equal(0f, CollectableCounter.Instance.Counter);
        Assert.Contains((string)eCharacterSubStateId.SPECIAL_DONE, subStatesBegun);
        Assert.False(character.SpecialModeActivated);
        // The power-up music gives way to the city's game music again.
        Assert.Equal("GameMusicGriffinRock", Scenes.Get<AudioSource>(AudioManager.Instance, "m_MusicSource").clip.name);
    }

    [Fact]
    public void ChasesShieldGrowsToTheScaleItHasInTheSceneEachTimeItIsFired()
    {
        GameplayBoot.LevelData(eGameType.RESCUE_STRAGGLERS, eLevel.GRIFFIN_ROCK, 0, eCharacters.CHASE, eCharacters.HEATWAVE);
        GameObject chase = Resources.Load<GameObject>("Prefabs/Game/Characters/Chase");
        // The prefab asset itself is changed before the scene opens, so the spawned Chase carries
        // an anchor scale of 2; the later check above 1.5 shows the shield grows to that scale and
        // not to 1.
        Scenes.Get<Transform>(chase.GetComponentInChildren<LightningShieldPowerSubState>(true), "m_Anchor").localScale = new Vector3(2f, 2f, 2f);
        GameplayBoot.OpenGameScene();
        Character character = RunUntilNextPlay();
        FillMeterUntilSpecialMode(character);

        // Two firings: the second checks the shield grows again after its first use ended.
        for (int i = 0; i < 2; i++)
        {
            character.OnSwipeRight();
            GameplayBoot.Run(0.1f);
            // After 0.1 s the current sub-state is the shield power, and its anchor is the spawned
            // character's own.
            Transform shield = Scenes.Get<Transform>(character.CharacterState.CurrentSubState, "m_Anchor");
            GameplayBoot.Run(0.6f);
            Assert.True(shield.localScale.x > 1.5f);
            // The next swipe waits until the shield is hidden and the bot runs again.
            GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character) && !shield.gameObject.activeSelf, 300);
        }
    }

    [Fact]
    public void ASpecialPressedWithTheMeterNotFullDoesNothing()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        string mode = character.CharacterState.StateId;
        List<string> subStatesBegun = new List<string>();
        character.OnCharacterSubStateBeginDelegate += id => subStatesBegun.Add(id);

        // Integer half of the maximum: below full, so the swipe must be ignored.
        CollectableCounter.Instance.Set((int)GameConstants.MAXIMUM_ENERGON_COUNT / 2);
        character.OnSwipeRight();
        GameplayBoot.Run(1f);

        // No sub-state began at all, neither a transformation nor a power.
        Assert.Empty(subStatesBegun);
        Assert.True(GameplayBoot.IsRunning(character));
        Assert.Equal(mode, character.CharacterState.StateId);
    }

    [Fact]
    public void AnObstacleInTheReachOfTheWaterJetIsCleared()
    {
        Character character = RunInSpecialMode(new List<string>());

        PoolableObstacleCollection inReach = SequencePoolController.Instance.GetNextAvailableObstacles(GamePlayContext.Instance.CurrentLane.LaneType, eObstacleHeight.LOW);
        // Both obstacles sit 500 ahead; only the height differs (50 against 1000), so the jet's
        // vertical reach decides which is cleared.
        inReach.transform.position = character.transform.position + new Vector3(500f, 50f, 0f);
        inReach.EnableColliders(true);
        PoolableObstacleCollection outOfReach = SequencePoolController.Instance.GetNextAvailableObstacles(GamePlayContext.Instance.CurrentLane.LaneType, eObstacleHeight.LOW);
        outOfReach.transform.position = character.transform.position + new Vector3(500f, 1000f, 0f);
        outOfReach.EnableColliders(true);

        character.OnSwipeRight();
        // The wait ends as soon as the near obstacle is destroyed; the far one is then checked at
        // that moment.
        GameplayBoot.RunUntil(() => Scenes.Get<bool>(inReach, "m_IsDestroyed"), 75);
        Assert.False(Scenes.Get<bool>(outOfReach, "m_IsDestroyed"));
    }

    [Fact]
    public void BladesWhirlwindSendsItsTornadoDownTheLaneAndItsColliderEndsWithThePower()
    {
        GameplayBoot.LevelData(eGameType.RESCUE_STRAGGLERS, eLevel.GRIFFIN_ROCK, 0, eCharacters.BLADES);
        GameplayBoot.OpenGameScene();
        Character character = GamePlayContext.Instance.CurrentCharacter;
        // No limit is passed here, so GameplayBoot's own default applies.
        GameplayBoot.RunUntil(() => GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY && GameplayBoot.IsRunning(character));
        CollectableCounter.Instance.Set((int)GameConstants.MAXIMUM_ENERGON_COUNT);
        GameplayBoot.RunUntil(() => character.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(character), 600);

        // Beyond the reach of the blades around the bot.
        PoolableObstacleCollection ahead = SequencePoolController.Instance.GetNextAvailableObstacles(GamePlayContext.Instance.CurrentLane.LaneType, eObstacleHeight.LOW);
        // 700 ahead puts the obstacle past the blades around the bot, so only the tornado sent
        // down the lane can destroy it.
        ahead.transform.position = character.transform.position + new Vector3(700f, 50f, 0f);
        ahead.EnableColliders(true);

        character.OnSwipeRight();
        GameplayBoot.RunUntil(() => Scenes.Get<bool>(ahead, "m_IsDestroyed"), 60);

        // The tornado is the pooled special instance for Blades, looked up after it has been used.
        BladeTornadoSpecial tornado = (BladeTornadoSpecial)SpecialPoolController.Instance.GetSpecialForCharacter(eCharacters.BLADES);
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character), 120);
        // Once the bot runs again the power is over, and the tornado's collider must be off.
        Assert.False(Scenes.Get<BoxCollider2D>(tornado, "m_Collider").enabled);
    }

    [Fact]
    public void AJumpDuringALaneChangeInSpecialModeKeepsTheRecordedLaneUnderTheBot()
    {
        Character character = RunInSpecialMode(new List<string>());
        GamePlayContext context = GamePlayContext.Instance;
        eLane startLane = context.CurrentLane.LaneType;

        // The jump is pressed while the bot still moves to the other lane.
        character.OnChangeLane();
        // 0.07 s into the lane change the bot is still moving, so the jump lands mid-change.
        GameplayBoot.Run(0.07f);
        character.OnActionPress();
        GameplayBoot.Run(2f);

        Assert.NotEqual(startLane, context.CurrentLane.LaneType);
        // The bot's parent must be the current lane's anchor, so the recorded lane matches where
        // the bot is.
        Assert.Same(context.CurrentLane.CharacterAnchor, character.transform.parent);
    }

    [Fact]
    public void TheSpecialDoneStateRestoresTheTimeScale()
    {
        Character character = RunInSpecialMode(new List<string>());

        // A slow motion (a civilian's jump) still running when the special ends.
        Time.timeScale = 0.25f;
        character.OnSpecialDone();
        GameplayBoot.RunUntil(() => character.CharacterState.StateId != eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(character), 300);

        // The special-done path sets the scale back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AHandOverOrAStartOverInSpecialModeLeavesAMeterThatFiresTheNextSpecial()
    {
        RunInSpecialMode(new List<string>());
        GamePlayContext context = GamePlayContext.Instance;

        // The first bot's part ends in its special: the next bot's full meter transforms it.
        context.OnCharacterObjectiveAccomplished();
        FillMeterUntilSpecialMode(RunUntilNextPlay());

        // Started over from the pause menu in special mode, the new run's full meter transforms its bot.
        UIButton startOver = Scenes.Get<UIButton>(GameplayBoot.OpenPauseMenu(), "m_ResetLevelButton");
        startOver.OnButtonDown();
        startOver.OnButtonFire();
        // A new context instance shows the level was started over.
        GameplayBoot.RunUntil(() => GamePlayContext.Instance != context);
        FillMeterUntilSpecialMode(RunUntilNextPlay());
    }

    [Fact]
    public void AHandOverWhileTheSpecialEndsBringsTheNextBotOut()
    {
        Character character = RunInSpecialMode(new List<string>());
        character.OnSpecialDone();
        GameplayBoot.Run(0.1f);
        Assert.Equal((string)eCharacterSubStateId.SPECIAL_DONE, character.CharacterState.CurrentSubState.StateId);

        GamePlayContext context = GamePlayContext.Instance;
        context.OnCharacterObjectiveAccomplished();
        // The hand-over moves the context to INTRO at once, even with SPECIAL_DONE under way; the
        // next bot here is Chase.
        Assert.Equal((string)eGamePlayStateID.INTRO, context.CurrentState.StateId);
        Assert.Equal(eCharacters.CHASE, RunUntilNextPlay().CharacterId);
    }

    [Fact]
    public void AHandOverAsTheSpecialEndsInAJumpLeavesTheNextBotAMeterThatTransformsIt()
    {
        Character character = RunInSpecialMode(new List<string>());
        // The jump, pressed 0.05 s before the special ends, keeps SPECIAL_DONE from becoming the
        // current sub-state, as the assertion below checks.
        character.OnActionPress();
        GameplayBoot.Run(0.05f);
        character.OnSpecialDone();
        GameplayBoot.Run(0.05f);
        Assert.NotEqual((string)eCharacterSubStateId.SPECIAL_DONE, character.CharacterState.CurrentSubState.StateId);

        // The hand-over comes in this state; the next bot's full meter must still transform it.
        GamePlayContext.Instance.OnCharacterObjectiveAccomplished();
        FillMeterUntilSpecialMode(RunUntilNextPlay());
    }
}
