/*
 * Holds plain data for one unit of a sequence: top and bottom heights for obstacles, civilians and
 * hearts, top and bottom energon pattern ids, a back reference to the owning SequenceData and the
 * unit's index in it. In this class, only the multi-argument Init writes these values. The
 * properties expose them read-only, except the index, which has a setter.
 */
using UnityEngine;

/// <summary>
/// Holds data related to a unit of sequence.
/// </summary>
public class UnitData
{
	//- Fields ---------------------------------------------
	//---------------------
	// SEQUENCE

	protected SequenceData m_SequenceData; // Back pointer.

	// OBSTACLES
	protected GameEnums.eObstacleHeight m_TopObstacleHeight;
	protected GameEnums.eObstacleHeight m_BottomObstacleHeight;

	// ENERGON
	protected string m_TopEnergonPatternId;
	protected string m_BottomEnergonPatternId;

	// CIVILIANS
	protected GameEnums.eCivilianHeight m_TopCivilianHeight;
	protected GameEnums.eCivilianHeight m_BottomCivilianHeight;

	// HEART
	protected GameEnums.eHeartHeight m_TopHeartHeight;
	protected GameEnums.eHeartHeight m_BottomHeartHeight;

	/// <summary>
	/// Neither Init sets this; it stays 0 until a caller assigns UnitIndexInSequence.
	/// </summary>
	protected int m_UnitIndexInSequence;

	/// <summary>
	/// Gets the back pointer to the SequenceData that this unit's in charge of.
	/// </summary>
	public SequenceData SequenceData { get { return m_SequenceData; } }

	/// <summary>
	/// Gets or sets the index of this unit in the sequence.
	/// </summary>
	public int UnitIndexInSequence {
		get { return m_UnitIndexInSequence; }
		set { m_UnitIndexInSequence = value; }
	}

	public GameEnums.eObstacleHeight TopObstacleHeight { get { return m_TopObstacleHeight; } }
	public GameEnums.eObstacleHeight BottomObstacleHeight { get { return m_BottomObstacleHeight; } }
	public string TopEnergonPatternId { get { return m_TopEnergonPatternId; } }
	public string BottomEnergonPatternId { get { return m_BottomEnergonPatternId; } }
	public GameEnums.eCivilianHeight TopCivilianHeight { get { return m_TopCivilianHeight; } }
	public GameEnums.eCivilianHeight BottomCivilianHeight { get { return m_BottomCivilianHeight; } }
	public GameEnums.eHeartHeight TopHeartHeight { get { return m_TopHeartHeight; } }
	public GameEnums.eHeartHeight BottomHeartHeight { get { return m_BottomHeartHeight; } }

	/// <summary>
	/// Does nothing here; the specifications string is ignored unless a subclass overrides this
	/// method.
	/// </summary>
	public virtual void Init(string specifications = "") { }

	/// <summary>
	/// Every argument except sequenceData has a default: null pattern ids and NONE heights. A call
	/// with only the sequence therefore gives a unit that is empty on both sides. Calling it again
	/// overwrites every field except the index.
	/// </summary>
	public virtual void Init(
		SequenceData sequenceData,
		string topEnergonPatternId = null,
		string bottomEnergonPatternId = null,
		GameEnums.eObstacleHeight topObstacleHeight = GameEnums.eObstacleHeight.NONE,
		GameEnums.eObstacleHeight bottomObstacleHeight = GameEnums.eObstacleHeight.NONE,
		GameEnums.eCivilianHeight topCivilianHeight = GameEnums.eCivilianHeight.NONE,
		GameEnums.eCivilianHeight bottomCivilianHeight = GameEnums.eCivilianHeight.NONE,
		GameEnums.eHeartHeight topHeartHeight = GameEnums.eHeartHeight.NONE,
		GameEnums.eHeartHeight bottomHeartHeight = GameEnums.eHeartHeight.NONE
	) {
		
		m_SequenceData = sequenceData;

		// Null ids are stored as given, not replaced by empty strings.
		m_TopEnergonPatternId = topEnergonPatternId;
		m_BottomEnergonPatternId = bottomEnergonPatternId;

		m_TopObstacleHeight = topObstacleHeight;
		m_BottomObstacleHeight = bottomObstacleHeight;

		m_TopCivilianHeight = topCivilianHeight;
		m_BottomCivilianHeight = bottomCivilianHeight;

		m_TopHeartHeight = topHeartHeight;
		m_BottomHeartHeight = bottomHeartHeight;
	}
}
