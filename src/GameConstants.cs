using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed game data: per-city mission line-up and colours, per-level assets, bot and meter tuning,
/// and the music stingers.
/// </summary>
public static class GameConstants
{
    #region Progression

    /// <summary>
    /// City state for each mission index 0..8; 8 means every mission of the city is done.
    /// </summary>
    public static readonly List<GameEnums.eCityState> CITY_STATE_PER_INDEX = new List<GameEnums.eCityState>
    {
        GameEnums.eCityState.RED,
        GameEnums.eCityState.RED,
        GameEnums.eCityState.RED,
        GameEnums.eCityState.YELLOW,
        GameEnums.eCityState.YELLOW,
        GameEnums.eCityState.GREEN,
        GameEnums.eCityState.GREEN,
        GameEnums.eCityState.GREEN,
        GameEnums.eCityState.BLUE
    };

    /// <summary>
    /// The 8 missions of each city in play order; the fifth (index 4, DisasterManager's
    /// MORBOT_KING_MISSION_INDEX) is the Morbot King, whose defeat unlocks the next city.
    /// </summary>
    public static readonly Dictionary<GameEnums.eLevel, List<GameEnums.eGameType>> MISION_TYPES_PER_CITY = new Dictionary<GameEnums.eLevel, List<GameEnums.eGameType>>
    {
        { GameEnums.eLevel.GRIFFIN_ROCK, CityMissions() },
        { GameEnums.eLevel.SEAWEED_TOWN, CityMissions() },
        { GameEnums.eLevel.FROSTBURG, CityMissions() },
        { GameEnums.eLevel.TECHNOPOLIS, CityMissions() }
    };

    /// <summary>
    /// Icon name of each mission kind on the bot light spots (the "_Off" variant is the name plus
    /// "_Off").
    /// </summary>
    public static readonly Dictionary<GameEnums.eGameType, string> MISSIOM_ICON_NAME_PER_MISSION = new Dictionary<GameEnums.eGameType, string>
    {
        { GameEnums.eGameType.EVACUATE_CITY, "MissionIcon_Evacuate" },
        { GameEnums.eGameType.RESCUE_STRAGGLERS, "MissionIcon_Rescue" },
        { GameEnums.eGameType.CATCH_BADDIES, "MissionIcon_Catch" },
        { GameEnums.eGameType.MORBOT_KING, "MissionIcon_MorbotKing" },
        { GameEnums.eGameType.DISASTER_MACHINE, "MissionIcon_DisasterMachine" },
        { GameEnums.eGameType.SPECIAL_EVENT, "MissionIcon_SpecialEvent" },
        { GameEnums.eGameType.MORBOT_LEADER, "MissionIcon_MorbotLeader" }
    };

    #endregion

    #region Levels

    /// <summary>
    /// Building prefab of each city under Prefabs/Game/Buildings/.
    /// </summary>
    public static readonly Dictionary<GameEnums.eLevel, string> LEVEL_BUILDINGS = new Dictionary<GameEnums.eLevel, string>
    {
        { GameEnums.eLevel.FTUX, "BuildingGriffinRock" },
        { GameEnums.eLevel.GRIFFIN_ROCK, "BuildingGriffinRock" },
        { GameEnums.eLevel.SEAWEED_TOWN, "BuildingSeaweedTown" },
        { GameEnums.eLevel.FROSTBURG, "BuildingFrostburg" },
        { GameEnums.eLevel.TECHNOPOLIS, "BuildingTechnopolis" }
    };

    /// <summary>
    /// Obstacle prefabs of each city under Prefabs/Game/Obstacles/.
    /// </summary>
    public static readonly Dictionary<GameEnums.eLevel, List<string>> LEVEL_OBSTACLES = new Dictionary<GameEnums.eLevel, List<string>>
    {
        { GameEnums.eLevel.FTUX, new List<string> { "GriffinRock/ObstacleLow", "GriffinRock/ObstacleHigh" } },
        { GameEnums.eLevel.GRIFFIN_ROCK, new List<string> { "GriffinRock/ObstacleLow", "GriffinRock/ObstacleHigh" } },
        { GameEnums.eLevel.SEAWEED_TOWN, new List<string> { "SeaweedTown/ObstacleLow", "SeaweedTown/ObstacleHigh" } },
        { GameEnums.eLevel.FROSTBURG, new List<string> { "Frostburg/ObstacleLow", "Frostburg/ObstacleHigh" } },
        { GameEnums.eLevel.TECHNOPOLIS, new List<string> { "Technopolis/ObstacleLow", "Technopolis/ObstacleHigh" } }
    };

    /// <summary>
    /// Disaster icon prefab of each city under Prefabs/UI/InGameUI/MissionPanels/DisasterIcons/.
    /// </summary>
    public static readonly Dictionary<GameEnums.eLevel, string> LEVEL_DISASTER_ICON = new Dictionary<GameEnums.eLevel, string>
    {
        { GameEnums.eLevel.GRIFFIN_ROCK, "LavaIcon" },
        { GameEnums.eLevel.SEAWEED_TOWN, "TsunamiIcon" },
        { GameEnums.eLevel.FROSTBURG, "AvalancheIcon" },
        { GameEnums.eLevel.TECHNOPOLIS, "TornadoIcon" }
    };

    /// <summary>
    /// Colour of each city's disaster on the mission meter: lava, water, snow, wind.
    /// </summary>
    public static readonly Dictionary<GameEnums.eLevel, Color> LEVEL_DISASTER_COLOR_ICON = new Dictionary<GameEnums.eLevel, Color>
    {
        { GameEnums.eLevel.GRIFFIN_ROCK, new Color(1f, 0.35f, 0f, 1f) },
        { GameEnums.eLevel.SEAWEED_TOWN, new Color(0f, 0.55f, 1f, 1f) },
        { GameEnums.eLevel.FROSTBURG, new Color(0.75f, 0.95f, 1f, 1f) },
        { GameEnums.eLevel.TECHNOPOLIS, new Color(0.55f, 0.55f, 0.6f, 1f) }
    };

    #endregion

    #region Gameplay

    public const bool DEBUG_BUTTONS_ENABLED = false;

    public const float BOT_SPEED = 1f;
    public const float CHARACTER_MAX_LIVES = 6f;
    public const float MAXIMUM_ENERGON_COUNT = 30f;

    /// <summary>
    /// Seconds each bot stays in special mode once its meter is full.
    /// </summary>
    public static readonly Dictionary<GameEnums.eCharacters, float> BOT_SPECIAL_MODE_DURATION = new Dictionary<GameEnums.eCharacters, float>
    {
        { GameEnums.eCharacters.HEATWAVE, 8f },
        { GameEnums.eCharacters.BLADES, 8f },
        { GameEnums.eCharacters.BOULDER, 8f },
        { GameEnums.eCharacters.CHASE, 8f },
        { GameEnums.eCharacters.OPTIMUS_PRIME, 8f },
        { GameEnums.eCharacters.BUMBLEBEE, 8f },
        { GameEnums.eCharacters.QUICKSHADOW, 8f },
        { GameEnums.eCharacters.MOROCCO_POD, 8f }
    };

    /// <summary>
    /// Camera position when zooming on the portal bridge: the 4:3 screens need a wider view.
    /// </summary>
    public static readonly Vector3 IPAD_ZOOM_POSITION = new Vector3(0f, 0f, -10f);
    public static readonly Vector3 NORMAL_ZOOM_POSITION = new Vector3(0f, 0f, -10f);

    #endregion

    #region Music

    // Loaded on use: the clips are assets under Resources/Audio/Music.
    public static AudioClip MAIN_MENU_MUSIC { get { return Resources.Load<AudioClip>("Audio/Music/MainMenuMusic"); } }
    public static AudioClip DISASTER_MACHINE_MUSIC { get { return Resources.Load<AudioClip>("Audio/Music/DisasterMachineMusic"); } }
    public static AudioClip BACK_TO_BASE_STINGER { get { return Resources.Load<AudioClip>("Audio/Music/BackToBaseStinger"); } }
    public static AudioClip ROLL_OUT_STINGER { get { return Resources.Load<AudioClip>("Audio/Music/RollOutStinger"); } }

    #endregion

    #region Private Methods

    private static List<GameEnums.eGameType> CityMissions()
    {
        return new List<GameEnums.eGameType>
        {
            GameEnums.eGameType.EVACUATE_CITY,
            GameEnums.eGameType.RESCUE_STRAGGLERS,
            GameEnums.eGameType.CATCH_BADDIES,
            GameEnums.eGameType.EVACUATE_CITY,
            GameEnums.eGameType.MORBOT_KING,
            GameEnums.eGameType.RESCUE_STRAGGLERS,
            GameEnums.eGameType.CATCH_BADDIES,
            GameEnums.eGameType.DISASTER_MACHINE
        };
    }

    #endregion
}
