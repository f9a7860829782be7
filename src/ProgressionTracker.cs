#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public static class ProgressionTracker
{
    #region Variables

    private const string PROGRESSION_ROOTPATH = "Data/MIssionProgression/";
    private const int FAILURES_TILL_DIFFICULTY_REDUCTION = 3;

    private static LevelAttemptTracker m_LevelAttemptTracker = new LevelAttemptTracker();
    private static Dictionary<GameEnums.eLevel, GameEnums.eDifficulty[]> m_LevelDifficultyProgression;

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the current difficulty for the target level and mission.
    /// </summary>
    /// <param name="level">The level we are tracking the difficulty for</param>
    /// <param name="targetMission">The mission the player is going to play</param>
    /// <returns>The desired difficulty of the target mission</returns>
    public static GameEnums.eDifficulty GetDifficulty(GameEnums.eLevel level, int targetMission)
    {
        // Create a new dictionary mapping each level to an array of difficulties.
        // When a level is queried, the proper difficulty progression will be lazy 
        // loaded and saved until difficulty progression is reset.
        if (m_LevelDifficultyProgression == null)
        {
            m_LevelDifficultyProgression = new Dictionary<GameEnums.eLevel, GameEnums.eDifficulty[]>();
        }

        if (!m_LevelDifficultyProgression.ContainsKey(level))
        {
            // Progression is parsed once per level and then cached. A missing text asset throws
            // here on .text.
            string progression = Resources.Load<TextAsset>(PROGRESSION_ROOTPATH + GetFilenameForLevel(level)).text;

            // parse for our difficulties & add to progression tracking
            m_LevelDifficultyProgression.Add(level, LoadDifficultyProgression(progression));
        }
        
        // Only indices past the end are clamped to mission 0. A negative targetMission is not
        // caught here and would throw when indexing.
        if (targetMission >= m_LevelDifficultyProgression[level].Length)
        {
            Debug.LogWarningFormat("No difficulty value found for progression value {0}. Defaulting to 0", targetMission);
            targetMission = 0;
        }

        // The attempt modifier uses the original targetMission, or 0 after clamping. That value is
        // what gets compared against the tracked mission.
        return ApplyAttemptModifier(m_LevelDifficultyProgression[level][targetMission], level, targetMission);
    }

    /// <summary>
    /// Reset difficulty progression. When this is reset, all difficulty progression information is lost, so
    /// next time its queried its going to be parsed from the json text asset again.
    /// </summary>
    public static void ResetLevelDifficultyProgression()
    {
        // After a reset the next query re-reads the file. That picks up a change to
        // HardModeActive, which decides which list LoadDifficultyProgression parses.
        m_LevelDifficultyProgression = new Dictionary<GameEnums.eLevel, GameEnums.eDifficulty[]>();
    }

    /// <summary>
    /// Track an attempt based on our level & mission
    /// </summary>
    /// <param name="level">Level</param>
    /// <param name="targetMission">Mission</param>
    public static void TrackAttempt(GameEnums.eLevel level, int targetMission)
    {
        m_LevelAttemptTracker.TrackAttempt(level, targetMission);
    }


    #endregion

    #region Private Methods

    /// <summary>
    /// Modify the results of the difficulty progression if neccessary. ex: reduce difficulty after x failed attempts.
    /// </summary>
    /// <param name="difficulty">The original difficulty value gotten from the progression file</param>
    /// <param name="level">The current level</param>
    /// <param name="targetMission">The mission we are query ing</param>
    /// <returns>The (Potentially modified) difficulty</returns>
    private static GameEnums.eDifficulty ApplyAttemptModifier(GameEnums.eDifficulty difficulty, GameEnums.eLevel level, int targetMission)
    {
        // used by the QA team for testing various difficulties
        if (DisasterManager.Instance.UseForcedValues && DisasterManager.Instance.ForcedDifficulty != GameEnums.eDifficulty.NONE)
        {
            return DisasterManager.Instance.ForcedDifficulty;
        }

        // only track if this is a repeat attempt
        if (m_LevelAttemptTracker.Level != level || m_LevelAttemptTracker.Mission != targetMission)
        {
            m_LevelAttemptTracker.Reset();
            return difficulty;
        }

        // how many times can we downgrade the difficulty? (after x amount of failures, we should temporarily downgrade)
        int modifier = m_LevelAttemptTracker.AttemptCount / FAILURES_TILL_DIFFICULTY_REDUCTION;

        // modify
        for (int i = 0; i < modifier; i++)
        {
            switch (difficulty)
            {
                case GameEnums.eDifficulty.VERY_HARD:
                    difficulty = GameEnums.eDifficulty.HARD;
                    break;

                case GameEnums.eDifficulty.HARD:
                    difficulty = GameEnums.eDifficulty.AVERAGE;
                    break;

                case GameEnums.eDifficulty.AVERAGE:
                    difficulty = GameEnums.eDifficulty.EASY;
                    break;

                case GameEnums.eDifficulty.EASY:
                    difficulty = GameEnums.eDifficulty.VERY_EASY;
                    break;

                // BABY_EASY is the floor. The method returns at once so no further steps are
                // tried.
                case GameEnums.eDifficulty.VERY_EASY:
                    difficulty = GameEnums.eDifficulty.BABY_EASY;
                    return difficulty;

                // Any value without a case, BABY_EASY included, is set to BABY_EASY and returned.
                default:
                    difficulty = GameEnums.eDifficulty.BABY_EASY;
                    return difficulty;
            }
        }

        return difficulty;
    }

    /// <summary>
    /// Gets the filename for the progression file based on the level
    /// </summary>
    /// <param name="level">The level</param>
    /// <returns>The filename for the progression data</returns>
    private static string GetFilenameForLevel(GameEnums.eLevel level)
    {
        switch (level)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                return "Griffinrock";

            case GameEnums.eLevel.SEAWEED_TOWN:
                return "SeaweedTown";

            case GameEnums.eLevel.FROSTBURG:
                return "Frostburg";

            case GameEnums.eLevel.TECHNOPOLIS:
                 return "Technopolis";

            // NONE or an unknown level falls back to the Griffin Rock file. The difficulty is
            // still cached under the requested level key.
            default:
                Debug.LogWarningFormat("Failed to locate file for level {0}, defaulting to Griffin Rock", level.ToString());
                return "Griffinrock";
        }
    }

    /// <summary>
    /// Loads difficulty progression from a json string.
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    private static GameEnums.eDifficulty[] LoadDifficultyProgression(string jsonString)
    {
        Hashtable jsonContent = (Hashtable)MiniJSON.jsonDecode(jsonString);
        ArrayList progressionList = new ArrayList();

        // HardModeActive is read only at parse time. Once a level is cached, toggling hard mode
        // has no effect until ResetLevelDifficultyProgression runs.
        if (DisasterManager.Instance.HardModeActive)
        {
            progressionList = (ArrayList)jsonContent["m_HardProgression"];
        }
        else
        {
            progressionList = (ArrayList)jsonContent["m_Progression"];
        }

        GameEnums.eDifficulty[] difficulties = new GameEnums.eDifficulty[progressionList.Count];

        for (int i = 0, length = progressionList.Count; i < length; i++)
        {
            // Each entry must match an eDifficulty name exactly. Any other text makes Enum.Parse
            // throw, and the whole load fails.
            difficulties[i] = (GameEnums.eDifficulty)System.Enum.Parse(typeof(GameEnums.eDifficulty), System.Convert.ToString(progressionList[i]));
        }

        return difficulties;
    }

    #endregion
}
