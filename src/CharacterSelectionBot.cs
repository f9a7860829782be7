/*
 * A selection-screen bot that loads its character's animated asset as a child and controls its
 * animations. Load plays "Start" and then loops "Idle". RollOut plays "Play" once and, when that
 * clip ends, calls the public m_OnRollOutAnimationDone delegate, which CharacterLightSpotButton
 * sets before each roll out. RemoveBotAnimator destroys the loaded asset.
 */
using UnityEngine;
using System.Collections;
using TelraTia.BudgeAnimations;
using TelraTia.Extensions;
/******************************************************************************
 * class CharacterSelectionBot
 ******************************************************************************
 * a bot on the selection screen
 ******************************************************************************/

public class CharacterSelectionBot : MonoBehaviour {

	public delegate void OnRollOutAnimationDone();
	/// <summary>
	/// Set by the caller before RollOut, and read only when the roll-out clip ends. When null, the
	/// clip still plays but nothing is notified.
	/// </summary>
	public OnRollOutAnimationDone m_OnRollOutAnimationDone;

	/******************************************************************************
	 * variables
	 ******************************************************************************/
	protected const string IDLE_ANIMATION_NAME = "Idle";
	protected const string START_ANIMATION_NAME = "Start";
	protected const string ROLL_OUT_ANIMATION_NAME = "Play";
	protected BudgeAnimator m_BotAnimator;
	protected GameEnums.eCharacters m_CharacterType;
	public GameEnums.eCharacters CharacterType{
		get{ return m_CharacterType; }
	}
	public virtual void RollOut(){
		// With no animator loaded, nothing plays and the delegate is never called.
		if (m_BotAnimator != null) {
			Hashtable parameters = new Hashtable ();
			System.Action<string> action = OnRollOutAnimationCompleted;
			parameters.Add (BudgeAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, action);
			parameters.Add (BudgeAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Once);
			m_BotAnimator.Play (ROLL_OUT_ANIMATION_NAME, parameters);
		}
	}
	public virtual void Load (GameEnums.eCharacters characterType){
		// The asset name comes from the enum's text through EnumToAssetName and is attached under
		// this transform. A BudgeAnimator is then looked up on the loaded object.
		m_BotAnimator = gameObject.GetComponent<ResourceAssetLoader.Loader>().LoadAndAssignAssetAsChildren(
			characterType.ToString ().EnumToAssetName (),
			this.transform, true, true, true).GetComponent<BudgeAnimator>();
		if (m_BotAnimator != null) {
			m_BotAnimator.PlayAutomatically = false;
			m_BotAnimator.Play (START_ANIMATION_NAME);
			Hashtable parameters = new Hashtable ();
			// Queued so that Idle starts after Start finishes and then loops.
			parameters.Add (BudgeAnimator.eAnimationParameters.QUEUE, true);
			parameters.Add (BudgeAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
			m_BotAnimator.Play (IDLE_ANIMATION_NAME, parameters);
		}
		// Set even when no animator was found, so CharacterType reflects the request and not
		// whether loading worked.
		m_CharacterType = characterType;
	}

	public virtual void RemoveBotAnimator() {
		if (m_BotAnimator!= null) {
			Destroy (m_BotAnimator.gameObject);
		}
	}

	protected virtual void OnRollOutAnimationCompleted(string animationName){
		// The clip-end callback can report other clips, so only the roll-out clip triggers the
		// delegate.
		if (animationName == ROLL_OUT_ANIMATION_NAME) {
			if (m_OnRollOutAnimationDone != null) {
				m_OnRollOutAnimationDone ();
			}
		}
	}
}
