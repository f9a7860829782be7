/*
 * Double jump that also runs a pooled jump special, started at the character's double-jump anchor
 * on begin and stopped on end.
 */
using UnityEngine;

public class BotDoubleJumpingSubState : DoubleJumpingSubState {
	
	#region PUBLIC_VARIABLES
	#endregion PUBLIC_VARIABLES
	 
	#region PRIVATE_VARIABLES
	protected BaseSpecial m_JumpSpecial;
	#endregion PRIVATE_VARIABLES
	 
	#region PROPERTIES
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	public override void OnBegin () {
		base.OnBegin();

		if(m_JumpSpecial == null) {
			// Fetched from the pool once and reused on every later double jump.
			m_JumpSpecial = SpecialPoolController.Instance.GetJumpForCharacter(Character.CharacterId);
		}

		m_JumpSpecial.StartSpecial(Character.CharacterAnchors.DoubleJumpAnchor);
	}
	
	public override void OnEnd () {
		base.OnEnd();

		if(m_JumpSpecial != null) m_JumpSpecial.StopSpecial();
	}
	#endregion UNITY_CALLBACKS
}
