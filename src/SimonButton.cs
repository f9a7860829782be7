using UnityEngine;

/// <summary>
/// Specific button for a Simon level. Each button is clickable and hides a sequence of inputs.
/// </summary>
public class SimonButton : UIButton
{
	#region Classes And Enums
	public enum eSimonButtonID
	{
		BLUE = 0,
		YELLOW,
		GREEN,
		PURPLE,
		/// <summary>
		/// Marks the count of real colors, so new colors go before it and loops can stop at it.
		/// </summary>
		END // Keep last
	}
	#endregion

	protected const string OPEN_ANIMATION_NAME = "Open";
	protected const string CLOSE_ANIMATION_NAME = "Close";
	protected const string IDLE_ANIMATION_NAME = "Idle";
	protected const string PRESS_ANIMATION_NAME = "Press";
	protected const string UNPRES_ANIMATION_NAME = "Unpress";
	/// <summary>
	/// Coil idle below shares the name "Idle" with the button idle; they differ only by the
	/// controller that plays them.
	/// </summary>
	protected const string COIL_ANIMATION_NAME = "Play";
	protected const string COIL_IDLE_ANIMATION_NAME = "Idle";
	protected const string SFX_ELECTRICITY = "TRR_WMG_Electricity";


	public System.Action<SimonButton> m_OnSimonButtonFired;
	[SerializeField, Header("Simon Game")] protected eSimonButtonID m_ButtonID;
	[SerializeField] protected Collider m_Collider;
	
	// - ANIMATION RELATED ELEMENTS ------------------------------------------------------------
	[SerializeField, Header("Animations")] protected AnimationDataController m_ShutterAnimation;
	[SerializeField] protected AnimationDataController m_CoilAnimation;

	protected AnimationDataController.PlayerAnimationData m_ShutterOpen;
	protected AnimationDataController.PlayerAnimationData m_ShutterClose;
	protected AnimationDataController.PlayerAnimationData m_ButtonIdle;
	protected AnimationDataController.PlayerAnimationData m_ButtonPress;
	protected AnimationDataController.PlayerAnimationData m_ButtonUnpress;
	protected AnimationDataController.PlayerAnimationData m_CoilElectric;
	protected AnimationDataController.PlayerAnimationData m_CoilIdle;
	// ---------------------------------------------------------------- ANIMATION RELATED ELEMENTS -
	
	
	#region Properties
	/// <summary>
	/// Returns a button related to the enum ID.
	/// </summary>
	public eSimonButtonID ButtonID
	{
		get { return m_ButtonID; }
	}

	/// <summary>
	/// Collider of the button.
	/// </summary>
	public Collider Collider
	{
		get { return m_Collider; }
	}
	#endregion


	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Drops subscribers so nothing keeps a listener alive after the button is gone.
		m_OnSimonButtonFired = null;
	}
	
	
	#region Methods
	/// <summary>
	/// Initialize the button.
	/// </summary>
	public void InitializeSimonButton()
	{
		// - ANIMATION RELATED ELEMENTS ------------------------------------------------------------
		// Create ButtonAnimationData
		m_ShutterOpen = new AnimationDataController.PlayerAnimationData(OPEN_ANIMATION_NAME);
		m_ShutterClose = new AnimationDataController.PlayerAnimationData(CLOSE_ANIMATION_NAME);
		// Only the idle pose is built with the extra true flag; the other clips use the default.
		m_ButtonIdle = new AnimationDataController.PlayerAnimationData(IDLE_ANIMATION_NAME, true);
		m_ButtonPress = new AnimationDataController.PlayerAnimationData(PRESS_ANIMATION_NAME);
		m_ButtonUnpress = new AnimationDataController.PlayerAnimationData(UNPRES_ANIMATION_NAME);
		m_CoilElectric = new AnimationDataController.PlayerAnimationData(COIL_ANIMATION_NAME);
		m_CoilIdle = new AnimationDataController.PlayerAnimationData(COIL_IDLE_ANIMATION_NAME);
		
		// Set coil to idle pose
		m_CoilAnimation.PlayAnimation(m_CoilIdle, null, true);
		
		// Disable buttons waiting for the player to start the game
		Collider.enabled = false;
		// ------------------------------------------------------------ ANIMATION RELATED ELEMENTS -
	}

	/// <summary>
	/// What's called when the button in clicked.
	/// </summary>
	/// <returns>True if the events to not block each others.</returns>
	public override bool OnButtonDown()
	{
		// The base press runs first; feedback and the event only follow when it succeeds.
		bool wasSuccessful = base.OnButtonDown();
		
		// - ANIMATION RELATED ELEMENTS ------------------------------------------------------------
		if (m_OnSimonButtonFired != null && wasSuccessful)
		{
			m_ShutterAnimation.PlayAnimation(m_ButtonPress, null, true);
			m_CoilAnimation.PlayAnimation(m_CoilElectric, null, true);
			// Random.Range with ints excludes the max, so one of four variants, suffixes 1 to 4,
			// is played.
			AudioManager.Instance.PlaySFX(SFX_ELECTRICITY + "_" + Random.Range(1, 5), false, 0.0f, 1.0f);
			m_OnSimonButtonFired.Invoke(this);
		}
		// ------------------------------------------------------------ ANIMATION RELATED ELEMENTS -
		return wasSuccessful;

	}

	// - ANIMATION RELATED ELEMENTS ------------------------------------------------------------
	public void PlayShutterOpenAnimation()
	{
		// Input is enabled only once the open clip ends and idle starts, so a half-open shutter
		// cannot be pressed.
		m_ShutterAnimation.PlayAnimation(m_ShutterOpen, PlayIdleAnimation, true);
		AudioManager.Instance.PlaySFX("TRR_WMG_ButtonUP", false, 0.0f, 1.0f);
	}

	public void PlayShutterCloseAnimation()
	{
		m_ShutterAnimation.PlayAnimation(m_ShutterClose, null, true);
		// Disabled at once, before the close clip ends, so no press lands while it closes.
		Collider.enabled = false;
	}

	protected void PlayIdleAnimation()
	{
		m_ShutterAnimation.PlayAnimation(m_ButtonIdle, null, true);
		Collider.enabled = true;
	}
	// ------------------------------------------------------------ ANIMATION RELATED ELEMENTS -
	#endregion
}
