/*
 * Each test first calls Boot, which clears the engine loop and ProgressionTracker's static
 * difficulty state, builds a DisasterManager and runs one 1/30 s frame. PlayAndWin then copies a
 * city's current mission index and type into CurrentLevelData and completes that level. The tests
 * check progress through the city statuses, SaveManager.Instance and ProgressionTracker, all of
 * which persist across calls within a test.
 */
using GameEnums;
using UnityEngine;
using Xunit;

// The progression job: DisasterManager moves a city through its 8 missions, unlocks the next city
// after the Morbot King, completes the world and starts new game plus; ProgressionTracker reads each
// mission's difficulty from Data/MIssionProgression and lowers it after failed attempts.
public class ProgressionTests
{
    /// <summary>
    /// The difficulty reset keeps failed attempts tracked in one test from lowering difficulty in
    /// the next, since ProgressionTracker keeps them in static state.
    /// </summary>
    private static DisasterManager Boot()
    {
        EngineLoop.Reset();
        ProgressionTracker.ResetLevelDifficultyProgression();

        DisasterManager manager = Scenes.BuildDisasterManager();
        EngineLoop.Frame(1f / 30f);
        return manager;
    }

    private static void PlayAndWin(DisasterManager manager, eLevel city)
    {
        // CurrentLevelData is filled from the city's own status, so CompleteCurrentLevel completes
        // the mission the city is on rather than whatever level data was set last.
        manager.CurrentLevelData.CityType = city;
        manager.CurrentLevelData.CurrentMissionIndex = manager.GetCityStatus(city).m_CurrentMissionIndex;
        manager.CurrentLevelData.GameType = manager.GetCityStatus(city).m_CurrentMissionType;
        manager.CompleteCurrentLevel();
    }

    [Fact]
    public void CompletingMissionsSavesProgressAndUnlocksNextCityAfterMorbotKing()
    {
        DisasterManager manager = Boot();

        Assert.True(manager.GetCityStatus(eLevel.GRIFFIN_ROCK).m_IsUnlocked);
        Assert.False(manager.GetCityStatus(eLevel.SEAWEED_TOWN).m_IsUnlocked);
        Assert.Equal(eLevel.NONE, manager.CheckUnlockedStatus());

        PlayAndWin(manager, eLevel.GRIFFIN_ROCK);
        // One win moves Griffin Rock from index 0 to 1, and the new index is already in the save
        // under this key.
        Assert.Equal(1, SaveManager.Instance.Load("GriffinRockCurrentMissionIndex", 0));
        Assert.Equal(eGameType.RESCUE_STRAGGLERS, manager.GetCityStatus(eLevel.GRIFFIN_ROCK).m_CurrentMissionType);

        // Missions 1..4; the fifth win beats the Morbot King (index 4).
        for (int i = 0; i < 3; i++)
        {
            // Three more wins take the index from 1 to 4, the Morbot King mission.
            PlayAndWin(manager, eLevel.GRIFFIN_ROCK);
        }
        Assert.Equal(eGameType.MORBOT_KING, manager.GetCityStatus(eLevel.GRIFFIN_ROCK).m_CurrentMissionType);
        Assert.Equal(eLevel.NONE, manager.CheckUnlockedStatus());
        PlayAndWin(manager, eLevel.GRIFFIN_ROCK);

        // The fifth win moves the index to 5, so Seaweed Town is reported as ready to unlock.
        Assert.Equal(eLevel.SEAWEED_TOWN, manager.CheckUnlockedStatus());
        manager.UnlockCity(eLevel.SEAWEED_TOWN);
        // Only after UnlockCity and InitCityStatuses does the status show the city open and
        // CheckUnlockedStatus return NONE again.
        manager.InitCityStatuses();
        Assert.True(manager.GetCityStatus(eLevel.SEAWEED_TOWN).m_IsUnlocked);
        Assert.Equal(eLevel.NONE, manager.CheckUnlockedStatus());

        // The progress is read back from the save by a fresh manager.
        manager.Init();
        // Init rebuilds the statuses from the save, and the five wins come back as index 5.
        Assert.Equal(5, manager.GetCityStatus(eLevel.GRIFFIN_ROCK).m_CurrentMissionIndex);
        Assert.Equal(eCityState.GREEN, manager.GetCityStatus(eLevel.GRIFFIN_ROCK).m_CityState);
    }

    [Fact]
    public void LastMissionCompletesTheWorldAndNewGamePlusRestartsInHardMode()
    {
        DisasterManager manager = Boot();
        // This puts Technopolis on its last mission, which is why PlayAndWin below targets that
        // city.
        manager.ForceToLastMission();
        Assert.True(manager.IsCompletingLastMission());
        Assert.False(manager.IsWorldComplete());

        PlayAndWin(manager, eLevel.TECHNOPOLIS);
        Assert.True(manager.IsCurrentLevelCompleted());
        // Missions run 0 to 7, so winning the last one leaves index 8 with no mission type.
        Assert.Equal(8, manager.GetCityStatus(eLevel.TECHNOPOLIS).m_CurrentMissionIndex);
        Assert.Equal(eGameType.NONE, manager.GetCityStatus(eLevel.TECHNOPOLIS).m_CurrentMissionType);
        Assert.True(manager.IsWorldComplete());

        manager.UnlockNewGamePlus(true);
        Assert.False(manager.IsWorldComplete());
        Assert.True(manager.HardModeActive);
        Assert.True(SaveManager.Instance.Load("NewGamePlusUnlocked", false));
        // In new game plus every city stays open although all are back at mission 0.
        foreach (eLevel city in new[] { eLevel.GRIFFIN_ROCK, eLevel.SEAWEED_TOWN, eLevel.FROSTBURG, eLevel.TECHNOPOLIS })
        {
            Assert.Equal(0, manager.GetCityStatus(city).m_CurrentMissionIndex);
            Assert.True(manager.GetCityStatus(city).m_IsUnlocked);
        }
        // Hard mode reads the hard list of the progression file.
        Assert.Equal(eDifficulty.AVERAGE, ProgressionTracker.GetDifficulty(eLevel.GRIFFIN_ROCK, 0));
    }

    [Fact]
    public void DifficultyComesFromTheDataAndDropsAStepEveryThreeFailedAttempts()
    {
        // Without failed attempts, GetDifficulty returns the value from the normal list of the
        // data file.
        Boot();
        Assert.Equal(eDifficulty.BABY_EASY, ProgressionTracker.GetDifficulty(eLevel.GRIFFIN_ROCK, 0));
        Assert.Equal(eDifficulty.VERY_HARD, ProgressionTracker.GetDifficulty(eLevel.TECHNOPOLIS, 7));

        ProgressionTracker.GetDifficulty(eLevel.FROSTBURG, 5);
        for (int attempt = 0; attempt < 3; attempt++)
        {
            ProgressionTracker.TrackAttempt(eLevel.FROSTBURG, 5);
        }
        // Three tracked attempts lower the difficulty by one step, from HARD to AVERAGE.
        Assert.Equal(eDifficulty.AVERAGE, ProgressionTracker.GetDifficulty(eLevel.FROSTBURG, 5));
        for (int attempt = 0; attempt < 3; attempt++)
        {
            ProgressionTracker.TrackAttempt(eLevel.FROSTBURG, 5);
        }
        // Six attempts lower it by two steps, from HARD to EASY.
        Assert.Equal(eDifficulty.EASY, ProgressionTracker.GetDifficulty(eLevel.FROSTBURG, 5));

        // Another mission is not lowered, and asking for it forgets the failures.
        Assert.Equal(eDifficulty.HARD, ProgressionTracker.GetDifficulty(eLevel.FROSTBURG, 6));
        // After mission 6 is looked up, mission 5 is back at its data value of HARD.
        Assert.Equal(eDifficulty.HARD, ProgressionTracker.GetDifficulty(eLevel.FROSTBURG, 5));
    }

    [Fact]
    public void DifficultyNeverDropsBelowBabyEasy()
    {
        Boot();
        // Thirty attempts would be ten steps, but the difficulty stops at the lowest value.
        for (int attempt = 0; attempt < 30; attempt++)
        {
            ProgressionTracker.TrackAttempt(eLevel.GRIFFIN_ROCK, 1);
        }
        Assert.Equal(eDifficulty.BABY_EASY, ProgressionTracker.GetDifficulty(eLevel.GRIFFIN_ROCK, 1));
    }
}
