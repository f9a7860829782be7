/*
 * Adds nothing to JumpLandingSubState; only its type differs.
 */
using UnityEngine;

public class DoubleJumpLandingSubState : JumpLandingSubState {
}
