/*
 * Tracks story progress for four cities, each held as a CityStatus built from saved mission
 * indexes and unlock flags. Init loads the hard-mode and new-game-plus flags and must run before
 * any status query, since those queries index m_CityStatuses and throw when a city is missing.
 * Methods that change progress write through SaveManager and then call InitCityStatuses, which
 * rebuilds all four entries from the saves instead of editing them in place. Forced game type,
 * level, difficulty and character count are separate values that the ChangedForced methods step
 * through in fixed cycles.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class DisasterManager : SingletonComponent<DisasterManager>
{
	/// <summary>
	/// A city's successor qualifies for unlocking once that city's mission index is greater than
	/// this, so 5 or more; CheckUnlockedStatus and IsCityUnlocked both use it.
	/// </summary>
	private const int MORBOT_KING_MISSION_INDEX = 4;
	
	[SerializeField]
	protected CurrentLevelData m_CurrentLevelData;
	public CurrentLevelData CurrentLevelData {
		get { return m_CurrentLevelData; }
	}
	
	/// <summary>
	/// After InitCityStatuses this holds exactly the four cities. It is cleared and refilled on
	/// every rebuild, so instances fetched earlier with returnCopy false are no longer the stored
	/// ones.
	/// </summary>
	protected Dictionary<GameEnums.eLevel, CityStatus> m_CityStatuses = new Dictionary<GameEnums.eLevel, CityStatus>();
	
	protected bool m_InfiniteMode;
	protected bool m_UseForcedValues;
	
	protected int m_CurrentLevelDeathCount = 0;

	protected bool m_HardModeActive;
	protected bool m_NewGamePlusUnlocked;

	protected GameEnums.eGameType m_ForceGameType = GameEnums.eGameType.EVACUATE_CITY;
	public GameEnums.eGameType ForcedGameType {
		get { return m_ForceGameType; }
		set { m_ForceGameType = value; }
	}
	protected GameEnums.eLevel m_ForceLevelType = GameEnums.eLevel.GRIFFIN_ROCK;
	public GameEnums.eLevel ForceLevelType {
		get { return m_ForceLevelType; }
		set { m_ForceLevelType = value; }
	}
	protected GameEnums.eDifficulty m_ForcedDifficulty = GameEnums.eDifficulty.NONE;
	public GameEnums.eDifficulty ForcedDifficulty {
		get { return m_ForcedDifficulty; }
		set { m_ForcedDifficulty = value; }
	}

	protected int m_ForcedCharacterCount = 2;
	public int ForcedCharacterCount {
		get { return m_ForcedCharacterCount; }
		set { m_ForcedCharacterCount = value; }
	}

	public bool InfiniteMode {
		get { return m_InfiniteMode; }
		set { m_InfiniteMode = value; }
	}
	
	public bool UseForcedValues {
		get { return m_UseForcedValues; }
		set { m_UseForcedValues = value; }
	}

	public int CurrentLevelDeathCount
	{
		get { return m_CurrentLevelDeathCount; }
		set { m_CurrentLevelDeathCount = value; }
	}

	/// <summary>
	/// The setter only changes memory and rebuilds the statuses; it does not save the flag, unlike
	/// UnlockNewGamePlus.
	/// </summary>
	public bool HardModeActive {
		get { return m_HardModeActive; }
		set { 
			m_HardModeActive = value; 
			InitCityStatuses();
		}
	}

	/// <summary>
	/// The rebuild matters here because IsCityUnlocked takes a different branch when this flag is
	/// set.
	/// </summary>
	public bool IsNewGamePlusUnlocked {
		get { return m_NewGamePlusUnlocked; }
		set { 
			m_NewGamePlusUnlocked = value; 
			InitCityStatuses();
		}
	}

	/// <summary>
	/// Kept in memory only; AddIdToVideoPlayed does not check for duplicates.
	/// </summary>
	protected List<string> m_PlayedVideoIds = new List<string>();
	
	
	public void Init()
	{
		// Both flags are loaded before the rebuild so that IsCityUnlocked sees the saved
		// new-game-plus state.
		m_HardModeActive = SaveManager.Instance.Load("HardModeActive", false);
		m_NewGamePlusUnlocked = SaveManager.Instance.Load("NewGamePlusUnlocked", false);

		InitCityStatuses();
	}
	
	
	/// <summary>
	/// By default returns a new CityStatus with the five fields copied, so callers can change it
	/// without touching the stored entry. With returnCopy false the stored instance is returned,
	/// and edits to it affect later queries until the next rebuild.
	/// </summary>
	public CityStatus GetCityStatus(GameEnums.eLevel cityType, bool returnCopy = true)
	{
		if(!returnCopy) {
			return m_CityStatuses[cityType];
		}

		CityStatus tempCityStatus = new CityStatus(
			m_CityStatuses[cityType].m_CityType,
			m_CityStatuses[cityType].m_CurrentMissionIndex,
			m_CityStatuses[cityType].m_CityState,
			m_CityStatuses[cityType].m_CurrentMissionType,
			m_CityStatuses[cityType].m_IsUnlocked
			);
		return tempCityStatus;
	}
	
	public void CompleteCurrentLevel()
	{
		// Advances the city of the current level. For example, index 7 becomes 8, while 8 would
		// become 9 and be clamped back to 8, the highest index.
		m_CityStatuses[m_CurrentLevelData.CityType].m_CurrentMissionIndex ++;

		if(m_CityStatuses[m_CurrentLevelData.CityType].m_CurrentMissionIndex >= 8) {
			m_CityStatuses[m_CurrentLevelData.CityType].m_CurrentMissionIndex = 8;
		}
		
		// Saved before the rebuild, because InitCityStatuses reloads the index from SaveManager
		// and would otherwise drop the increment.
		SaveCityCurrentMissionIndex(m_CityStatuses[m_CurrentLevelData.CityType]);
		
		InitCityStatuses();
	}
	
	
	public bool IsCurrentLevelCompleted()
	{
		// 8 is the cap that CompleteCurrentLevel clamps to, meaning every mission of the city is
		// done.
		return (m_CityStatuses[m_CurrentLevelData.CityType].m_CurrentMissionIndex == 8);
	}
	
	/// <summary>
	/// A completed city is never also counted as at its last mission. The result is true only for
	/// three completed cities plus one at its last mission.
	/// </summary>
	public bool IsCompletingLastMission()
	{
		int completedCount = 0;
		int lastMissionCount = 0;
		foreach(CityStatus currentStatus in m_CityStatuses.Values) {
			if(currentStatus.IsCompleted){
				completedCount ++;
			} else if (currentStatus.AtLastMission) {
				lastMissionCount ++;
			}
		}

		return (completedCount == 3 && lastMissionCount == 1);
	}

	/// <summary>
	/// Paid users always get false. Otherwise the result is true only when progression is blocked
	/// in all four cities, checked in order and stopping at the first that is not blocked.
	/// </summary>
	public bool IsFreeGameCompleted()
	{
		if(GenericFunctions.IsPaidUser())
		{
			return false;
		}

		if(!isProgressionBlock(GameEnums.eLevel.GRIFFIN_ROCK))
		{
			return false;
		}

		if(!isProgressionBlock(GameEnums.eLevel.SEAWEED_TOWN))
		{
			return false;
		}

		if(!isProgressionBlock(GameEnums.eLevel.FROSTBURG))
		{
			return false;
		}

		if(!isProgressionBlock(GameEnums.eLevel.TECHNOPOLIS))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A city at index 7 or more never blocks. Below that, a locked city blocks, and an unlocked
	/// one blocks when its current mission needs more bots than are available: 3 needed with 2
	/// available blocks, 2 with 2 does not.
	/// </summary>
	public bool isProgressionBlock(GameEnums.eLevel cityType)
	{
		if(m_CityStatuses[cityType].m_CurrentMissionIndex >= 7)
		{
			return false;
		}

		// IsCityUnlocked may read another city's entry, so the dictionary must already be filled.
		bool cityUnlocked = IsCityUnlocked(cityType);
		bool cityBotsBlocks = (GenericFunctions.GetNumberOfBotsPerMission(cityType, m_CityStatuses[cityType].m_CurrentMissionIndex) > GenericFunctions.GetNumberOfBotsAvailable());
		return !cityUnlocked || (cityUnlocked && cityBotsBlocks);
	}
	
	/// <summary>
	/// Returns the saved progress keys to fresh-game values and then rebuilds. All mission indexes
	/// go to 0, the three later cities are locked, only Griffin Rock's beam is on and no banners
	/// are rewarded.
	/// </summary>
	public void ResetGameData()
	{
		ProgressionTracker.ResetLevelDifficultyProgression();
		
		// The in-memory flags are cleared too, so the final rebuild uses the unlock rules for new
		// game plus being off.
		m_HardModeActive = false;
		m_NewGamePlusUnlocked = false;
		SaveManager.Instance.Save(GameEnums.eLevel.GRIFFIN_ROCK.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.SEAWEED_TOWN.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.FROSTBURG.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.TECHNOPOLIS.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save("SeaweedTownUnlocked", false);
		SaveManager.Instance.Save("FrostburgUnlocked", false);
		SaveManager.Instance.Save("TechnopolisUnlocked", false);
		SaveManager.Instance.Save("TrainingWheelModeActivated", false);
		SaveManager.Instance.Save("FTUX_Completed", false);
		SaveManager.Instance.Save("FTUX_Replay", true);
		SaveManager.Instance.Save("NewGamePlusUnlocked", false);
		SaveManager.Instance.Save("HardModeActive", false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.SEAWEED_TOWN, false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.FROSTBURG, false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.TECHNOPOLIS, false);
		SaveManager.Instance.Save("GriffinRockBannerRewarded", false);
		SaveManager.Instance.Save("SeaweedTownBannerRewarded", false);
		SaveManager.Instance.Save("FrostburgBannerRewarded", false);
		SaveManager.Instance.Save("TechnopolisBannerRewarded", false);
		InitCityStatuses();
		
	}

	/// <summary>
	/// Reports at most one city that is ready to unlock and saves nothing; UnlockCity does the
	/// saving. Cities are checked in the order Seaweed Town, Frostburg, Technopolis, each needing
	/// its saved flag false and its predecessor past index 4. For example, Griffin Rock at 5 with
	/// SeaweedTownUnlocked false returns SEAWEED_TOWN.
	/// </summary>
	public GameEnums.eLevel CheckUnlockedStatus() {
		int missionSum = 0;

		foreach(KeyValuePair<GameEnums.eLevel, CityStatus> entry in m_CityStatuses) {
			missionSum += entry.Value.m_CurrentMissionIndex;
		}

		// no missions are completed, so don't unlock anything
		if(missionSum == 0) {
			return  GameEnums.eLevel.NONE;
		}

		if(!SaveManager.Instance.Load("SeaweedTownUnlocked", false) && m_CityStatuses[GameEnums.eLevel.GRIFFIN_ROCK].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX) {
			return GameEnums.eLevel.SEAWEED_TOWN;
		}
		if (!SaveManager.Instance.Load("FrostburgUnlocked", false) && m_CityStatuses[GameEnums.eLevel.SEAWEED_TOWN].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX) {
			return GameEnums.eLevel.FROSTBURG;
		}
		if(!SaveManager.Instance.Load("TechnopolisUnlocked", false) && m_CityStatuses[GameEnums.eLevel.FROSTBURG].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX) {
			return GameEnums.eLevel.TECHNOPOLIS;
		}

		return  GameEnums.eLevel.NONE;
	}
	
	/// <summary>
	/// Only writes the saved flag, and other cities are ignored. The cached m_IsUnlocked values
	/// stay as they were until InitCityStatuses runs again.
	/// </summary>
	public void UnlockCity(GameEnums.eLevel cityType)
	{
		switch(cityType)
		{
		case GameEnums.eLevel.SEAWEED_TOWN:
			SaveManager.Instance.Save("SeaweedTownUnlocked", true);
			break;
		case GameEnums.eLevel.FROSTBURG:
			SaveManager.Instance.Save("FrostburgUnlocked", true);
			break;
		case GameEnums.eLevel.TECHNOPOLIS:
			SaveManager.Instance.Save("TechnopolisUnlocked", true);
			break;
		}
	}

	/// <summary>
	/// True only when all four cities are in the BLUE state, which LoadCityStatus takes from
	/// CITY_STATE_PER_INDEX by mission index.
	/// </summary>
	public bool IsWorldComplete()
	{
		bool griffinRock = m_CityStatuses[GameEnums.eLevel.GRIFFIN_ROCK].m_CityState == GameEnums.eCityState.BLUE;
		bool seaweedTown = m_CityStatuses[GameEnums.eLevel.SEAWEED_TOWN].m_CityState == GameEnums.eCityState.BLUE;
		bool frostburg = m_CityStatuses[GameEnums.eLevel.FROSTBURG].m_CityState == GameEnums.eCityState.BLUE;
		bool technopolis = m_CityStatuses[GameEnums.eLevel.TECHNOPOLIS].m_CityState == GameEnums.eCityState.BLUE;

		return (griffinRock && seaweedTown && frostburg && technopolis);
	}

	/// <summary>
	/// A non-NONE argument is set directly. With NONE, the value steps through EVACUATE_CITY,
	/// RESCUE_STRAGGLERS, MORBOT_KING, DISASTER_MACHINE and back, and any other current value is
	/// left as it is.
	/// </summary>
	public void ChangedForcedGameType(GameEnums.eGameType gameType = GameEnums.eGameType.NONE)
	{
		if (gameType != GameEnums.eGameType.NONE) {
			m_ForceGameType = gameType;
		} else if(m_ForceGameType == GameEnums.eGameType.EVACUATE_CITY) {
			m_ForceGameType = GameEnums.eGameType.RESCUE_STRAGGLERS;
		} else if(m_ForceGameType == GameEnums.eGameType.RESCUE_STRAGGLERS) {
			m_ForceGameType = GameEnums.eGameType.MORBOT_KING;
		} else if(m_ForceGameType == GameEnums.eGameType.MORBOT_KING) {
			m_ForceGameType = GameEnums.eGameType.DISASTER_MACHINE;
		} else if(m_ForceGameType == GameEnums.eGameType.DISASTER_MACHINE) {
			m_ForceGameType = GameEnums.eGameType.EVACUATE_CITY;
		}
	}
	
	/// <summary>
	/// Cycles Griffin Rock, Frostburg, Seaweed Town, Technopolis and back; this order differs from
	/// the unlock order used elsewhere.
	/// </summary>
	public void ChangedForcedLevelType()
	{
		if(m_ForceLevelType == GameEnums.eLevel.GRIFFIN_ROCK) {
			m_ForceLevelType = GameEnums.eLevel.FROSTBURG;
		} else if(m_ForceLevelType == GameEnums.eLevel.FROSTBURG) {
			m_ForceLevelType = GameEnums.eLevel.SEAWEED_TOWN;
		} else if(m_ForceLevelType == GameEnums.eLevel.SEAWEED_TOWN) {
			m_ForceLevelType = GameEnums.eLevel.TECHNOPOLIS;
		} else if(m_ForceLevelType == GameEnums.eLevel.TECHNOPOLIS) {
			m_ForceLevelType = GameEnums.eLevel.GRIFFIN_ROCK;
		}
	}
	
	/// <summary>
	/// Steps through the difficulties from BABY_EASY to VERY_HARD, with NONE placed between
	/// VERY_HARD and BABY_EASY.
	/// </summary>
	public void ChangedForcedDifficulty()
	{
		if(m_ForcedDifficulty == GameEnums.eDifficulty.NONE) {
			m_ForcedDifficulty = GameEnums.eDifficulty.BABY_EASY;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.BABY_EASY) {
			m_ForcedDifficulty = GameEnums.eDifficulty.VERY_EASY;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.VERY_EASY) {
			m_ForcedDifficulty = GameEnums.eDifficulty.EASY;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.EASY) {
			m_ForcedDifficulty = GameEnums.eDifficulty.AVERAGE;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.AVERAGE) {
			m_ForcedDifficulty = GameEnums.eDifficulty.HARD;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.HARD) {
			m_ForcedDifficulty = GameEnums.eDifficulty.VERY_HARD;
		} else if(m_ForcedDifficulty == GameEnums.eDifficulty.VERY_HARD) {
			m_ForcedDifficulty = GameEnums.eDifficulty.NONE;
		}
	}
	
	/// <summary>
	/// Wraps within 2 to 5: from 5 the count becomes 6 and is reset to 2.
	/// </summary>
	public void ChangedForcedCharacterCount()
	{
		m_ForcedCharacterCount ++;

		if(m_ForcedCharacterCount > 5) {
			m_ForcedCharacterCount = 2;
		}
	}

	/// <summary>
	/// Starts new game plus. Mission indexes go back to 0, while all cities are saved as unlocked
	/// with their beams on and banners not yet rewarded. The hard-mode choice is both kept in
	/// memory and saved.
	/// </summary>
	public void UnlockNewGamePlus(bool hardMode) {
		ProgressionTracker.ResetLevelDifficultyProgression();
		m_HardModeActive = hardMode;
		Telemetry.Entire_Game_Completed(hardMode ? "Hard" : "Easy");
		// Set in memory before InitCityStatuses so that IsCityUnlocked relies only on the saved
		// unlock flags, which this method sets true.
		m_NewGamePlusUnlocked = true;
		SaveManager.Instance.Save("HardModeActive", hardMode);
		SaveManager.Instance.Save("NewGamePlusUnlocked", true);
		SaveManager.Instance.Save("NewGamePlusNewlyUnlocked", true);
		SaveManager.Instance.Save(GameEnums.eLevel.GRIFFIN_ROCK.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.SEAWEED_TOWN.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.FROSTBURG.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save(GameEnums.eLevel.TECHNOPOLIS.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
		SaveManager.Instance.Save("SeaweedTownUnlocked", true);
		SaveManager.Instance.Save("FrostburgUnlocked", true);
		SaveManager.Instance.Save("TechnopolisUnlocked", true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.SEAWEED_TOWN, true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.FROSTBURG, true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.TECHNOPOLIS, true);
		SaveManager.Instance.Save("GriffinRockBannerRewarded", false);
		SaveManager.Instance.Save("SeaweedTownBannerRewarded", false);
		SaveManager.Instance.Save("FrostburgBannerRewarded", false);
		SaveManager.Instance.Save("TechnopolisBannerRewarded", false);
		InitCityStatuses();
	}

	/// <summary>
	/// Writes saves that place Griffin Rock, Seaweed Town and Frostburg at the finished index 8 and
	/// Technopolis at 7, with all cities unlocked. Only Technopolis has its beam on and its banner
	/// unrewarded. The new-game-plus and hard-mode flags are not changed.
	/// </summary>
	public void ForceToLastMission()
	{
		SaveManager.Instance.Save("NewGamePlusNewlyUnlocked", true);
		SaveManager.Instance.Save(GameEnums.eLevel.GRIFFIN_ROCK.ToString().EnumToAssetName() + "CurrentMissionIndex", 8);
		SaveManager.Instance.Save(GameEnums.eLevel.SEAWEED_TOWN.ToString().EnumToAssetName() + "CurrentMissionIndex", 8);
		SaveManager.Instance.Save(GameEnums.eLevel.FROSTBURG.ToString().EnumToAssetName() + "CurrentMissionIndex", 8);
		SaveManager.Instance.Save(GameEnums.eLevel.TECHNOPOLIS.ToString().EnumToAssetName() + "CurrentMissionIndex", 7);
		SaveManager.Instance.Save("SeaweedTownUnlocked", true);
		SaveManager.Instance.Save("FrostburgUnlocked", true);
		SaveManager.Instance.Save("TechnopolisUnlocked", true);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.GRIFFIN_ROCK, false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.SEAWEED_TOWN, false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.FROSTBURG, false);
		SaveManager.Instance.Save("PlanetBeamStatus" + GameEnums.eLevel.TECHNOPOLIS, true);
		SaveManager.Instance.Save("GriffinRockBannerRewarded", true);
		SaveManager.Instance.Save("SeaweedTownBannerRewarded", true);
		SaveManager.Instance.Save("FrostburgBannerRewarded", true);
		SaveManager.Instance.Save("TechnopolisBannerRewarded", false);
		InitCityStatuses();
	}

	/// <summary>
	/// Linear search through the ids recorded so far.
	/// </summary>
	public bool VideoPlayed(string id) {
		return m_PlayedVideoIds.Contains(id);
	}
	public void AddIdToVideoPlayed(string id) {
		m_PlayedVideoIds.Add(id);
	}
	
	/// <summary>
	/// The order of these Adds matters. With new game plus off, IsCityUnlocked for a city whose
	/// saved flag is true reads its predecessor's entry, which must already be present, so Griffin
	/// Rock comes first and Technopolis last.
	/// </summary>
	public void InitCityStatuses()
	{
		m_CityStatuses.Clear();
		m_CityStatuses.Add(GameEnums.eLevel.GRIFFIN_ROCK, LoadCityStatus(GameEnums.eLevel.GRIFFIN_ROCK));
		m_CityStatuses.Add(GameEnums.eLevel.SEAWEED_TOWN, LoadCityStatus(GameEnums.eLevel.SEAWEED_TOWN));
		m_CityStatuses.Add(GameEnums.eLevel.FROSTBURG, LoadCityStatus(GameEnums.eLevel.FROSTBURG));
		m_CityStatuses.Add(GameEnums.eLevel.TECHNOPOLIS, LoadCityStatus(GameEnums.eLevel.TECHNOPOLIS));
	}
	
	private CityStatus LoadCityStatus(GameEnums.eLevel cityType)
	{
		CityStatus cityStatus = new CityStatus();
		cityStatus.m_CityType = cityType;
		cityStatus.m_CurrentMissionIndex = LoadCityCurrentMissionIndex(cityStatus.m_CityType);
		// The mission index runs from 0 to 8. CITY_STATE_PER_INDEX is read for every value, while
		// mission types are read only for 0 to 7, so a finished city at 8 gets NONE.
		cityStatus.m_CityState = GameConstants.CITY_STATE_PER_INDEX[cityStatus.m_CurrentMissionIndex];
		if(cityStatus.m_CurrentMissionIndex <= 7) {
			cityStatus.m_CurrentMissionType = GameConstants.MISION_TYPES_PER_CITY[cityType][cityStatus.m_CurrentMissionIndex];
		} else {
			cityStatus.m_CurrentMissionType = GameEnums.eGameType.NONE;
		}
		cityStatus.m_IsUnlocked = IsCityUnlocked(cityStatus.m_CityType);
		return cityStatus;
	}
	
	private void SaveAllCityData()
	{
		foreach(KeyValuePair<GameEnums.eLevel, CityStatus> entry in m_CityStatuses)
		{
			SaveCityCurrentMissionIndex(entry.Value);
		}
	}
	
	private void SaveCityCurrentMissionIndex(CityStatus cityStatusToSave)
	{
		// The key is the city name passed through EnumToAssetName followed by CurrentMissionIndex.
		// ResetGameData, UnlockNewGamePlus and ForceToLastMission write this same key directly.
		SaveManager.Instance.Save(cityStatusToSave.m_CityType.ToString().EnumToAssetName() + "CurrentMissionIndex", cityStatusToSave.m_CurrentMissionIndex);
	}
	
	
	private int LoadCityCurrentMissionIndex(GameEnums.eLevel cityType)
	{
		// A city with no saved index starts at 0.
		return SaveManager.Instance.Load(cityType.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);
	}
	
	/// <summary>
	/// Griffin Rock is always unlocked. With new game plus on, other cities depend only on their
	/// saved flag. Otherwise the flag must be true and the predecessor's index greater than 4:
	/// Seaweed Town with its flag saved is locked while Griffin Rock is at 4 and unlocked at 5. Any
	/// other city value returns false.
	/// </summary>
	private bool IsCityUnlocked(GameEnums.eLevel cityType)
	{
		if(m_NewGamePlusUnlocked) {
			switch(cityType)
			{
			case GameEnums.eLevel.GRIFFIN_ROCK:
				return true;
			case GameEnums.eLevel.SEAWEED_TOWN:
				return SaveManager.Instance.Load("SeaweedTownUnlocked", false);
			case GameEnums.eLevel.FROSTBURG:
				return SaveManager.Instance.Load("FrostburgUnlocked", false);
			case GameEnums.eLevel.TECHNOPOLIS:
				return SaveManager.Instance.Load("TechnopolisUnlocked", false);
			}
		} else {
			switch(cityType)
			{
			case GameEnums.eLevel.GRIFFIN_ROCK:
				return true;
			case GameEnums.eLevel.SEAWEED_TOWN:
				return SaveManager.Instance.Load("SeaweedTownUnlocked", false) && m_CityStatuses[GameEnums.eLevel.GRIFFIN_ROCK].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX;
			case GameEnums.eLevel.FROSTBURG:
				return SaveManager.Instance.Load("FrostburgUnlocked", false) && m_CityStatuses[GameEnums.eLevel.SEAWEED_TOWN].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX;
			case GameEnums.eLevel.TECHNOPOLIS:
				return SaveManager.Instance.Load("TechnopolisUnlocked", false) && m_CityStatuses[GameEnums.eLevel.FROSTBURG].m_CurrentMissionIndex > MORBOT_KING_MISSION_INDEX;
			}
		}

		return false;
	}
}
