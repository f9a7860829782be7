using TelraTia.BelnoTra.Extensions;
using TelraTia.Utilities.Attributes;
using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
	/// <summary>
	/// An instance class used for accessing the Style resource throughout the project.
	/// </summary>
	[ResourcePath("UI/BUIStyle")]
	[CreateAssetMenu(
		fileName = "BUIStyle",
		menuName = "ScriptableObjects/UI/BUIStyle"
	)]
	public class BUIStyle : ScriptableSingleton<BUIStyle>
	{
		#region Fields

		/// <summary>
		/// Every style value comes from this resource, so Style returns null if it is left
		/// unassigned in the asset.
		/// </summary>
		[SerializeField]
		private BUIStyleResource m_StyleResource;

		#endregion // Fields
		//---------------------------------------------------------------------
		#region Properties

		public BUIStyleResource Style
		{
			get { return m_StyleResource; }
		}

		#endregion // Properties
	}
}
