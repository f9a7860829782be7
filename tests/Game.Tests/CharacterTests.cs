/*
 * Each test starts a run through GameplayBoot.StartRun and drives the current character either
 * with simulated touches, through Input and one EngineLoop frame per step, or by calling the jump
 * button and the character's hit handlers directly. It then advances time with Run or RunUntil,
 * which fails the test if its condition is not met within the frame limit. Lane changes are
 * checked against the context's current lane and the character's parent anchor, jumps against
 * local height, and hits against LivesLeft and the life UI.
 */
using GameEnums;
using UnityEngine;
using Xunit;

// The character job: swipes change lane (transforming between vehicle and bot), the action jumps,
// obstacles cost lives with a moment of invincibility after each hit.
public class CharacterTests
{
    /// <summary>
    /// Presses at the screen centre, drags by deltaY vertically and releases, one frame of 1/30 s
    /// per step, so the touch controller sees a press, a move and a release in separate frames; a
    /// positive deltaY takes the bottom lane to the top.
    /// </summary>
    private static void Swipe(float deltaY)
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.PressTouch(0, start);
        EngineLoop.Frame(GameplayBoot.FRAME);
        Input.MoveTouch(0, start + new Vector2(0f, deltaY));
        EngineLoop.Frame(GameplayBoot.FRAME);
        Input.ReleaseTouch(0);
        EngineLoop.Frame(GameplayBoot.FRAME);
    }

    [Fact]
    public void SwipeMovesOneLaneAndTheLaneSwipeAreaTakesAnyVerticalSwipeToTheOtherLane()
    {
        // StartRun returns only once the play state runs and the character is in its RUNNING
        // sub-state, so input here is not lost to the intro.
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        Assert.Equal(eLane.BOTTOM, context.CurrentLane.LaneType);
        Assert.Equal((string)eCharacterStateId.VEHICULE_MODE, character.CharacterState.StateId);

        // Waiting for both RUNNING and BOT_MODE lets the transformation finish before the lane and
        // anchor are read.
        Swipe(100f);
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character) && character.CharacterState.StateId == eCharacterStateId.BOT_MODE);
        Assert.Equal(eLane.TOP, context.CurrentLane.LaneType);
        Assert.Equal(context.CurrentLane.CharacterAnchor, character.transform.parent);
        // The character is reparented to the new lane's anchor and sits at its origin.
        Assert.Equal(Vector3.zero, character.transform.localPosition);

        Swipe(-100f);
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character) && character.CharacterState.StateId == eCharacterStateId.VEHICULE_MODE);
        Assert.Equal(eLane.BOTTOM, context.CurrentLane.LaneType);

        // Nothing is below the bottom lane for the touch controller, but the HUD's lane swipe area
        // takes any vertical swipe to the other lane.
        Swipe(-100f);
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character) && character.CharacterState.StateId == eCharacterStateId.BOT_MODE);
        Assert.Equal(eLane.TOP, context.CurrentLane.LaneType);
        Assert.Equal(context.CurrentLane.CharacterAnchor, character.transform.parent);
    }

    [Fact]
    public void JumpGoesUpAndLandsBackInRunning()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;

        // Both calls are needed, down then fire, as a tap on the button.
        JumpButton jumpButton = Object.FindObjectOfType<JumpButton>();
        jumpButton.OnButtonDown();
        jumpButton.OnButtonFire();
        EngineLoop.Frame(GameplayBoot.FRAME);
        Assert.Equal((string)eCharacterSubStateId.JUMPING, character.CharacterState.CurrentSubState.StateId);
        GameplayBoot.Run(0.5f);
        Assert.True(character.transform.localPosition.y > 100f);

        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character), 90);
        // Compared to one decimal place, since landing ends at a frame boundary.
        Assert.Equal(0f, character.transform.localPosition.y, 1);

        // A hit in the air that finds the bot made invincible before it begins is skipped: no fall.
        int lives = character.LivesLeft;
        jumpButton.OnButtonDown();
        jumpButton.OnButtonFire();
        GameplayBoot.Run(0.2f);
        // The order matters: invincibility is granted after the hit is reported but before the
        // frame that processes it.
        character.OnObstacleHitted("Obstacle", "Segment");
        character.MakeInvincible(1f);
        EngineLoop.Frame(GameplayBoot.FRAME);
        Assert.Equal((string)eCharacterSubStateId.HITTING_OBSTACLE_JUMP, character.CharacterState.CurrentSubState.StateId);
        GameplayBoot.Run(0.1f);
        Assert.True(character.transform.localPosition.y > 100f);
        Assert.Equal(lives, character.LivesLeft);
        GameplayBoot.RunUntil(() => GameplayBoot.IsRunning(character) && character.transform.localPosition.y < 0.1f, 90);
    }

    [Fact]
    public void ObstacleHitCostsLivesButNotDuringTheInvincibility()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        int lives = character.LivesLeft;

        GameplayBoot.ObstacleOnCharacter();
        GameplayBoot.Run(0.1f);
        // One hit costs 2 lives, e.g. 6 becomes 4, and the life UI shows the same count.
        Assert.Equal(lives - 2, character.LivesLeft);
        Assert.Equal(lives - 2, GameUI.Instance.LifeUI.LastLifeCount);

        // A second obstacle right after is ignored while the character blinks.
        GameplayBoot.Run(0.5f);
        GameplayBoot.ObstacleOnCharacter();
        GameplayBoot.Run(0.1f);
        Assert.True(character.IsInvincible);
        Assert.Equal(lives - 2, character.LivesLeft);

        // Up to 120 frames (4 s) for the blinking to end; the next hit then costs 2 more.
        GameplayBoot.RunUntil(() => !character.IsInvincible, 120);
        GameplayBoot.ObstacleOnCharacter();
        GameplayBoot.Run(0.1f);
        Assert.Equal(lives - 4, character.LivesLeft);
    }

    [Fact]
    public void LastLifeLostEndsTheRunAsTheContextDecides()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;

        while (character.LivesLeft > 0)
        {
            // Each pass waits out the invincibility and the recovery, otherwise the new obstacle
            // would be ignored and the loop would not progress.
            GameplayBoot.RunUntil(() => !character.IsInvincible && GameplayBoot.IsRunning(character), 120);
            GameplayBoot.ObstacleOnCharacter();
            EngineLoop.Frame(GameplayBoot.FRAME);
        }

        GameplayBoot.RunUntil(() => FlowManager.Instance.CurrentView is FailPopupView);
        // Once the fail popup shows, the track's speed multiplier is 0.
        Assert.Equal(0f, SpeedController.Instance.GetSpeedMultiplier());
    }
}
