/*
 * An empty subclass, so it keeps RunningSubState's running behaviour unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class BoulderSpecialRunningSubState : RunningSubState
{

}
