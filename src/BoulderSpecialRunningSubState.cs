using UnityEngine;
using DG.Tweening;
using Landano.Mvc;
using TelraTia.LandanoAnimations;
using TelraTia.LandanoAnimations.Editor;
using TelraTia.LandanoAnimations.Presets;
using Actions;

/// <summary>
/// Adds nothing to RunningSubState; it exists as a separate type for the special-mode setup.
/// </summary>
public class BoulderSpecialRunningSubState : RunningSubState
{

}
