/*
 * Shows a life total as a row of heart animators, each heart worth two life points and showing
 * either a full or a half looping animation. UpdateLifeCount fills hearts from the last list index
 * toward the first and hides the rest. Any heart that was hidden and is now shown pops in with a
 * scale tween and a particle burst. The method stores the total, and GetNextEmptyHeartPos reads it
 * to pick a heart position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.BudgeAnimations;
using DG.Tweening;

public class LifeUIPanel : GameUIPanel
{
	#region class variables
	private const string HEART_ANIM_FULL = "FULL";
	private const string HEART_ANIM_HALF = "HALF";

	[Space]
	[SerializeField]
	private ParticleSystem		m_AddHeartParticle = null;

	/// <summary>
	/// Built once in Awake and passed to every Play call so each heart animation loops.
	/// </summary>
	private Hashtable			m_WrapLoopAnimHash = null;
	/// <summary>
	/// Cached in Awake. Unity's module structs write through to the particle system, so setting arc
	/// on this copy changes the live emitter.
	/// </summary>
	private ParticleSystem.ShapeModule m_ParticleShape;
	[SerializeField]
	private List<BudgeAnimator>	m_AnimatedHearts = new List<BudgeAnimator>();
	/// <summary>
	/// Starts at the maximum, so GetNextEmptyHeartPos has a value before the first update.
	/// </summary>
	private int					m_LastLifeCount = (int)GameConstants.CHARACTER_MAX_LIVES;

	private static readonly Vector3	HEART_SCALE = new Vector3( 0.75f, 0.75f, 0.75f );
	#endregion

	#region properties
	public int LastLifeCount
	{
		get{ return m_LastLifeCount; }
	}
	#endregion

	#region class functions

	#region mono implentation
	private void Awake()
	{
		m_ParticleShape = m_AddHeartParticle.shape;
		m_WrapLoopAnimHash = new Hashtable();
		m_WrapLoopAnimHash.Add( BudgeAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop );
	}
	#endregion

	public void UpdateLifeCount( int lifeTotal )
	{
		int heartCount = 0;
		string currentHeartAnim = HEART_ANIM_HALF;
		bool shouldPlayAnim = false;
		bool shouldPlayEffect = false;
		bool isHalfHeart = false;

		// determine the number of hearts required to show the lifeTotal
		if( lifeTotal % 2 == 0 )
		{
			isHalfHeart = true;
			heartCount = ( lifeTotal/2 ) - 1;
		}
		else
		{
			heartCount = ( lifeTotal - 1 )/2;
		}

		// set up the state of all the hearts
		for( int i = m_AnimatedHearts.Count - 1; i >=  0; --i )
		{
			shouldPlayAnim = false;
			shouldPlayEffect = false;
			// if we are on a half heart and we do have full hearts to show, show a full heart, else show a half heart
			if( 	( isHalfHeart && heartCount >= 0 ) 
				||  ( !isHalfHeart && heartCount > 0 ) )
			{
				currentHeartAnim = HEART_ANIM_FULL;
				shouldPlayAnim = true;
			}
			else if( !isHalfHeart && heartCount == 0 )
			{
				currentHeartAnim = HEART_ANIM_HALF;
				shouldPlayAnim = true;
			}

			// check if there is a new heart to show and play the pop up effect
			if( shouldPlayAnim && !m_AnimatedHearts[i].gameObject.activeSelf )
			{
				shouldPlayEffect = true;
			}

			heartCount--;

			if( shouldPlayAnim )
			{
				m_AnimatedHearts[i].gameObject.SetActive( true );
				m_AnimatedHearts[i].Play( currentHeartAnim, ( Hashtable )m_WrapLoopAnimHash );
				
				if( shouldPlayEffect )
				{
					// Grows from zero scale with a slight overshoot into HEART_SCALE over 0.3 s,
					// and the particle gets the heart's local position with a full 360 degree arc.
					m_AnimatedHearts[i].transform.localScale = Vector3.zero;
					m_AnimatedHearts[i].transform.DOScale( HEART_SCALE, 0.3f ).SetEase( Ease.OutBack );
					PositionAndPlayEffect(m_AnimatedHearts[i].transform.localPosition, 360.0f);
				}
			}	
			else
			{
				m_AnimatedHearts[i].gameObject.SetActive( false );
			}
		}
		
		m_LastLifeCount = lifeTotal;
	}

	public Vector3 GetNextEmptyHeartPos()
	{
		// Maps the stored total to a heart index: 0 or 1 lives give 2, 2 or 3 give 1, and 4 or
		// more give 0, so the list needs at least three hearts.
		int index = m_LastLifeCount/2;
		if( index != 1 )
		{
			index = index == 0 ? 2 : 0;
		}
		return m_AnimatedHearts[ index ].transform.position;
	}

	private void PositionAndPlayEffect(Vector3 localPosition, float arcRadius)
	{
		m_AddHeartParticle.transform.localPosition = localPosition;
		m_ParticleShape.arc = arcRadius;
		m_AddHeartParticle.Play();
	}
	#endregion
}
