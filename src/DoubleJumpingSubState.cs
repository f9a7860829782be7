/*
 * Second jump in the air. It sizes its remaining jump time from how long the first jump has run,
 * and picks its start sound at random from a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleJumpingSubState : JumpingSubState {
	
	#region CONSTANTS
	protected const float DOUBLE_JUMP_TIME = 0.5f;
	#endregion CONSTANTS
	 
	#region PUBLIC_VARIABLES
	#endregion PUBLIC_VARIABLES
	 
	#region PRIVATE_VARIABLES
	[Header("SFX")]
	[SerializeField] protected List<AudioClip> m_RandomAudioClips = new List<AudioClip>();
	#endregion PRIVATE_VARIABLES
	 
	#region PROPERTIES
	#endregion PROPERTIES
	 
	#region UNITY_CALLBACKS
	public override void OnBegin () {
		// The time left is 1.5 s minus the first jump's elapsed time: 0.6 s elapsed leaves 0.9 s
		// for this jump.
		m_TotalAnimationJumpTime = 1.5f - ((JumpingSubState)Character.CharacterState.GetSubState(eCharacterSubStateId.JUMPING)).ElapsedJumpTime;
		base.OnBegin();
		
		// An empty list is seeded with the serialized start clip, so the random pick always has at
		// least one choice.
		if(m_RandomAudioClips.Count <= 0 && m_StartAudioClip != null) {
			m_RandomAudioClips.Add(m_StartAudioClip);
		}
		
		if(m_RandomAudioClips.Count > 0) {
			int randomClipIndex = Random.Range(0, m_RandomAudioClips.Count);
			m_StartAudioClip = m_RandomAudioClips[randomClipIndex];
		}
	}
	#endregion UNITY_CALLBACKS
	 
	#region PUBLIC_METHODS
	#endregion PUBLIC_METHODS
	 
	#region COROUTINES
	#endregion COROUTINES
	 
	#region PRIVATE_METHODS
	protected override void PlayStartAnimation () {
		// A new clip is drawn on each start, replacing m_StartAudioClip before the base plays it.
		if(m_RandomAudioClips.Count > 0) {
			int randomClipIndex = Random.Range(0, m_RandomAudioClips.Count);
			m_StartAudioClip = m_RandomAudioClips[randomClipIndex];
		}
		
		base.PlayStartAnimation ();
	}
	
	protected override void SetLoopAnimationSpeed () {
		// The loop clip is stretched to fill the time left: a 0.45 s clip over 0.9 s plays at
		// speed 0.5.
		m_LoopAnimation.m_Speed = m_LoopAnimationTime / m_TotalAnimationJumpTime;
	}
	#endregion PRIVATE_METHODS
	 
	#region EVENTS_HANDLERS
	#endregion EVENTS_HANDLERS
	 
	#region EVENTS_OBSERVER_Pattern
	#endregion EVENTS_OBSERVER_Pattern
}
