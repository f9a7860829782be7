/*
 * A character portrait button on the selection screen. It chooses its up and down sprite names
 * from a prefix and a suffix according to whether the character is locked or selected. A locked
 * character always shows the plain up sprite and is never marked selected. The collider is
 * switched on and off to allow or block presses.
 */
using TelraTia.Extensions;
using UnityEngine;
/******************************************************************************
 * class CharacterSelectionButton
 ******************************************************************************
 * Represents a button for the character selection screen
 ******************************************************************************/

public class CharacterSelectionButton : UIButton {
	protected const string BUTTON_DOWN_SUFFIX = "_Down";
	protected const string BUTTON_UP_SUFFIX = "_Up";
	protected const string CHARACTER_SELECTED_SUFFIX = "_Select";

	[SerializeField]
	protected string m_ButtonNamePrefix;
	public GameEnums.eCharacters CharacterType{
		get{ return m_CharacterType; }
	}
	[SerializeField]
	protected GameEnums.eCharacters m_CharacterType;
	[SerializeField]
	protected GlowHint m_GlowHint;
	public GlowHint GlowHint{
		get{ return m_GlowHint; }
	}
	public bool IsSelected{
		get{ return m_IsSelected; }
	}
	/// <summary>
	/// Computed on each read from the store lock state, keyed by the enum's name, so it follows
	/// unlocks without any refresh call.
	/// </summary>
	public bool IsLocked{ get{ return GenericFunctions.IsItemLockedInStore(m_CharacterType.ToString()); } }
	protected bool m_IsSelected = false;

	protected AlriLix m_AlriLix;
	protected Collider m_Collider;

	protected override void Awake(){
		base.Awake ();
		m_AlriLix = GetComponentInChildren<AlriLix> ();
		m_Collider = GetComponentInChildren<Collider> ();
		// Runs after the sprite component is found, because SetCharacterPortrait writes its
		// SpriteId.
		SetCharacterPortrait (false);
	}

	public virtual void SetCharacterPortrait(bool isSelected) {
		// Lock takes priority over isSelected. For prefix "P", a locked or unselected button shows
		// "P_Up" and a selected one shows "P_Select"; the down sprite is always "P_Down".
		if(IsLocked) {
			m_ButtonUpSpriteName = m_ButtonNamePrefix+BUTTON_UP_SUFFIX;
			m_ButtonDownSpriteName = m_ButtonNamePrefix+BUTTON_DOWN_SUFFIX;
			m_AlriLix.SpriteId = m_AlriLix.GetSpriteIdFromName(m_ButtonUpSpriteName);
			m_IsSelected = false;
		} else if(isSelected) {
			m_ButtonUpSpriteName = m_ButtonNamePrefix+CHARACTER_SELECTED_SUFFIX;
			m_ButtonDownSpriteName = m_ButtonNamePrefix+BUTTON_DOWN_SUFFIX;
			m_AlriLix.SpriteId = m_AlriLix.GetSpriteIdFromName(m_ButtonUpSpriteName);
			m_IsSelected = true;
		}
		else {
			m_ButtonUpSpriteName = m_ButtonNamePrefix+BUTTON_UP_SUFFIX;
			m_ButtonDownSpriteName = m_ButtonNamePrefix+BUTTON_DOWN_SUFFIX;
			m_AlriLix.SpriteId = m_AlriLix.GetSpriteIdFromName(m_ButtonUpSpriteName);
			m_IsSelected = false;
		}
	}
	public virtual void UpdateButtonStatus(bool isButtonEnable){
		// Toggles only the first child collider found in Awake; the sprites are left as they are.
		m_Collider.enabled = isButtonEnable;
	}
}
