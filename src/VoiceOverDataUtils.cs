/*
 * Maps game situations to voice-over identifiers through fixed tables, building a string key from
 * a prefix plus an enum's integer value, minus one for cities, or using enum keys directly.
 * Getters that index a table without a ContainsKey check throw KeyNotFoundException for any value
 * the table lacks. Guarded getters log and return an empty string, or null in GetCityDisasterVO
 * and GetMissionEndVO, so callers must handle both. The public eLevel tables and LOCKED_BOT_VO
 * have no getter here and are exposed for direct reads.
 */
using System.Collections.Generic;
using GameEnums;

/**
* @description	Helper class to get a VO to play for each situation
**/
public class VoiceOverDataUtils
{
	/// <summary>
	/// Keyed by literal names rather than enums; GetFTUXIntroVO and GetCodyCheerVO index it
	/// directly, while the step-number getters check ContainsKey first.
	/// </summary>
	private static readonly Dictionary<string, string> FTUX_VO = new Dictionary<string, string>
	{
		{ "FTUX_WELCOME", "WELCOME_FTUX_SEQUENCE" },
		{ "FTUX_CHEER", "CHEER_CODY_RANDOM" },
	};

	/// <summary>
	/// The two step tables overlap only partly: SEND_OBSTACLE has a hint but no completion line and
	/// TAKE_DAMAGE has a completion line but no hint, so the getters return an empty string for
	/// those gaps.
	/// </summary>
	private static readonly Dictionary<eFtuxStep, string> FTUX_VO_BY_STEP = new Dictionary<eFtuxStep, string>
	{
		{ eFtuxStep.SEND_OBSTACLE, "FTUX_OBSTACLE" },
		{ eFtuxStep.SINGLE_JUMP, "FTUX_HINT_JUMP" },
		{ eFtuxStep.DOUBLE_JUMP, "FTUX_HINT_D_JUMP" },
		{ eFtuxStep.COLLECT_HEARTS, "FTUX_HINT_SPARK_SEQUENCE" },
	};

	private static readonly Dictionary<eFtuxStep, string> FTUX_STEP_COMPLETED_VO_BY_STEP = new Dictionary<eFtuxStep , string>
	{
		{ eFtuxStep.SINGLE_JUMP, "FTUX_HINT_JUMP_COMPLETE" },
		{ eFtuxStep.DOUBLE_JUMP, "FTUX_HINT_D_JUMP_COMPLETE" },
		{ eFtuxStep.COLLECT_HEARTS, "FTUX_HINT_SPARK_2" },
		{ eFtuxStep.TAKE_DAMAGE, "FTUX_HINT_TRANSFORM_0" },
	};

	/// <summary>
	/// City keys carry the eLevel value minus one, so the first city (eLevel 2, if GRIFFIN_ROCK is
	/// 2) maps to "CS_1". GetCityProgressVO can also build "CS_MISSION", which has no entry, so
	/// it returns an empty string.
	/// </summary>
	private static readonly Dictionary<string, string> CITY_STATUS_VO = new Dictionary<string, string>
	{
		{ "CS_1", "INTRO_MAIN_MENU" },
		{ "CS_2", "ALERT_SEAWEED_SEQUENCE" },
		{ "CS_3", "ALERT_FROST_SEQUENCE" },
		{ "CS_4", "ALERT_TECHNO_SEQUENCE" },
		{ "CS_CLEAR_1", "CITY_CLEAR_GRIFFIN" },
		{ "CS_CLEAR_2", "CITY_CLEAR_SEAWEED" },
		{ "CS_CLEAR_3", "CITY_CLEAR_FROST" },
		{ "CS_CLEAR_4", "CITY_CLEAR_TECHNO" },
		{ "CS_CITY", "CITY_PROGRESS_RANDOM" },
		{ "CS_CLEAR", "WORLD_CLEAR" },
	};

	/// <summary>
	/// SM_NAME_1 to SM_NAME_4 use the same city-minus-one numbering as CITY_STATUS_VO.
	/// </summary>
	private static readonly Dictionary<string, string> SELECT_MISSION_VO = new Dictionary<string, string>
	{
		{ "SM_NAME_1", "CITY_GRIFFIN" },
		{ "SM_NAME_2", "CITY_SEAWEED" },
		{ "SM_NAME_3", "CITY_FROST" },
		{ "SM_NAME_4", "CITY_TECHNO" },
		{ "SM_WB", "WELCOME_BACK_RANDOM" },
		{ "SM_HINT", "HINT_WORLD_STATUS" },
	};

	/// <summary>
	/// SB_LOCKED_0 holds a generic progression line; SB_LOCKED_1 to SB_LOCKED_7 follow the bot's
	/// integer value, as GetBotSelectionLockedVO builds them.
	/// </summary>
	private static readonly Dictionary<string, string> SELECT_BOTS_VO = new Dictionary<string, string>
	{
		{ "SB_ROLLOUT", "ROLL_TO_THE_RESCUE" },
		{ "SB_HINT", "HINT_BOT_SELECT" },
		{ "SB_LOCKED_0", "LOCKED_PROGRESSION_RANDOM" },
		{ "SB_LOCKED_1", "LOCKED_HEATWAVE" },
		{ "SB_LOCKED_2", "LOCKED_BLADES" },
		{ "SB_LOCKED_3", "LOCKED_BOULDER" },
		{ "SB_LOCKED_4", "LOCKED_CHASE" },
		{ "SB_LOCKED_5", "LOCKED_OPTIMUS" },
		{ "SB_LOCKED_6", "LOCKED_BUMBLEBEE" },
		{ "SB_LOCKED_7", "LOCKED_QUICKSHADOW" },
	};

	/// <summary>
	/// Keyed by bot name text instead of number; its values repeat SB_LOCKED_1 to SB_LOCKED_7, so
	/// both paths reach the same lines.
	/// </summary>
	public static readonly Dictionary<string, string> LOCKED_BOT_VO = new Dictionary<string, string>
	{
		{ "HEATWAVE", "LOCKED_HEATWAVE" },
		{ "BLADES", "LOCKED_BLADES" },
		{ "BOULDER", "LOCKED_BOULDER" },
		{ "CHASE", "LOCKED_CHASE" },
		{ "OPTIMUS_PRIME", "LOCKED_OPTIMUS" },
		{ "BUMBLEBEE", "LOCKED_BUMBLEBEE" },
		{ "QUICKSHADOW", "LOCKED_QUICKSHADOW" },
	};

	/// <summary>
	/// Keys after MIC_DISASTER_ are eGameType integers, except the CITY_ entries, which carry the
	/// city-minus-one number used for RESCUE_STRAGGLERS.
	/// </summary>
	private static readonly Dictionary<string, string> MISSION_INFO_CODY_VO = new Dictionary<string, string>
	{
		{ "MIC_DISASTER_1", "INTRO_EVACUATE" },
		{ "MIC_DISASTER_CITY_1", "INTRO_RESCUE_GRIFFIN" },
		{ "MIC_DISASTER_CITY_2", "INTRO_RESCUE_SEAWEED" },
		{ "MIC_DISASTER_CITY_3", "INTRO_RESCUE_FROST" },
		{ "MIC_DISASTER_CITY_4", "INTRO_RESCUE_TECHNO" },
		{ "MIC_DISASTER_3", "INTRO_CATCH" },
		{ "MIC_DISASTER_4", "INTRO_DEFUSE" },
		{ "MIC_GAMEOVER", "GAME_OVER_RANDOM" },
	};

	/// <summary>
	/// GetDisasterMachineVO looks up "DM_HINT", which has no entry, so that call returns an empty
	/// string.
	/// </summary>
	private static readonly Dictionary<string, string> DISASTER_MACHINE_VO = new Dictionary<string, string>
	{
		{ "DM_DONE", "DISASTER_MACHINE_SUCCESS" },
	};

	/// <summary>
	/// ME_ keys follow eGameType integers and ME_CITY_ keys the city-minus-one number; a game type
	/// with no entry here takes the logged null branch of GetMissionEndVO.
	/// </summary>
	private static readonly Dictionary<string, string> MISSION_END_VO = new Dictionary<string, string>
	{
		{ "ME_1", "MISSION_DONE_EVACUATE" },
		{ "ME_CITY_1", "MISSION_DONE_RESCUE_GRIFFIN" },
		{ "ME_CITY_2", "MISSION_DONE_RESCUE_SEAWEED" },
		{ "ME_CITY_3", "MISSION_DONE_RESCUE_FROST" },
		{ "ME_CITY_4", "MISSION_DONE_RESCUE_TECHNO" },
		{ "ME_3", "MISSION_DONE_CATCH" },
		{ "ME_4", "MISSION_DONE_KING" },
		{ "ME_7", "MISSION_DONE_DEFUSE" },
		{ "ME_6", "MISSION_DONE_ESCAPE" },
	};

	/// <summary>
	/// MH_1 to MH_5 are indexed by eObstacleHeight integers, and three of them share
	/// HINT_CHANGE_LANE; MH_RESCUE_ keys use the city-minus-one number.
	/// </summary>
	private static readonly Dictionary<string, string> MISSION_HINT_VO = new Dictionary<string, string>
	{
		{ "MH_1", "HINT_SWIPE" },
		{ "MH_2", "HINT_SWIPE_SWIPE" },
		{ "MH_3", "HINT_CHANGE_LANE" },
		{ "MH_4", "HINT_CHANGE_LANE" },
		{ "MH_5", "HINT_CHANGE_LANE" },
		{ "MH_CIVILIAN", "MISSION_HINT_CIVILIAN_RANDOM" },
		{ "MH_RESCUE_1", "MISSION_HINT_LAVA" },
		{ "MH_RESCUE_2", "MISSION_HINT_TSUNAMI" },
		{ "MH_RESCUE_3", "MISSION_HINT_AVALANCHE" },
		{ "MH_RESCUE_4", "MISSION_HINT_TORNADO" },
		{ "MH_VEHICLE", "MISSION_HINT_VEHICLE_RANDOM" },
	};

	/// <summary>
	/// The BS_, BPU_, BO_ and BC_ tables all use eCharacters integers 1 to 7, so a bot needs an
	/// entry in each or its unguarded getter throws.
	/// </summary>
	private static readonly Dictionary<string, string> BOT_SELECTION_VO = new Dictionary<string, string>
	{
		{ "BS_1", "BOT_HEATWAVE" },
		{ "BS_2", "BOT_BLADES" },
		{ "BS_3", "BOT_BOULDER" },
		{ "BS_4", "BOT_CHASE" },
		{ "BS_5", "BOT_OPTIMUS" },
		{ "BS_6", "BOT_BUMBLEBEE" },
		{ "BS_7", "BOT_QUICKSHADOW" },
	};

	/// <summary>
	/// Only bots 1 and 4 have their own power-up line; the others share PU_CODY.
	/// </summary>
	private static readonly Dictionary<string, string> BOT_POWER_UP_VO = new Dictionary<string, string>
	{
		{ "BPU_1", "PU_HEATWAVE" },
		{ "BPU_2", "PU_CODY" },
		{ "BPU_3", "PU_CODY" },
		{ "BPU_4", "PU_CHASE" },
		{ "BPU_5", "PU_CODY" },
		{ "BPU_6", "PU_CODY" },
		{ "BPU_7", "PU_CODY" },
	};

	private static readonly Dictionary<string, string> BOT_OBSTACLE_VO = new Dictionary<string, string>
	{
		{ "BO_1", "OUCH_HEATWAVE_RANDOM" },
		{ "BO_2", "OUCH_RANDOM" },
		{ "BO_3", "OUCH_RANDOM" },
		{ "BO_4", "OUCH_CHASE_RANDOM" },
		{ "BO_5", "OUCH_RANDOM" },
		{ "BO_6", "OUCH_RANDOM" },
		{ "BO_7", "OUCH_RANDOM" },
	};

	private static readonly Dictionary<string, string> BOT_CIVILIAN_VO = new Dictionary<string, string>
	{
		{ "BC_1", "CIV_HEATWAVE_ALT" },
		{ "BC_2", "CIV_BLADES_ALT" },
		{ "BC_3", "CIV_BOULDER_ALT" },
		{ "BC_4", "CIV_CHASE_ALT" },
		{ "BC_5", "CIV_OPTIMUS_ALT" },
		{ "BC_6", "CIV_BUMBLEBEE_ALT" },
		{ "BC_7", "CIV_QUICKSHADOW_ALT" },
	};

	/// <summary>
	/// Bot-voiced outros for bots 1 and 4 only; GetCatchOutroVo tries this table first, then
	/// BOT_OUTRO_CODY_VO, which covers all seven.
	/// </summary>
	private static readonly Dictionary<string, string> BOT_OUTRO_VO = new Dictionary<string, string>
	{
		{ "BO_1", "MOROCCO_ESCAPE_HEATWAVE" },
		{ "BO_4", "MOROCCO_ESCAPE_CHASE" },
	};

	private static readonly Dictionary<string, string> BOT_OUTRO_CODY_VO = new Dictionary<string, string>
	{
		{ "BO_1", "OUTRO_HEATWAVE" },
		{ "BO_2", "PORTAL_OUT_BLADES" },
		{ "BO_3", "PORTAL_OUT_BOULDER" },
		{ "BO_4", "OUTRO_CHASE" },
		{ "BO_5", "PORTAL_OUT_OPTIMUS" },
		{ "BO_6", "PORTAL_OUT_BUMBLEBEE" },
		{ "BO_7", "PORTAL_OUT_QUICKSHADOW" },
	};

	private static readonly Dictionary<string, string> BOT_PORTAL_IN_VO = new Dictionary<string, string>
	{
		{ "BO_1", "PORTAL_IN_HEATWAVE" },
		{ "BO_2", "PORTAL_IN_BLADES" },
		{ "BO_3", "PORTAL_IN_BOULDER" },
		{ "BO_4", "PORTAL_IN_CHASE" },
		{ "BO_5", "PORTAL_IN_OPTIMUS" },
		{ "BO_6", "PORTAL_IN_BUMBLEBEE" },
		{ "BO_7", "PORTAL_IN_QUICKSHADOW" },
	};

	/// <summary>
	/// These per-city tables are keyed by eLevel itself, so unlike the string tables they need no
	/// minus-one offset.
	/// </summary>
	public static readonly Dictionary<eLevel, string> INTRO_EVENT_VO_PER_CITY = new Dictionary<eLevel, string>
	{
		{ eLevel.GRIFFIN_ROCK, "INTRO_CATA_GRIFFIN" },
		{ eLevel.SEAWEED_TOWN, "INTRO_CATA_SEAWEED" },
		{ eLevel.FROSTBURG, "INTRO_CATA_FROST" },
		{ eLevel.TECHNOPOLIS, "INTRO_CATA_TECHNO" },
	};

	public static readonly Dictionary<eLevel, string> DISASTER_TYPE_BY_CITY = new Dictionary<eLevel, string>
	{
		{ eLevel.GRIFFIN_ROCK, "CHOOSE_BOT_GRIFFIN_LAVA" },
		{ eLevel.SEAWEED_TOWN, "CHOOSE_BOT_SEAWEED_TSUNAMI" },
		{ eLevel.FROSTBURG, "CHOOSE_BOT_FROST_ICE" },
		{ eLevel.TECHNOPOLIS, "CHOOSE_BOT_TECHNO_TORNADO" },
	};

	public static readonly Dictionary<eLevel, string> PORTAL_IN_CHASE_BY_EVENT = new Dictionary<eLevel, string>
	{
		{ eLevel.GRIFFIN_ROCK, "PORTAL_IN_CHASE_METEORS" },
		{ eLevel.SEAWEED_TOWN, "PORTAL_IN_CHASE_LIGHTNING" },
		{ eLevel.FROSTBURG, "PORTAL_IN_CHASE_ICE" },
		{ eLevel.TECHNOPOLIS, "PORTAL_IN_CHASE_TORNADO" },
	};

	public static readonly Dictionary<eLevel, string> PORTAL_IN_HEATWAVE_BY_EVENT = new Dictionary<eLevel, string>
	{
		{ eLevel.GRIFFIN_ROCK, "PORTAL_IN_HEATWAVE_METEORS" },
		{ eLevel.SEAWEED_TOWN, "PORTAL_IN_HEATWAVE_LIGHTNING_1" },
		{ eLevel.FROSTBURG, "PORTAL_IN_HEATWAVE_ICE" },
		{ eLevel.TECHNOPOLIS, "PORTAL_IN_HEATWAVE_TORNADO" },
	};

	public static readonly Dictionary<eLevel, string> RESCUE_TYPE_BY_CITY = new Dictionary<eLevel, string>
	{
		{ eLevel.GRIFFIN_ROCK, "CHOOSE_BOT_GRIFFIN_CIV" },
		{ eLevel.SEAWEED_TOWN, "CHOOSE_BOT_SEAWEED_CIV" },
		{ eLevel.FROSTBURG, "CHOOSE_BOT_FROST_CIV" },
		{ eLevel.TECHNOPOLIS, "CHOOSE_BOT_TECHNO_CIV" },
	};

	public static string GetWelcomeBackVO()
	{
		string key = "SM_WB";
		return SELECT_MISSION_VO[key];
	}

	public static string GetWorldHintVO()
	{
		// key holds the voice-over value itself, not a table key, so the method returns
		// HINT_WORLD_STATUS or the literal CODY_DISASTER_02 with no further lookup.
		string key = SELECT_MISSION_VO["SM_HINT"];

		// Redirect to a second voiceover VO if we are in the English version and there's no city that has been unlocked
		string english = LocalizationManager.Instance.GetLanguageCodeFromSystemLanguage(UnityEngine.SystemLanguage.English, string.Empty);
		// The swap applies only when at most one city is unlocked and the current language equals
		// the English code from LocalizationManager; any other language keeps the world-status
		// hint.
		if (GenericFunctions.GetNumberOfCityUnlocked() <= 1 && LocalizationManager.Instance.Language == english)
			key = "CODY_DISASTER_02";

		return key;
	}

	public static string GetCodyCheerVO()
	{
		string key = "FTUX_CHEER";
		return FTUX_VO[key];
	}

	public static string GetCityAlertVO(eLevel city)
	{
		// Example: a city whose integer value is 3 gives "CS_2" and ALERT_SEAWEED_SEQUENCE; a city
		// without an entry throws, since nothing checks the key.
		string key = "CS_" + (((int)city - 1).ToString());
		return CITY_STATUS_VO[key];
	}

	public static string GetCityNameVO(eLevel city)
	{
		string key = "SM_NAME_" + (((int)city - 1).ToString());
		return SELECT_MISSION_VO[key];
	}

	public static string GetCityDisasterVO(eGameType disaster)
	{
		string key = "SM_DISASTER_" + ((int)disaster).ToString();
		if (SELECT_MISSION_VO.ContainsKey(key))
			return SELECT_MISSION_VO[key];
		else
		{
			UnityEngine.Debug.LogError("There is no VO for this GameType: " + disaster);
			// Returns null here, unlike the empty string most guarded getters return, so callers
			// must check for null.
			return null;
		}
	}

	public static string GetCityProgressVO(bool newStatus)
	{
		// A false argument builds "CS_MISSION", which is not in the table, so an error is logged
		// and an empty string is returned.
		string key = "CS_" + (newStatus ? "CITY" : "MISSION");
		if (CITY_STATUS_VO.ContainsKey(key))
			return CITY_STATUS_VO[key];
		UnityEngine.Debug.LogError("Could not find city status VO " + key);
		return string.Empty;
	}

	public static string GetCityCompleteVO(eLevel city)
	{
		string key = "CS_CLEAR_" + (((int)city - 1)).ToString();
		return CITY_STATUS_VO[key];
	}

	public static string GetWorldCompleteVO()
	{
		string key = "CS_CLEAR";
		return CITY_STATUS_VO[key];
	}

	public static string GetCodyBotSelectionVO(bool selectionFinished)
	{
		// selectionFinished picks the suffix 2 or 1; a key missing from SELECT_BOTS_VO yields an
		// empty string without logging.
		string key = "SB_" + (selectionFinished ? 2 : 1).ToString();
		if (SELECT_BOTS_VO.ContainsKey(key))
			return SELECT_BOTS_VO[key];
		return string.Empty;
	}

	public static string GetCodyRollOut()
	{
		string key = "SB_ROLLOUT";
		return SELECT_BOTS_VO[key];
	}

	public static string GetBotSelectionHintVO()
	{
		string key = "SB_HINT";
		return SELECT_BOTS_VO[key];
	}

	public static string GetBotSelectionLockedVO(eCharacters bot = eCharacters.NONE)
	{
		// The default NONE builds its key from NONE's integer value; only values 0 to 7 have
		// entries, and any other value throws.
		string key = "SB_LOCKED_" + ((int)bot).ToString();
		return SELECT_BOTS_VO[key];
	}

	public static string GetBotSelectionVO(eCharacters bot)
	{
		string key = "BS_" + ((int)bot).ToString();
		return BOT_SELECTION_VO[key];
	}

	public static string GetMissionEndVO(eGameType disaster, eLevel city = eLevel.NONE)
	{
		string key = "ME_";

		// A RESCUE_STRAGGLERS mission with no city falls through to the game-type number; for
		// example, a game type whose integer is 7 gives "ME_7" and MISSION_DONE_DEFUSE.
		if (disaster == eGameType.RESCUE_STRAGGLERS && city != eLevel.NONE)
			key = "ME_CITY_" + (((int)city - 1).ToString());
		else
			key += ((int)disaster).ToString();

		if (MISSION_END_VO.ContainsKey(key))
			return MISSION_END_VO[key];
		else
		{
			// Logs and returns null instead of throwing, so a missing line does not stop the
			// mission end flow.
			UnityEngine.Debug.LogError("This mission end voiceover is missing: " + key);
			return null;
		}
	}

	public static string GetBotPowerUpVO(eCharacters bot)
	{
		string key = "BPU_" + ((int)bot).ToString();
		return BOT_POWER_UP_VO[key];
	}

	public static string GetBotObstacleVO(eCharacters bot)
	{
		string key = "BO_" + ((int)bot).ToString();
		return BOT_OBSTACLE_VO[key];
	}

	public static string GetBotCivilianVO(eCharacters bot)
	{
		string key = "BC_" + ((int)bot).ToString();
		return BOT_CIVILIAN_VO[key];
	}

	public static string GetCatchOutroVo(eCharacters bot) // Return the proper dialog depending on the bot of the player
	{
		// Example: bot 1 finds "BO_1" in BOT_OUTRO_VO and returns MOROCCO_ESCAPE_HEATWAVE; bot 2
		// misses and gets PORTAL_OUT_BLADES from BOT_OUTRO_CODY_VO; a bot outside 1 to 7 throws in
		// the second lookup.
		string key = "BO_" + ((int)bot).ToString();
		if (BOT_OUTRO_VO.ContainsKey(key))
			return BOT_OUTRO_VO[key];
		return BOT_OUTRO_CODY_VO[key];
	}

	public static string GetBotOutroVO(eCharacters bot)
	{
		string key = "BO_" + ((int)bot).ToString();
		// Reads only the Cody table, so bot 1 gets OUTRO_HEATWAVE here rather than the Morocco
		// line GetCatchOutroVo returns.
		return BOT_OUTRO_CODY_VO[key];
	}

	public static string GetBotPortalInVO(eCharacters bot)
	{
		string key = "BO_" + ((int)bot).ToString();
		return BOT_PORTAL_IN_VO[key];
	}

	public static string GetMissionCivilianHintVO()
	{
		string key = "MH_CIVILIAN";
		return MISSION_HINT_VO[key];
	}

	public static string GetMissionDisasterHintVO(eLevel city)
	{
		string key = "MH_RESCUE_" + (((int)city - 1).ToString());
		return MISSION_HINT_VO[key];
	}

	public static string GetMissionVehicleHintVO()
	{
		string key = "MH_VEHICLE";
		return MISSION_HINT_VO[key];
	}

	public static string GetMissionHintVO(eObstacleHeight obstacleHeight = eObstacleHeight.NONE)
	{
		// Example: a height whose integer is 4 gives "MH_4" and HINT_CHANGE_LANE; a missing key
		// logs a warning, not an error, and returns an empty string.
		string key =  "MH_" + ((int)obstacleHeight).ToString();

		if (!MISSION_HINT_VO.ContainsKey(key))
		{
			UnityEngine.Debug.LogWarning("Cannot play VO " + key + " : VO doesn't exist or is not present in the MISSION_HINT_VO Dictionary");
			return string.Empty;
		}
		return MISSION_HINT_VO[key];
	}

	public static string GetMissionIntroVO(eGameType disaster, eLevel city)
	{
		string key = "MIC_DISASTER_";
		// RESCUE_STRAGGLERS always takes the city path with no NONE check, so a city without an
		// entry throws at the lookup below.
		if (disaster == eGameType.RESCUE_STRAGGLERS)
			key = "MIC_DISASTER_CITY_" + (((int)city - 1).ToString());
		else
			key += ((int)disaster).ToString();
		return MISSION_INFO_CODY_VO[key];
	}

	public static string GetGameOverVO()
	{
		string key = "MIC_GAMEOVER";
		return MISSION_INFO_CODY_VO[key];
	}

	public static string GetFTUXIntroVO()
	{
		string key = "FTUX_WELCOME";
		return FTUX_VO[key];
	}

	public static string GetFTUXEnergonVO(int step)
	{
		// The step integer is appended as is; a missing key logs an error and returns an empty
		// string.
		string key = "ENERGON_" + step.ToString();
		if (FTUX_VO.ContainsKey(key))
			return FTUX_VO[key];
		UnityEngine.Debug.LogErrorFormat("Could not find hint VO for FTUX ENERGON_{0}", step);
		return string.Empty;
	}
	
	public static string GetFTUXDinoBotVO(int step)
	{
		string key = "DINO_" + step.ToString();
		if (FTUX_VO.ContainsKey(key))
			return FTUX_VO[key];
		UnityEngine.Debug.LogErrorFormat("Could not find hint VO for FTUX DINO_{0}", step);
		return string.Empty;
	}

	public static string GetFTUXStepHintVO(eFtuxStep step)
	{
		// Keyed by the enum directly, so no string is built; absent steps return an empty string
		// without logging.
		if (FTUX_VO_BY_STEP.ContainsKey(step))
			return FTUX_VO_BY_STEP[step];

		return string.Empty;
	}

	public static string GetFTUXCompletedStepHintVO(eFtuxStep step)
	{
		if (FTUX_STEP_COMPLETED_VO_BY_STEP.ContainsKey(step))
			return FTUX_STEP_COMPLETED_VO_BY_STEP[step];

		return string.Empty;
	}

	public static string GetDisasterMachineVO()
	{
		// "DM_HINT" is not in DISASTER_MACHINE_VO, so this call logs an error and returns an
		// empty string.
		string key = "DM_HINT";
		if (DISASTER_MACHINE_VO.ContainsKey(key))
			return DISASTER_MACHINE_VO[key];
		UnityEngine.Debug.LogError("Could not find disaster machine VO " + key);
		return string.Empty;
	}

	public static string GetDisasterMachineFinishVO()
	{
		// Indexed directly because DM_DONE is the one entry the table holds.
		string key = "DM_DONE";
		return DISASTER_MACHINE_VO[key];
	}
}
