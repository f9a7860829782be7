using System;
using System.IO;
using UnityEngine;

// The start: does the engine's part and no more (see README). Registers what the engine would load,
// boots the flow manager with the intro view and runs frames, printing what the game logs and each
// main menu state entered, until the flow has been idle for a while or the frame limit passes.
// Usage: dotnet run --project host [-- --frames N]
public static class Program
{
    private const float FRAME_TIME = 1f / 30f;
    private const int DEFAULT_FRAME_LIMIT = 9000;
    // 20 s of game time with no flow change and no new menu state.
    private const int IDLE_FRAME_COUNT = 600;

    public static int Main(string[] args)
    {
        int frameLimit = DEFAULT_FRAME_LIMIT;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--frames")
            {
                frameLimit = int.Parse(args[i + 1]);
            }
        }

        PlayerPrefs.UseFile(Path.Combine(Path.GetTempPath(), "game-playerprefs.txt"));
        Scenes.RegisterAll();
        FlowManager flowManager = Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);

        string menuState = null;
        int idleFrames = 0;
        int frame = 0;
        while (frame < frameLimit && idleFrames < IDLE_FRAME_COUNT)
        {
            EngineLoop.Frame(FRAME_TIME);
            frame++;
            idleFrames = flowManager.IsIdle ? idleFrames + 1 : 0;

            string state = CurrentMenuState();
            if (state != menuState)
            {
                menuState = state;
                idleFrames = 0;
                if (state != null)
                {
                    Console.WriteLine("Main menu state: " + state);
                }
            }
        }

        View view = flowManager.CurrentView;
        Console.WriteLine(string.Format("Stopped after {0} frames ({1}) on view {2}", frame, idleFrames >= IDLE_FRAME_COUNT ? "flow idle" : "frame limit", view != null ? view.Key : "none"));
        return 0;
    }

    private static string CurrentMenuState()
    {
        MainMenuContext context = MainMenuContext.Instance;
        return context != null && context.CurrentState != null ? context.CurrentState.StateId : null;
    }
}
