/*
 * Holds a sequence's ordered unit data with a cursor: GetNextUnitData returns the entry at the
 * cursor, stamps it with its index and advances, IsCompleted turns true once the cursor reaches
 * the count, and Reset rewinds to the start. Calling GetNextUnitData on a completed sequence
 * throws ArgumentOutOfRangeException, so callers check IsCompleted first.
 */
using System.Collections.Generic;

public class SequenceData
{
    protected int m_CurrentUnitIndex;
    protected GameEnums.eDifficulty m_Difficulty = GameEnums.eDifficulty.AVERAGE;
    protected List<UnitData> m_UnitDatas = new List<UnitData>();
    protected string m_Name = "UNASSIGNED";

    public bool IsCompleted        { get { return m_CurrentUnitIndex >= m_UnitDatas.Count; } }
    public int CurrentUnitIndex { get { return m_CurrentUnitIndex; } }
    public List<UnitData> UnitDatas { get { return m_UnitDatas; } }

    public GameEnums.eDifficulty Difficulty
    {
        get { return m_Difficulty; }
        set { m_Difficulty = value; }
    }

    public string Name
    {
        get { return m_Name; }
        set { m_Name = value; }
    }

    public virtual void Reset()
    {
        m_CurrentUnitIndex = 0;
    }

    public virtual UnitData GetNextUnitData()
    {
        UnitData data = m_UnitDatas[m_CurrentUnitIndex];

        data.UnitIndexInSequence = m_CurrentUnitIndex;
        m_CurrentUnitIndex += 1;

        return data;
    }

    public virtual void AddUnitData(UnitData unitData)
    {
        m_UnitDatas.Add(unitData);
    }
}
