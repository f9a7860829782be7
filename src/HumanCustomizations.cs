/*
 * Maps each theme (Male, Female) to body-part anchor transforms on a puppet. EditorInit finds
 * GameObjects by the names in the two static tables and stores them in serialized lists. At run
 * time, Init turns those lists into dictionaries, and GetAnchor looks an anchor up by theme and
 * part. Init must run before GetAnchor, and EditorInit must have filled the data beforehand.
 */
using UnityEngine;
using System.Collections.Generic;
public class HumanCustomizations : MonoBehaviour{
	public enum ePuppetAnchor {
		HEAD,
		RIGHT_ARM,
		LEFT_ARM,
		RIGHT_LOW_ARM,
		LEFT_LOW_ARM,
		RIGHT_UPPER_LEG,
		LEFT_UPPER_LEG,
		RIGHT_LOW_LEG,
		LEFT_LOW_LEG,
		RIGHT_FOOT,
		LEFT_FOOT,
		TORSO,
		HIPS
	}
	/// <summary>
	/// The values are GameObject names passed to GameObject.Find. Hips and leg names are the same
	/// in both tables, while head, torso and arm names differ.
	/// </summary>
	protected static readonly Dictionary<ePuppetAnchor, string> MALE_ANCHORS = new Dictionary<ePuppetAnchor, string> (){
		{ePuppetAnchor.HEAD, "Male_Head_child"},
		{ePuppetAnchor.TORSO, "Male_Torso_Gray_child"},
		{ePuppetAnchor.RIGHT_ARM, "Male_RightArm02"},
		{ePuppetAnchor.LEFT_ARM, "Male_LeftArm02"},
		{ePuppetAnchor.RIGHT_LOW_ARM, "Male_RightLowArm_child"},
		{ePuppetAnchor.LEFT_LOW_ARM, "Male_LeftLowArm_child"},
		{ePuppetAnchor.HIPS, "Hips_child"},
		{ePuppetAnchor.RIGHT_UPPER_LEG, "RightLeg_child"},
		{ePuppetAnchor.LEFT_UPPER_LEG, "LeftLeg_child"},
		{ePuppetAnchor.RIGHT_LOW_LEG, "RightLowLeg_child"},
		{ePuppetAnchor.LEFT_LOW_LEG, "LeftLowLeg_child"},
		{ePuppetAnchor.RIGHT_FOOT, "RightFoot_child"},
		{ePuppetAnchor.LEFT_FOOT, "LeftFoot_child"}
	};
	protected static readonly Dictionary<ePuppetAnchor, string> FEMALE_ANCHORS = new Dictionary<ePuppetAnchor, string>() {
		{ePuppetAnchor.HEAD, "Fem_Head_child"},
		{ePuppetAnchor.TORSO, "Fem_Torso01_Gray_child"},
		{ePuppetAnchor.RIGHT_ARM, "Fem_RightArm01_Gray"},
		{ePuppetAnchor.LEFT_ARM, "Fem_LeftArm01_Gray"},
		{ePuppetAnchor.RIGHT_LOW_ARM, "Fem_RightLowArm01_child"},
		{ePuppetAnchor.LEFT_LOW_ARM, "Fem_LeftLowArm01_child"},
		{ePuppetAnchor.HIPS, "Hips_child"},
		{ePuppetAnchor.RIGHT_UPPER_LEG, "RightLeg_child"},
		{ePuppetAnchor.LEFT_UPPER_LEG, "LeftLeg_child"},
		{ePuppetAnchor.RIGHT_LOW_LEG, "RightLowLeg_child"},
		{ePuppetAnchor.LEFT_LOW_LEG, "LeftLowLeg_child"},
		{ePuppetAnchor.RIGHT_FOOT, "RightFoot_child"},
		{ePuppetAnchor.LEFT_FOOT, "LeftFoot_child"}
	};
	[System.Serializable]
	public class AnchorObject{
		[SerializeField]
		protected ePuppetAnchor m_AnchorID;
		public ePuppetAnchor AnchorID{
			get{ return m_AnchorID; }
			set{ m_AnchorID = value; }
		}
		[SerializeField]
		protected Transform m_AnchorTransform;
		public Transform AnchorTransform{
			get{ return m_AnchorTransform; }
			set{ m_AnchorTransform = value; }
		}

	}
	[System.Serializable]
	public class AnchorData{
		[SerializeField]
		protected HumanBuilder.eThemeKeys m_Key;
		public HumanBuilder.eThemeKeys Key{
			get{ return m_Key; }
			set{ m_Key = value; }
		}
		[SerializeField]
		[ReadOnly]
		protected List<AnchorObject> m_AnchorList = new List<AnchorObject> ();

		/// <summary>
		/// A Dictionary is not serialized by Unity, so it is empty at run time until Initialize
		/// rebuilds it from the serialized list.
		/// </summary>
		protected Dictionary<ePuppetAnchor, Transform> m_Anchors = new Dictionary<ePuppetAnchor, Transform> ();
		public void Initialize(){
			m_Anchors.Clear ();
			// Dictionary.Add throws if two list entries share an AnchorID.
			for (int i = 0; i < m_AnchorList.Count; i++) {
				m_Anchors.Add (m_AnchorList[i].AnchorID, m_AnchorList [i].AnchorTransform);
			}
		}
		public void AddToAnchorList(AnchorObject anchorObject){
			m_AnchorList.Add (anchorObject);
		}
		public Transform GetAnchor(ePuppetAnchor anchor){
			// Throws KeyNotFoundException for a part that was not found during EditorInit, because
			// missing parts are skipped and not stored as null.
			return m_Anchors [anchor];
		}
	}
	[SerializeField]
	protected List<AnchorData> m_Data = new List<AnchorData> ();

	protected Dictionary<HumanBuilder.eThemeKeys, AnchorData> m_DataDictionary = new Dictionary<HumanBuilder.eThemeKeys, AnchorData>();
	public void EditorInit(){
		// Clears the existing data first, so calling it again rebuilds the two entries instead of
		// adding more.
		m_Data.Clear ();
		AnchorData maleData = new AnchorData ();
		maleData.Key = HumanBuilder.eThemeKeys.Male;
		BuildAnchorData (maleData, MALE_ANCHORS);
		AnchorData femaleData = new AnchorData ();
		femaleData.Key = HumanBuilder.eThemeKeys.Female;
		BuildAnchorData (femaleData, FEMALE_ANCHORS);
		m_Data.Add (maleData);
		m_Data.Add (femaleData);
	}
	public void Init(){
		for (int i = 0; i < m_Data.Count; i++) {
			m_Data [i].Initialize ();
			// m_DataDictionary is never cleared, so a second Init call throws on the duplicate
			// theme key.
			m_DataDictionary.Add (m_Data [i].Key, m_Data [i]);
		}
	}
	public Transform GetAnchor(HumanBuilder.eThemeKeys key, ePuppetAnchor anchor){
		return m_DataDictionary [key].GetAnchor (anchor);
	}
	protected void BuildAnchorData(AnchorData data, Dictionary<ePuppetAnchor, string> refDictionary){
		foreach (KeyValuePair<ePuppetAnchor, string> kvp in refDictionary) {
			AnchorObject newObject = new AnchorObject ();
			// GameObject.Find returns only active objects, so an inactive part counts as missing.
			GameObject foundObject = GameObject.Find (kvp.Value);
			Transform tempTransform = foundObject != null ? foundObject.transform : null;
			if (tempTransform != null) {
				newObject.AnchorID = kvp.Key;
				newObject.AnchorTransform = tempTransform;
				data.AddToAnchorList (newObject);
			} else {
				// For example, this logs "Male Themed HEAD Not found !" and leaves that part out
				// of the list.
				Debug.LogError (data.Key + " Themed " + kvp.Key + " Not found !");
			}
		}
	}
}
