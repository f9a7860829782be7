using UnityEngine;
using Xunit;

// Screen touches reach the game's touch handlers through TouchManager: the lane swipe area
// (TransformationMotion) sees a touch first and lets it through to the game's swipe and tap
// controller (GameTouchController).
public class TouchTests
{
    private const float FRAME = 1f / 30f;

    /// <summary>
    /// The touch controller of the in-game UI in a run; the test counts what it hands on.
    /// </summary>
    private static GameTouchController GameTouches()
    {
        GameplayBoot.StartRun();
        return GameUI.Instance.TouchController;
    }

    private static void Tap(int fingerId)
    {
        Input.PressTouch(fingerId, new Vector2(300f, 300f));
        EngineLoop.Frame(FRAME);
        Input.ReleaseTouch(fingerId);
        EngineLoop.Run(2, FRAME);
    }

    [Fact]
    public void SwipesAndTapsReachBothHandlersUntilTouchesAreSuspended()
    {
        GameTouchController controller = GameTouches();
        int taps = 0, swipesUp = 0, swipesDown = 0;
        controller.Initialize(() => taps++, () => swipesUp++, () => swipesDown++, null);
        TransformationMotion laneSwipe = Object.FindObjectOfType<TransformationMotion>();
        int laneChanges = 0;
        laneSwipe.OnSwip += () => laneChanges++;

        Input.PressTouch(0, new Vector2(500f, 500f));
        EngineLoop.Frame(FRAME);
        Input.MoveTouch(0, new Vector2(505f, 420f));
        EngineLoop.Frame(FRAME);
        Assert.Equal(1, swipesDown);
        Assert.Equal(1, laneChanges);
        Input.ReleaseTouch(0);
        EngineLoop.Run(2, FRAME);
        Assert.Equal(0, taps);

        Tap(1);
        Assert.Equal(1, taps);
        Assert.Equal(0, swipesUp);

        // During menu transitions new touches reach no handler.
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        Tap(2);
        Assert.Equal(1, taps);
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
        Tap(3);
        Assert.Equal(2, taps);
    }

    [Fact]
    public void AHeldTouchSwipesAgainOnlyAfterTheResetTimeCountedOutsidePauses()
    {
        GameTouchController controller = GameTouches();
        int swipesDown = 0, taps = 0;
        controller.Initialize(() => taps++, null, () => swipesDown++, null);

        Input.PressTouch(0, new Vector2(500f, 900f));
        EngineLoop.Frame(FRAME);
        Input.MoveTouch(0, new Vector2(500f, 850f));
        EngineLoop.Frame(FRAME);
        Assert.Equal(1, swipesDown);

        // Paused, the 0.3 s reset does not count down, so the held touch cannot swipe again.
        SingletonComponent<PauseManager>.Instance.Pause();
        EngineLoop.Run(30, FRAME);
        Input.MoveTouch(0, new Vector2(500f, 800f));
        EngineLoop.Frame(FRAME);
        Input.MoveTouch(0, new Vector2(500f, 700f));
        EngineLoop.Frame(FRAME);
        Assert.Equal(1, swipesDown);

        SingletonComponent<PauseManager>.Instance.Resume();
        EngineLoop.Run(12, FRAME);
        Input.MoveTouch(0, new Vector2(500f, 690f));
        EngineLoop.Frame(FRAME);
        Input.MoveTouch(0, new Vector2(500f, 600f));
        EngineLoop.Frame(FRAME);
        Assert.Equal(2, swipesDown);

        // Held past the reset once more and let go after a small move: the touch swiped, so it is no tap.
        EngineLoop.Run(12, FRAME);
        Input.MoveTouch(0, new Vector2(500f, 595f));
        EngineLoop.Frame(FRAME);
        Input.ReleaseTouch(0);
        EngineLoop.Run(2, FRAME);
        Assert.Equal(0, taps);
    }
}
