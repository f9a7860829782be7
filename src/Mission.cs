using System.Collections.Generic;

/// <summary>
/// A mission's sequences of track units. The track asks for the next one whenever the current one
/// is used up: sequences of the mission's difficulty come in turn, looping; with none of that
/// difficulty, all of them do.
/// </summary>
public class Mission
{
    #region Members

    protected SequenceData[] m_SequenceData = new SequenceData[0];
    protected GameEnums.eDifficulty m_Difficulty = GameEnums.eDifficulty.NONE;
    protected int m_NextSequenceIndex;

    #endregion

    #region Properties / Accessors

    public SequenceData[] SequenceData
    {
        get { return m_SequenceData; }
    }

    public GameEnums.eDifficulty Difficulty
    {
        get { return m_Difficulty; }
        set { m_Difficulty = value; }
    }

    #endregion

    #region Public Methods

    public virtual void SetSequenceData(List<SequenceData> seqList)
    {
        m_SequenceData = seqList.ToArray();
        m_NextSequenceIndex = 0;
    }

    public virtual SequenceData GetNextSequence()
    {
        int count = m_SequenceData.Length;
        for (int i = 0; i < count; i++)
        {
            int index = (m_NextSequenceIndex + i) % count;
            if (m_SequenceData[index].Difficulty == m_Difficulty)
            {
                m_NextSequenceIndex = (index + 1) % count;
                return m_SequenceData[index];
            }
        }

        SequenceData next = m_SequenceData[m_NextSequenceIndex % count];
        m_NextSequenceIndex = (m_NextSequenceIndex + 1) % count;
        return next;
    }

    #endregion
}
