/*
 * Type-safe enum of character modes: three static values and an implicit conversion from string
 * through TypeSafeEnum.ImplicitOperator.
 */
using UnityEngine;

public class eCharacterStateId : TypeSafeEnum {

	#region VALUES
	public static readonly eCharacterStateId BOT_MODE = new eCharacterStateId();
	public static readonly eCharacterStateId VEHICULE_MODE = new eCharacterStateId();
	public static readonly eCharacterStateId SPECIAL_MODE = new eCharacterStateId();
	#endregion VALUES

	#region OPERATORS
	public static implicit operator eCharacterStateId(string value) {
		return TypeSafeEnum.ImplicitOperator(value) as eCharacterStateId;
	}
	#endregion OPERATORS
}
