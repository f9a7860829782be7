using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Game-wide helpers: the bots and play states each mission asks for, what the store leaves
/// unlocked, the popups and the level music.
/// </summary>
public static class GenericFunctions
{
    #region Members

    private const string GAME_MUSIC_PATH = "Audio/Music/GameMusic";

    /// <summary>
    /// Play states of the missions by mission index, the same for every city: each play state is
    /// played by one bot, so its count is the number of bots the mission needs. The first missions
    /// need one bot, the last ones three.
    /// </summary>
    private static readonly GameEnums.ePlayStateType[][] PLAY_STATES_PER_MISSION = new GameEnums.ePlayStateType[][]
    {
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.MORBOT_LEADER },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.SPECIAL_EVENT },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.MISSION },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.SPECIAL_EVENT, GameEnums.ePlayStateType.SPECIAL_EVENT },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.SPECIAL_EVENT, GameEnums.ePlayStateType.MORBOT_LEADER },
        new GameEnums.ePlayStateType[] { GameEnums.ePlayStateType.MISSION, GameEnums.ePlayStateType.SPECIAL_EVENT, GameEnums.ePlayStateType.MORBOT_LEADER }
    };

    /// <summary>
    /// The bots a player can own; the Morocco pod is no selectable bot.
    /// </summary>
    private static readonly GameEnums.eCharacters[] BOTS = new GameEnums.eCharacters[]
    {
        GameEnums.eCharacters.HEATWAVE,
        GameEnums.eCharacters.BLADES,
        GameEnums.eCharacters.BOULDER,
        GameEnums.eCharacters.CHASE,
        GameEnums.eCharacters.OPTIMUS_PRIME,
        GameEnums.eCharacters.BUMBLEBEE,
        GameEnums.eCharacters.QUICKSHADOW
    };

    #endregion

    #region Missions

    public static List<GameEnums.ePlayStateType> GetPlayStateTypesPerMission(GameEnums.eLevel cityType, int currentMissionIndex)
    {
        return new List<GameEnums.ePlayStateType>(PLAY_STATES_PER_MISSION[currentMissionIndex]);
    }

    public static int GetNumberOfBotsPerMission(GameEnums.eLevel cityType, int currentMissionIndex)
    {
        return PLAY_STATES_PER_MISSION[currentMissionIndex].Length;
    }

    /// <summary>
    /// The kind of game the bot at the given light spot plays: the city's mission for a mission
    /// play state, else the special event or the morbot leader.
    /// </summary>
    public static GameEnums.eGameType GetMissionByPlayType(GameEnums.eLevel cityType, int currentMissionIndex, int index)
    {
        switch (PLAY_STATES_PER_MISSION[currentMissionIndex][index])
        {
            case GameEnums.ePlayStateType.SPECIAL_EVENT:
                return GameEnums.eGameType.SPECIAL_EVENT;
            case GameEnums.ePlayStateType.MORBOT_LEADER:
                return GameEnums.eGameType.MORBOT_LEADER;
            default:
                return GameConstants.MISION_TYPES_PER_CITY[cityType][currentMissionIndex];
        }
    }

    public static int GetNumberOfCityUnlocked()
    {
        int count = 0;
        GameEnums.eLevel[] cities = { GameEnums.eLevel.GRIFFIN_ROCK, GameEnums.eLevel.SEAWEED_TOWN, GameEnums.eLevel.FROSTBURG, GameEnums.eLevel.TECHNOPOLIS };
        for (int i = 0; i < cities.Length; i++)
        {
            if (SingletonComponent<DisasterManager>.Instance.GetCityStatus(cities[i]).m_IsUnlocked)
            {
                count++;
            }
        }
        return count;
    }

    #endregion

    #region Store

    public static bool IsItemLockedInStore(string item)
    {
        return InAppStore.Instance.IsItemLocked(item);
    }

    public static int GetNumberOfBotsAvailable()
    {
        int count = 0;
        for (int i = 0; i < BOTS.Length; i++)
        {
            if (!IsItemLockedInStore(BOTS[i].ToString()))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// A paid user owns at least one bot that the store sells.
    /// </summary>
    public static bool IsPaidUser()
    {
        for (int i = 0; i < BOTS.Length; i++)
        {
            string item = BOTS[i].ToString();
            if (PackDefinition.Instance.GetPackForItem(item) != null && !IsItemLockedInStore(item))
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Popups and Music

    /// <summary>
    /// Opens the store popup on the given bot (NONE for the whole store).
    /// </summary>
    public static void ShowBuyBotPopup(GameEnums.eCharacters characterType)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Character", characterType);
        FlowManager.Instance.TriggerAction("GO_TO_BUY_BOT_POPUP", parameters);
    }

    public static void ShowNoWifiPopup()
    {
        FlowManager.Instance.TriggerAction("GO_TO_NO_WIFI_POPUP");
    }

    /// <summary>
    /// Plays the music of the level being played, looping.
    /// </summary>
    public static void PlayGameMusic()
    {
        string city = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CityType.ToString().EnumToAssetName();
        AudioManager.Instance.PlayMusic(Resources.Load<AudioClip>(GAME_MUSIC_PATH + city), true, AudioManager.Instance.MusicVolume);
    }

    #endregion

    #region Names and Hierarchy

    /// <summary>
    /// "OPTIMUS_PRIME" gives "OptimusPrime", the name the bot's sprites and prefabs carry.
    /// </summary>
    public static string GetTransformerNameFromEnum(GameEnums.eCharacters character)
    {
        return character.ToString().EnumToAssetName();
    }

    /// <summary>
    /// Adds every transform under the given one (itself included, inactive ones too) whose name
    /// contains the given name.
    /// </summary>
    public static void FindChildByName(Transform transform, ref List<Transform> anchorList, string name)
    {
        Transform[] children = transform.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.Contains(name))
            {
                anchorList.Add(children[i]);
            }
        }
    }

    #endregion
}
