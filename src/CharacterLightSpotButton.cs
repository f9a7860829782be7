/*
 * A slot on the character selection screen that holds a bot and a mission indicator. Init sets the
 * slot up empty or filled. AddBot loads a character into the slot and applies per-character
 * placement offsets, and RemoveBot undoes them. The mission sprites switch between plain and
 * "_Off" names built from the icon name, with a glow hint while active. The offsets are relative,
 * so each AddBot needs a matching RemoveBot to bring the transform back.
 */
using UnityEngine;

[RequireComponent(typeof(RepositionToResizeCam))]
public class CharacterLightSpotButton : UIButton {
	protected const string BOT_SPRITE_NAME_SUFFIX = "Body";
	/******************************************************************************
	 * Inspector
	 ******************************************************************************/
	[SerializeField]
	protected CharacterSelectionBot m_Bot;
	[SerializeField]
	protected GameObject m_LightSpotContainer;
	[SerializeField]
	protected AlriLix m_MissionBaseSprite;
	[SerializeField]
	protected AlriLix m_MissionIconSprite;
	[SerializeField]
	protected AlriLix m_MissionIconSpriteOff;
	[SerializeField]
	protected GlowHint m_Hint;

	/******************************************************************************
	 * variables
	 ******************************************************************************/
	protected const string MISSION_SCREEN_NAME = "MissionScreen";
	protected const string MISSION_OFF = "_Off";
	protected bool m_IsEmpty = true;
	public bool IsEmpty {
		get{ return m_IsEmpty; }
	}
	protected GameEnums.eCharacters m_CharacterType;
	public GameEnums.eCharacters CharacterType {
		get{ return m_CharacterType; }
	}
	private string m_MissionIconName = string.Empty;

	private RepositionToResizeCam m_RepositionCmp;
	public CharacterSelectionBot Bot{
		get{ return m_Bot; }
	}
	private float m_InitialScale = 1f;
	protected const float OPTIMUS_SCALE_SCALE_UP = 1.2f;

	protected override void Awake(){
		base.Awake ();
		// Only the x component is kept. It is later used both to restore the scale uniformly and
		// to choose which offset set applies, below 1 or not.
		m_InitialScale = transform.localScale.x;
		m_RepositionCmp = GetComponent<RepositionToResizeCam> ();
	}

	/// <summary>
	/// The light spot container stays hidden even when the slot is not empty. Only AddBot shows it.
	/// </summary>
	public virtual void Init(bool isEmpty = true) {
		SetEnabled (!isEmpty);
		m_IsEmpty = isEmpty;
		m_LightSpotContainer.gameObject.SetActive(false);
		DeactivateMission();
	}
	public virtual void AddBot (GameEnums.eCharacters characterType){
		m_Bot.Load (characterType);
		m_IsEmpty = false;
		m_LightSpotContainer.gameObject.SetActive (true);
		m_CharacterType = characterType;
		SetEnabled (true);
		// Optimus Prime is scaled up to 1.2. With an initial scale below 1, the slot moves forward
		// 5 and up 55; otherwise it moves down 5 and back 5. RemoveBot applies the opposite moves.
		if (m_CharacterType == GameEnums.eCharacters.OPTIMUS_PRIME) {
			transform.localScale = Vector3.one * OPTIMUS_SCALE_SCALE_UP;
			if (m_InitialScale < 1f) {
				transform.localPosition += Vector3.forward * 5f;
				transform.localPosition += Vector3.up * 55f;
			} else {
				transform.localPosition += Vector3.down * 5f;
				transform.localPosition += Vector3.back * 5f;
			}
		}
		// Uses the bot's own type, set by Load just above. Blades is shifted +50 on world x, and
		// RemoveBot shifts it by -50.
		if (m_Bot.CharacterType == GameEnums.eCharacters.BLADES) {
			m_Bot.transform.position += new Vector3 (50f, 0f, 0f);
		}
	}
	public virtual void RemoveBot(){
		// Both type checks must run before m_CharacterType is reset to NONE further down, or the
		// offsets would not be undone.
		if (m_CharacterType == GameEnums.eCharacters.OPTIMUS_PRIME) {
			transform.localScale = Vector3.one * m_InitialScale;
			if (m_InitialScale < 1f) {
				transform.localPosition += Vector3.back * 5f;
				transform.localPosition += Vector3.down * 55f;
			} else {
				transform.localPosition += Vector3.forward * 5f;
				transform.localPosition += Vector3.up * 5f;
			}
		}
		if (m_Bot.CharacterType == GameEnums.eCharacters.BLADES) {
			m_Bot.transform.position += new Vector3 (-50f, 0f, 0f);
		}
		m_Bot.RemoveBotAnimator ();
		m_IsEmpty = true;
		m_LightSpotContainer.gameObject.SetActive (false);
		SetEnabled (false);
		m_CharacterType = GameEnums.eCharacters.NONE;
		m_Hint.StopHint ();
		AudioManager.Instance.PlaySFX ("TRR_UI_GenericButton");
	}
	public virtual void BotRollout(CharacterSelectionBot.OnRollOutAnimationDone callback = null){
		// Disabling the reposition component stops it acting on this object during the roll out;
		// nothing here turns it back on.
		m_RepositionCmp.enabled = false;
		m_Bot.m_OnRollOutAnimationDone = callback;
		m_Bot.RollOut ();
	}
	/// <summary>
	/// Both icon sprites get the off variant, for example "X" becomes "X_Off". ActivateMission
	/// later switches only the main icon to the plain name.
	/// </summary>
	public virtual void SetMissionIcon(string iconName){
		m_MissionIconName = iconName;
		m_MissionIconSprite.SwitchSprite (m_MissionIconName + MISSION_OFF);
		m_MissionIconSpriteOff.SwitchSprite (m_MissionIconName + MISSION_OFF);
	}
	/// <summary>
	/// Uses the icon name from SetMissionIcon, so that method should run first.
	/// </summary>
	public virtual void ActivateMission(){
		m_MissionBaseSprite.SwitchSprite (MISSION_SCREEN_NAME);
		m_MissionIconSprite.SwitchSprite (m_MissionIconName);
		m_Hint.StartHint ();
	}
	public virtual void DeactivateMission(){
		m_MissionBaseSprite.SwitchSprite ("MissionScreen_Off");
		m_MissionIconSprite.SwitchSprite (m_MissionIconName + MISSION_OFF);
		m_Hint.StopHint ();
	}
	public virtual void StopGlow(){
		m_Hint.StopHint ();
	}
}
