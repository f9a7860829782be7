/*
 * Holds the UI style settings as an asset: sound clips for buttons and toggles, a few base colors,
 * and a grayscale shader. On Awake and OnEnable, InitializeColors derives the button, alternate
 * button, toggle and grayscale color blocks and the background color from the primary, neutral and
 * disabled colors and the darkening factor. CreateMaterials then builds grayscale materials from
 * the shader using those grayscale colors, which is why InitializeColors has to run first.
 * OnDisable destroys the grayscale material. The static Should* methods let callers test an
 * eStyleMask for each styling category.
 */
using UnityEngine;
using UnityEngine.UI;
using TelraTia.BelnoTra.Extensions;

namespace TelraTia.BelnoTra.Styles
{
	[CreateAssetMenu(
		fileName = "BUIStyleResource",
		menuName = "ScriptableObjects/UI/BUIStyleResource",
		order = 0
	)]
	public class BUIStyleResource : ScriptableObject
	{
		#region Shader Properties

		/// <summary>
		/// Shader property names that UpdateGrayscaleMaterial writes. Each is set only if the
		/// material's shader declares it.
		/// </summary>
		private static class PropertyNames
		{
			public const string GRAYSCALE_BASE_COLOR = "_GrayscaleBaseColor";
			public const string GRAYSCALE_HIGHLIGHT_COLOR = "_GrayscaleHighlightColor";
			public const string GRAYSCALE_OUTLINE_COLOR = "_GrayscaleOutlineColor";
		}

		#endregion // Shader Properties
		//---------------------------------------------------------------------
		#region Shader Keywords

		private static class ShaderKeywords
		{
			/// <summary>
			/// Keywords switched on the created materials. All three are enabled on the base
			/// grayscale material, and USE_UNITY_UI is turned off again on its copy.
			/// </summary>
			public const string USE_GRAYSCALE_COLORING = "USE_GRAYSCALE_COLORING";
			public const string USE_UNITY_UI = "USE_UNITY_UI";
			public const string USE_VERTEX_COLORS = "USE_VERTEX_COLORS";
		}

		#endregion // Shader Keywords
		//---------------------------------------------------------------------
		#region Material Asset Names

		private static class MaterialNames
		{
			public const string GRAYSCALE = "Grayscale";
			public const string GRAYSCALE_ALRILIX = "GrayscaleAlriLix";
		}

		#endregion // Material Asset Names
		//---------------------------------------------------------------------
		#region Styling Types

		public enum eButtonStyle
		{
			DEFAULT,
			ALTERNATE,
		}

		[System.Flags]
		public enum eStyleMask
		{
            /// <summary>
            /// Every bit but the sign bit is set, so each Should* check returns true for Default.
            /// </summary>
            Default = int.MaxValue,
			Background		= (1 << 0),
			SoundEffects	= (1 << 1),
			Text			= (1 << 2),
		}

		#endregion // Styling Types
		//---------------------------------------------------------------------
		#region Default Style Values

		/// <summary>
		/// The default color values for the styling system.
		/// </summary>
		protected static class Defaults
		{
			/// <summary>
			/// These are only field initializers, converted from Color to Color32. Serialized
			/// values loaded for the asset replace them.
			/// </summary>
			public static readonly Color32 BACKGROUND_COLOR = Color.black;
			public static readonly Color32 DISABLED_COLOR = Color.gray;
			public static readonly Color32 NEUTRAL_COLOR = Color.white;
			public static readonly Color32 PRIMARY_COLOR = Color.black;

			public static readonly ColorBlock BUTTON_COLORS = ColorBlock.defaultColorBlock;
			/// <summary>
			/// A default-constructed ColorBlock has every member at zero, unlike defaultColorBlock.
			/// InitializeColors later sets only the four state colors, so the other members keep
			/// their initial or serialized values.
			/// </summary>
			public static readonly ColorBlock BUTTON_TEXT_COLORS = new UnityEngine.UI.ColorBlock();

			public static readonly ColorBlock TOGGLE_BUTTON_COLORS = ColorBlock.defaultColorBlock;
			public static readonly ColorBlock TOGGLE_BUTTON_TEXT_COLORS = new UnityEngine.UI.ColorBlock();
		}

		#endregion // Default Style Values
		//---------------------------------------------------------------------
		#region Fields

		[Header("Style: Button Sound Effects")]
		[SerializeField]
		protected AudioClip m_ButtonPressedSoundEffect;
		[SerializeField]
		protected AudioClip m_ButtonReleasedSoundEffect;

		[Header("Style: Toggle Switch Sound Effects")]
		[SerializeField]
		protected AudioClip m_ToggleSwitchOffSoundEffect;
		[SerializeField]
		protected AudioClip m_ToggleSwitchOnSoundEffect;

		/// <summary>
		/// Both material fields are hidden in the inspector because CreateMaterials replaces them
		/// at runtime whenever a shader is assigned.
		/// </summary>
		[Header("Style: Greyscale")]
		[SerializeField, HideInInspector]
		protected Material m_GrayscaleAlriLixMaterial;
		[SerializeField, HideInInspector]
		protected Material m_GrayscaleMaterial;
		[SerializeField]
		protected Shader m_GrayscaleShader;

		[Header("Style: Common Colors")]
		[SerializeField]
		protected Color32 m_PrimaryColor = Defaults.PRIMARY_COLOR;
		[SerializeField]
		protected Color32 m_NeutralColor = Defaults.NEUTRAL_COLOR;
		[SerializeField]
		protected Color32 m_DisabledColor = Defaults.DISABLED_COLOR;
		/// <summary>
		/// Range 0 to 2. InitializeColors applies the full factor for the shade used as pressed and
		/// outline color, and half of it for the shade named darkest.
		/// </summary>
		[SerializeField, Range(0.0f, 2.0f)]
		protected float m_DarkeningFactor = 0.5f;

		/// <summary>
		/// InitializeColors overwrites this with the primary color, so a serialized value does not
		/// last past Awake or OnEnable.
		/// </summary>
		[SerializeField, HideInInspector]
		protected Color32 m_BackgroundColor = Defaults.BACKGROUND_COLOR;

		/// <summary>
		/// The hidden color blocks below are rebuilt by InitializeColors from the common colors on
		/// each Awake and OnEnable.
		/// </summary>
		[Header("Style: Button Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ButtonColors = Defaults.BUTTON_COLORS;
		[SerializeField, HideInInspector]
		[Header("Style: Button Text Colors")]
		protected ColorBlock m_ButtonTextColors = Defaults.BUTTON_TEXT_COLORS;

		[Header("Style: Alternate Button Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_AlternateButtonColors = Defaults.BUTTON_COLORS;
		[SerializeField, HideInInspector]
		protected ColorBlock m_AlternateButtonTextColors = Defaults.BUTTON_TEXT_COLORS;

		[Header("Style: Toggle Button Colors")]
		[SerializeField, HideInInspector]
		protected ColorBlock m_ToggleButtonColors = Defaults.TOGGLE_BUTTON_COLORS;
		[SerializeField, HideInInspector]
		[Header("Style: Toggle Button Text Colors")]
		protected ColorBlock m_ToggleButtonTextColors = Defaults.TOGGLE_BUTTON_TEXT_COLORS;

		/// <summary>
		/// Base, highlight and outline colors that CreateMaterials pushes into the grayscale
		/// material's shader properties.
		/// </summary>
		[SerializeField, HideInInspector]
		protected GrayscaleColorBlock m_GrayscaleColors = GrayscaleColorBlock.DefaultColorBlock;

		#endregion // Fields
		//---------------------------------------------------------------------
		#region Properties

		//  Sound Effects Properties

		public AudioClip ButtonPressedSoundEffect
		{
			get { return m_ButtonPressedSoundEffect; }
		}

		public AudioClip ButtonReleasedSoundEffect
		{
			get { return m_ButtonReleasedSoundEffect; }
		}

		public AudioClip ToggleSwitchOffSoundEffect
		{
			get { return m_ToggleSwitchOffSoundEffect; }
		}

		public AudioClip ToggleSwitchOnSoundEffect
		{
			get { return m_ToggleSwitchOnSoundEffect; }
		}

		public Color32 BackgroundColor
		{
			get { return m_BackgroundColor; }
		}

		public Color32 NeutralColor
		{
			get { return m_NeutralColor; }
		}

		public Color32 PrimaryColor
		{
			get { return m_PrimaryColor; }
		}

		public ColorBlock AlternateButtonColors
		{
			get { return m_AlternateButtonColors; }
		}

		public ColorBlock AlternateButtonTextColors
		{
			get { return m_AlternateButtonTextColors; }
		}

		public ColorBlock ButtonColors
		{
			get { return m_ButtonColors; }
		}

		public ColorBlock ButtonTextColors
		{
			get { return m_ButtonTextColors; }
		}

		public ColorBlock ToggleButtonColors
		{
			get { return m_ToggleButtonColors; }
		}

		public ColorBlock ToggleButtonTextColors
		{
			get { return m_ToggleButtonTextColors; }
		}

		public Material GrayscaleAlriLixMaterial
		{
			get { return m_GrayscaleAlriLixMaterial; }
		}

		public Material GrayscaleMaterial
		{
			get { return m_GrayscaleMaterial; }
		}

		#endregion // Properties
		//---------------------------------------------------------------------
		#region Native Methods

		private void Awake()
		{
			// Colors are derived before the materials are made, since CreateMaterials copies
			// m_GrayscaleColors into the new material.
			InitializeColors();
			CreateMaterials();
		}

		private void OnDisable()
		{
			DestroyMaterials();
		}

		private void OnEnable()
		{
			// Repeats the Awake setup, so changes to the common colors are derived again each time
			// the asset is enabled.
			InitializeColors();
			CreateMaterials();
		}

		#endregion // Native Methods
		//---------------------------------------------------------------------
		#region Static Methods

		public static bool ShouldStyleBackground(eStyleMask mask)
		{
			// For a mask of Background | Text, this returns true, ShouldStyleText returns true and
			// ShouldStyleSoundEffects returns false.
			return (mask & eStyleMask.Background) == eStyleMask.Background;
		}

		public static bool ShouldStyleSoundEffects(eStyleMask mask)
		{
			return (mask & eStyleMask.SoundEffects) == eStyleMask.SoundEffects;
		}

		public static bool ShouldStyleText(eStyleMask mask)
		{
			return (mask & eStyleMask.Text) == eStyleMask.Text;
		}

		#endregion // Static Methods
		//---------------------------------------------------------------------
		#region Private Methods

		protected virtual void InitializeColors()
		{
			// Each shade starts from the primary color. Darkest uses half the darkening factor,
			// normal uses the full factor, and white lightens by 0.5. With the default factor of
			// 0.5, the two darkening amounts are 0.25 and 0.5.
			var darkest = (Color)m_PrimaryColor;
			darkest = darkest.Darken(m_DarkeningFactor * 0.5f);

			var normal = (Color)m_PrimaryColor;
			normal = normal.Darken(m_DarkeningFactor);

			var white = (Color)m_PrimaryColor;
			white = white.Lighten(0.5f);

			// Alternate buttons highlight with the lightened shade, while the standard and toggle
			// blocks below highlight with darkest.
			m_AlternateButtonColors.disabledColor = m_DisabledColor;
			m_AlternateButtonColors.highlightedColor = white;
			m_AlternateButtonColors.normalColor = m_NeutralColor;
			m_AlternateButtonColors.pressedColor = normal;

			m_AlternateButtonTextColors.disabledColor = m_DisabledColor;
			m_AlternateButtonTextColors.highlightedColor = white;
			m_AlternateButtonTextColors.normalColor = m_NeutralColor;
			m_AlternateButtonTextColors.pressedColor = normal;

			m_ButtonColors.disabledColor = m_DisabledColor;
			m_ButtonColors.highlightedColor = darkest;
			m_ButtonColors.normalColor = m_NeutralColor;
			m_ButtonColors.pressedColor = normal;

			// Text colors contrast with the matching button colors: darkest text on the neutral
			// normal background, and neutral text when highlighted or pressed.
			m_ButtonTextColors.disabledColor = m_DisabledColor;
			m_ButtonTextColors.highlightedColor = m_NeutralColor;
			m_ButtonTextColors.normalColor = darkest;
			m_ButtonTextColors.pressedColor = m_NeutralColor;

			m_ToggleButtonColors.disabledColor = m_DisabledColor;
			m_ToggleButtonColors.highlightedColor = darkest;
			m_ToggleButtonColors.normalColor = m_NeutralColor;
			m_ToggleButtonColors.pressedColor = normal;

			m_ToggleButtonTextColors.disabledColor = m_DisabledColor;
			m_ToggleButtonTextColors.highlightedColor = m_NeutralColor;
			m_ToggleButtonTextColors.normalColor = darkest;
			m_ToggleButtonTextColors.pressedColor = m_NeutralColor;

			// These values reach the grayscale shader through UpdateGrayscaleMaterial in
			// CreateMaterials.
			m_GrayscaleColors.BaseColor = m_PrimaryColor;
			m_GrayscaleColors.HighlightColor = m_NeutralColor;
			m_GrayscaleColors.OutlineColor = normal;

			m_BackgroundColor = m_PrimaryColor;
		}

		private static void UpdateGrayscaleMaterial(Material material, GrayscaleColorBlock colors)
		{
			if (material != null)
			{
				// The HasProperty guards let the same update run on a material whose shader lacks
				// some of these properties.
				if (material.HasProperty(PropertyNames.GRAYSCALE_BASE_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_BASE_COLOR, colors.BaseColor);
				}

				if (material.HasProperty(PropertyNames.GRAYSCALE_HIGHLIGHT_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_HIGHLIGHT_COLOR, colors.HighlightColor);
				}

				if (material.HasProperty(PropertyNames.GRAYSCALE_OUTLINE_COLOR))
				{
					material.SetColor(PropertyNames.GRAYSCALE_OUTLINE_COLOR, colors.OutlineColor);
				}
			}
		}

		private void CreateMaterials()
		{
			// Without a shader, no materials are built and both material fields keep their current
			// values.
			if (m_GrayscaleShader != null)
			{
				m_GrayscaleMaterial = new Material(m_GrayscaleShader);
				m_GrayscaleMaterial.name = MaterialNames.GRAYSCALE;
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_GRAYSCALE_COLORING);
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_UNITY_UI);
				m_GrayscaleMaterial.EnableKeyword(ShaderKeywords.USE_VERTEX_COLORS);
				UpdateGrayscaleMaterial(m_GrayscaleMaterial, m_GrayscaleColors);

				// Instantiate copies the keywords and colors already applied, so the copy differs
				// only in its name and in having USE_UNITY_UI turned off.
				m_GrayscaleAlriLixMaterial = Material.Instantiate(m_GrayscaleMaterial);
				m_GrayscaleAlriLixMaterial.name = MaterialNames.GRAYSCALE_ALRILIX;
				m_GrayscaleAlriLixMaterial.DisableKeyword(ShaderKeywords.USE_UNITY_UI);
			}
		}

		private void DestroyMaterials()
		{
			if (m_GrayscaleMaterial != null)
			{
				m_GrayscaleMaterial.SafeDestroy();
			}
		}

		#endregion // Private Methods
	}
}
