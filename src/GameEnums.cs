// Enums shared by the game's scripts. Values are ordered as the code reads them: VoiceOverDataUtils
// builds keys from the int values (eCharacters 1..7, cities eLevel 2..5 -> "CS_1".."CS_4", game types
// "ME_n"), and ProgressionTracker lowers eDifficulty one step at a time.
namespace GameEnums
{
    /// <summary>
    /// Member names double as asset names: GamePlayContext passes them through EnumToAssetName to
    /// build the sequence data and level layout paths, so renaming one changes which assets load.
    /// FTUX has buildings and obstacles in GameConstants but no disaster icon or colour.
    /// </summary>
    public enum eLevel
    {
        NONE = 0,
        FTUX,
        GRIFFIN_ROCK,
        SEAWEED_TOWN,
        FROSTBURG,
        TECHNOPOLIS,
        INVALID
    }

    /// <summary>
    /// The name also picks the GamePlayContext prefab that ResetGameLevel instantiates again.
    /// </summary>
    public enum eGameType
    {
        NONE = 0,
        EVACUATE_CITY,
        RESCUE_STRAGGLERS,
        CATCH_BADDIES,
        MORBOT_KING,
        BASE,
        MOROCCO_ESCAPE,
        DISASTER_MACHINE,
        FTUX,
        SPECIAL_EVENT,
        CATASTROPHE,
        MORBOT_LEADER
    }

    /// <summary>
    /// Each name, through EnumToAssetName, selects a prefab under Prefabs/Game/Characters/.
    /// </summary>
    public enum eCharacters
    {
        NONE = 0,
        HEATWAVE,
        BLADES,
        BOULDER,
        CHASE,
        OPTIMUS_PRIME,
        BUMBLEBEE,
        QUICKSHADOW,
        MOROCCO_POD
    }

    public enum eDifficulty
    {
        NONE = 0,
        BABY_EASY,
        VERY_EASY,
        EASY,
        AVERAGE,
        HARD,
        VERY_HARD
    }

    public enum eLane
    {
        NONE = 0,
        TOP,
        MIDDLE,
        BOTTOM
    }

    /// <summary>
    /// GameConstants.CITY_STATE_PER_INDEX maps a city's mission progress 0..8 onto these states.
    /// </summary>
    public enum eCityState
    {
        RED = 0,
        YELLOW,
        GREEN,
        BLUE
    }

    public enum eSwipe
    {
        NONE = 0,
        UP,
        DOWN,
        RIGHT
    }

    public enum eObstacleHeight
    {
        NONE = 0,
        LOW,
        HIGH
    }

    public enum eCivilianHeight
    {
        NONE = 0,
        MID_CIV,
        HIGH_CIV
    }

    public enum eHeartHeight
    {
        NONE = 0, LOW, HIGH
    }

    /// <summary>
    /// GamePlayContext falls back to MISSION when the level data has no play state for the current
    /// character's index.
    /// </summary>
    public enum ePlayStateType
    {
        MISSION = 0,
        SPECIAL_EVENT,
        MORBOT_LEADER
    }

    public enum eGameUIPanel
    {
        ACTION_PANEL = 0,
        LANE_PANEL,
        LIFE_PANEL,
        MISSION_PANEL,
        PAUSE_PANEL,
        POWER_METER_PANEL
    }

    public enum eFtuxStep
    {
        SEND_OBSTACLE = 0,
        SINGLE_JUMP,
        DOUBLE_JUMP,
        COLLECT_HEARTS,
        TAKE_DAMAGE
    }
}
