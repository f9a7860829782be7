/*
 * Builds a mission from JSON text. The text is decoded into nested Hashtable and ArrayList
 * objects, and each entry of the m_SequenceData array becomes a SequenceData with its difficulty,
 * name and units. The finished list is handed to a new T through SetSequenceData. The private
 * helpers turn the marker "x", in any letter case, into an empty pattern or a NONE height; any
 * other string must name an enum member exactly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class MissionLoader
{
    public static T LoadMission<T>(string jsonString) where T : Mission, new()
    {
        List<SequenceData> seqList = new List<SequenceData>();

        // A missing key reads as null from the Hashtable, so a missing m_SequenceData or
        // m_UnitDatas array fails with a NullReferenceException at its Count, and a value of
        // another JSON type fails the cast.
        Hashtable hash = (Hashtable)MiniJSON.jsonDecode(jsonString);

        ArrayList seqsArray = (ArrayList)hash["m_SequenceData"];
        for (int i = 0, iCount = seqsArray.Count; i < iCount; ++i)
        {
            SequenceData seqData = new SequenceData();

            Hashtable seq = (Hashtable)seqsArray[i];

            // Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name,
            // so the difficulty must be the member's exact name or its number.
            seqData.Difficulty = (GameEnums.eDifficulty)Enum.Parse(typeof(GameEnums.eDifficulty), Convert.ToString(seq["m_Difficulty"]));

            seqData.Name = Convert.ToString(seq["m_Name"]);

            ArrayList unitDataArray = (ArrayList)seq["m_UnitDatas"];
            for (int j = 0, jCount = unitDataArray.Count; j < jCount; ++j)
            {
                UnitData unitData = new UnitData();

                Hashtable unit = (Hashtable)unitDataArray[j];

                // The owning sequence is passed in so the unit can refer back to it, which
                // GetCurrentSegmentName relies on to report a sequence name.
                unitData.Init(
                    seqData, 
                    ParseEnergonPattern(Convert.ToString(unit["m_TopEnergonPatternId"])), 
                    ParseEnergonPattern(Convert.ToString(unit["m_BottomEnergonPatternId"])), 
                    ParseObstacle(Convert.ToString(unit["m_TopObstacleHeight"])),
                    ParseObstacle(Convert.ToString(unit["m_BottomObstacleHeight"])),
                    ParseCivilian(Convert.ToString(unit["m_TopCivilianHeight"])),
                    ParseCivilian(Convert.ToString(unit["m_BottomCivilianHeight"])),
                    ParseHeart(Convert.ToString(unit["m_TopHeartHeight"])),
                    ParseHeart(Convert.ToString(unit["m_BottomHeartHeight"])));

                seqData.AddUnitData(unitData);
            }

            seqList.Add(seqData);
        }

        T mission = new T();
        mission.SetSequenceData(seqList);

        return mission;
    }

    private static string ParseEnergonPattern(string patternData)
    {
        if (patternData.ToLower() == "x")
        {
            return string.Empty;
        }

        return patternData;
    }

    private static GameEnums.eObstacleHeight ParseObstacle(string obstacleData)
    {
        GameEnums.eObstacleHeight obstacleType = GameEnums.eObstacleHeight.NONE;

        // Only "x" means no content; an empty string, which is what a missing key becomes through
        // Convert.ToString, still reaches Enum.Parse and throws.
        if (obstacleData.ToLower() != "x")
        {
            obstacleType = (GameEnums.eObstacleHeight)Enum.Parse(typeof(GameEnums.eObstacleHeight), obstacleData);
        }
        return obstacleType;
    }

    private static GameEnums.eCivilianHeight ParseCivilian(string civilianData)
    {
        GameEnums.eCivilianHeight civilianType = GameEnums.eCivilianHeight.NONE;

        if (civilianData.ToLower() != "x")
        {
            civilianType = (GameEnums.eCivilianHeight)Enum.Parse(typeof(GameEnums.eCivilianHeight), civilianData);
        }

        return civilianType;
    }

    private static GameEnums.eHeartHeight ParseHeart(string heartData)
    {
        GameEnums.eHeartHeight heartType = GameEnums.eHeartHeight.NONE;

        if (heartData.ToLower() != "x")
        {
            heartType = (GameEnums.eHeartHeight)Enum.Parse(typeof(GameEnums.eHeartHeight), heartData);
        }

        return heartType;
    }
}
