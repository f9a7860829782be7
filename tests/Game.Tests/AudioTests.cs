/*
 * Runs the game's audio, voice-over and animation code through steps of the test engine loop and
 * checks what that code reports. Each test starts from EngineLoop.Reset so that state left by an
 * earlier test does not carry over. Most tests then register the scenes, build what they need and
 * advance the loop a fixed number of steps between asserts. Timing therefore rests on step counts:
 * a line checked as playing at one count and as ended at a later count must end somewhere in
 * between. BootWithCody and Mouth give the Cody tests a ready character and its mouth animator,
 * and CaptureConsole collects what gets logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelraTia.BudgeAnimations;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;
using Xunit;

// Voice-overs: VOController plays a line loaded by name from Voiceovers/<name> through the
// VoiceoverManager, runs its end callback when it has played and makes Cody talk meanwhile.
// Animation helpers: BudgeAnimator tells its observers when a clip starts and ends.
// Menu sounds: the city and bot selection play the clips their states and panels hold.
public class AudioTests
{
    /// <summary>
    /// Records each notification as its key followed by the second entry of its args; the animation
    /// test expects that entry to be the clip name. A cast failure is thrown for any args that is
    /// not an sNotification.
    /// </summary>
    private class NotificationLog : IObserver
    {
        public readonly List<string> Entries = new List<string>();

        public void OnNotify(ISubject subject, object args)
        {
            sNotification notification = (sNotification)args;
            Entries.Add(notification.Key + " " + notification.args[1]);
        }
    }

    private static CodyController BootWithCody()
    {
        // Clears engine state and registers every scene before Cody is added. The 90 steps after
        // PlayIn let Cody finish coming in, which the first test checks through IsCodyIn.
        EngineLoop.Reset();
        Scenes.RegisterAll();
        CodyController cody = Scenes.AddCody(new GameObject("Menu"));
        cody.PlayIn();
        EngineLoop.Run(90);
        return cody;
    }

    private static BudgeAnimator Mouth(CodyController cody)
    {
        // The mouth animator is a sibling of Cody's object, found by name under the same parent. A
        // Cody with no parent, or with no CodyMouth sibling, fails here with a null reference.
        return cody.transform.parent.Find("CodyMouth").GetComponent<BudgeAnimator>();
    }

    internal static string CaptureConsole(Action action)
    {
        // Console.Out is swapped for a string writer only while action runs, and the finally block
        // restores it. An action that throws still leaves the console as it was, but then no text
        // is returned.
        TextWriter original = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return captured.ToString();
    }

    [Fact]
    public void VoiceOverPlayedByNameRunsItsEndCallbackWhenItEndsAndCodyTalksWhileItPlays()
    {
        CodyController cody = BootWithCody();
        Assert.True(cody.IsCodyIn);
        Assert.Equal("Happy_Idle", Mouth(cody).CurrentAnimation);

        VoiceoverResource ended = null;
        // After 45 steps the line is still playing and the mouth has switched to Talk_Cycle. After
        // 20 more steps, 65 in all, the line has ended, run its callback with the played resource
        // and returned the mouth to Happy_Idle.
        VOController.PlayVoiceOver("CITY_NO_DANGER_YET", vo => ended = vo);
        EngineLoop.Run(45);

        Assert.True(VOController.IsPlaying);
        Assert.Null(ended);
        Assert.Equal("Talk_Cycle", Mouth(cody).CurrentAnimation);

        EngineLoop.Run(20);

        Assert.Equal("CITY_NO_DANGER_YET", ended.Name);
        Assert.False(VOController.IsPlaying);
        Assert.Equal("Happy_Idle", Mouth(cody).CurrentAnimation);
    }

    [Fact]
    public void SequenceRunsItsEndCallbackOnlyAfterItsLastLine()
    {
        BootWithCody();
        int endCount = 0;
        // The sequence holds more than one line but ends only once. There is no callback at 75
        // steps while it still plays, and exactly one by 135 steps.
        VOController.PlayVoiceOver("WELCOME_FTUX_SEQUENCE", vo => endCount++);

        EngineLoop.Run(75);
        Assert.Equal(0, endCount);
        Assert.True(VOController.IsPlaying);

        EngineLoop.Run(60);
        Assert.Equal(1, endCount);
        Assert.False(VOController.IsPlaying);
    }

    [Fact]
    public void LinesWaitWhileTheGameIsPaused()
    {
        BootWithCody();
        bool hasEnded = false;
        VOController.PlayVoiceOver("CITY_NO_DANGER_YET", vo => hasEnded = true);
        EngineLoop.Run(30);

        // The line is already 30 steps in when the pause starts. It does not end during 90 paused
        // steps, yet it has ended 40 steps after Resume, so paused steps do not count toward its
        // length.
        PauseManager.Instance.Pause();
        EngineLoop.Run(90);
        Assert.False(hasEnded);

        PauseManager.Instance.Resume();
        EngineLoop.Run(40);
        Assert.True(hasEnded);
    }

    [Fact]
    public void MissingVoiceOverIsReportedByNameAndPlaysNothing()
    {
        BootWithCody();
        bool hasEnded = false;

        string log = CaptureConsole(() =>
        {
            VOController.PlayVoiceOver("NOT_A_LINE", vo => hasEnded = true);
            // An empty name is reported as NO_NAME, as the second assert shows. Neither missing
            // line plays or runs its callback.
            VOController.PlayVoiceOver("", vo => hasEnded = true);
        });
        EngineLoop.Run(90);

        Assert.Contains("Could not find a VO with name NOT_A_LINE", log);
        Assert.Contains("Could not find a VO with name NO_NAME", log);
        Assert.False(VOController.IsPlaying);
        Assert.False(hasEnded);
    }

    [Fact]
    public void QueuedLineWaitsForTheOneThatPlaysWhileAnotherInterrupts()
    {
        BootWithCody();
        List<string> ended = new List<string>();
        VOController.PlayVoiceOver("CITY_NO_DANGER_YET", vo => ended.Add(vo.Name));
        // The queued line does not cut in. The first line ends normally within 65 steps, and
        // something is still playing afterwards.
        VOController.PlayVoiceOverQueuedOnce("NEW_BANNER");
        EngineLoop.Run(65);
        Assert.Equal(new[] { "CITY_NO_DANGER_YET" }, ended);
        Assert.True(VOController.IsPlaying);

        // A line asked for while another plays replaces it; the replaced one never ends.
        VOController.PlayVoiceOver("INTRO_LEADER", vo => ended.Add(vo.Name));
        EngineLoop.Run(65);
        Assert.Equal(new[] { "CITY_NO_DANGER_YET", "INTRO_LEADER" }, ended);
    }

    [Fact]
    public void LoopingEffectPlaysItsStartThenLoopsUntilStoppedThenItsEnd()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        AudioSource source = null;

        AudioManager.Instance.PlayLoopingSFX("AMB_MM", "TRR_Amb_MM_START", "TRR_Amb_MM_LOOP", "TRR_Amb_MM_END");
        // When several sources hold a clip, the last one found is taken as the effect's source.
        // The start clip is already set when PlayLoopingSFX returns.
        foreach (AudioSource candidate in AudioManager.Instance.GetComponents<AudioSource>())
        {
            source = candidate.clip != null ? candidate : source;
        }
        Assert.Equal("TRR_Amb_MM_START", source.clip.name);

        // Within 40 steps the start clip gives way to the loop clip, which is still playing 90
        // steps later. StopLoopingSFX switches to the end clip at once, and that clip has finished
        // 40 steps on.
        EngineLoop.Run(40);
        Assert.Equal("TRR_Amb_MM_LOOP", source.clip.name);
        EngineLoop.Run(90);
        Assert.True(source.isPlaying);

        AudioManager.Instance.StopLoopingSFX("AMB_MM");
        Assert.Equal("TRR_Amb_MM_END", source.clip.name);
        EngineLoop.Run(40);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void CityAndBotSelectionPlayTheClipsTheirStatesAndPanelsHold()
    {
        EngineLoop.Reset();
        InAppStore.Reset();
        Scenes.RegisterAll();
        SaveManager.Instance.Save("FTUX_Completed", true);
        InAppStore.Instance.SetPurchased("HEATWAVE_PACK");
        Scenes.BuildFlowManager(Scenes.INTRO_VIEW_KEY);
        HashSet<string> started = new HashSet<string>();
        // Runs frames of a thirtieth of a second and, after each one, adds the clip name of every
        // source still playing. A clip that starts and stops within a single frame is never
        // recorded.
        Action<int> run = frames =>
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(1f / 30f);
                foreach (AudioSource source in AudioManager.Instance.GetComponents<AudioSource>())
                {
                    if (source.isPlaying)
                    {
                        started.Add(source.clip.name);
                    }
                }
            }
        };

        run(150);
        MainMenuTests.Tap(MainMenuContext.Instance.DisasterLevelButtons[0]);
        run(150);
        MainMenuTests.Tap(MainMenuTests.FirstUnlockedBot());
        run(30);

        // Subset only requires these names to be among those heard, so extra clips do not fail the
        // test. The state and panel clips carry the names of the fields that hold them.
        Assert.Subset(started, new HashSet<string>
        {
            "MainMenuMusic", "DisasterMenuState.m_MapLoadSound", "SettingsButtonPanel.m_ShowSFX",
            "CharacterSelectionState.m_DisasterProjectorSound", "CharacterSelectionState.m_BotIconSound",
            "CharacterSelectionState.m_CharacterSelectSound", "CharacterSelectionState.m_ShowCheckMarkPanelSound",
        });
    }

    [Fact]
    public void AnimationPlayedByNameNotifiesItsObserverAtStartAndEnd()
    {
        EngineLoop.Reset();
        AnimationDataController controller = Scenes.AddAnimationDataController(new GameObject("Bot"), "Animator", "Jump", "Run");
        NotificationLog log = new NotificationLog();
        controller.Animator.RegisterObserver(log);
        bool isDone = false;

        controller.PlayAnimation(new AnimationDataController.PlayerAnimationData("Jump"), () => isDone = true);
        // The start notification arrives during PlayAnimation itself, before any step has run.
        Assert.Equal(new[] { BudgeAnimator.ON_PLAY_ANIMATION + " Jump" }, log.Entries);

        EngineLoop.Run(20);
        Assert.False(isDone);
        // The end notification and the done callback come after more than 20 steps and by 40
        // steps. After that the controller no longer reports that it is playing.
        EngineLoop.Run(20);

        Assert.True(isDone);
        Assert.Equal(new[] { BudgeAnimator.ON_PLAY_ANIMATION + " Jump", BudgeAnimator.ON_ANIMATION_ENDED + " Jump" }, log.Entries);
        Assert.False(controller.IsPlaying);
    }
}
