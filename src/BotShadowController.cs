using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to the VFX of BotShadow handling the visual feedback of the bot shadow.
/// </summary>
public class BotShadowController : MonoBehaviour
{
	/// <summary>
	/// Y values in world units: TOP is ground level, BOTTOM is the lower rail, and anything below
	/// NONE counts as channel select.
	/// </summary>
	protected readonly Dictionary<GameEnums.eLane, float> LANE_SHADOW_POSITION = new Dictionary<GameEnums.eLane, float>()
	{
		// Relatively the values we want:
		{GameEnums.eLane.NONE, -1000f},      // Channel selector is the max height
		{GameEnums.eLane.TOP, 0f},           // Between the 600 units to 0 shadow scales proportionally
		{GameEnums.eLane.BOTTOM, -310},       // Bottom rail is this value 
	};

	private const float BOT_MAX_JUMP_HEIGHT = 300f;
	/// <summary>
	/// Adds up to 1.5 to the scale at full bottom-lane depth, so a scale of 1 grows to 2.5.
	/// </summary>
	private const float BOTTOM_LANE_SHADOW_SCALE_AMOUNT = 1.5f; // It needs to increase its size only on the bottom row by a extra amount 
	private const float BOT_SHADOW_DEPTH_OFFSET = 46f;

	protected Renderer m_Renderer;

	protected Transform m_ParentBot;
	protected Character m_ParentBotCharacter;
	protected CharacterAnchors m_ParentBotAnchors;

	protected Vector3 m_TargetShadowPosition;
	protected float m_ShadowScale;

	protected Transform m_ParentShadowAnchor;

	protected string m_CurrentBotMode;

	private void Awake()
	{
		m_Renderer = GetComponentInChildren<Renderer>();
	}

	private void Update()
	{
		// If the player's character has been pooled, make sure we get a new one
		if( m_ParentBot == null && GamePlayContext.Instance != null && GamePlayContext.Instance.CurrentCharacter != null )
		{
			Init();
		}

		if( m_ParentBot != null && m_ParentBot.gameObject.activeSelf )
		{
			// Check for mode changes and if the bot is visible or not
			if( m_ParentBotCharacter.CurrentState != null && m_ParentBotCharacter.CurrentState.StateId != m_CurrentBotMode )
			{
				m_CurrentBotMode = m_ParentBotCharacter.CurrentState.StateId;
				UpdateBotMode();
			}

			UpdateShadowPosition();
			UpdateShadowScale();
		}
		else
		{
			// Moves the shadow off to z 100 while there is no active bot.
			m_TargetShadowPosition = new Vector3( 0, 0, 100 );
		}
	}

	private void LateUpdate()
	{
		// Applied in LateUpdate so it uses the position worked out this frame, after the bot has
		// moved.
		transform.position = m_TargetShadowPosition;
	}

	private void OnUpdate()
	{

		if( m_ParentBotCharacter != null )
		{
			m_ParentBotCharacter = null;
		}

		if( m_ParentShadowAnchor != null )
		{
			m_ParentShadowAnchor = null;
		}
	}

	public void Init()
	{
		m_ParentBotCharacter = GamePlayContext.Instance.CurrentCharacter;

		// Save the reference:
		m_ParentBotCharacter.BotShadowController = this;
		m_ParentBot = m_ParentBotCharacter.transform;
		m_ParentBotAnchors = m_ParentBotCharacter.CharacterAnchors;

		m_CurrentBotMode = string.Empty;
	}

	public void Show()
	{
		m_Renderer.enabled = true;
	}

	public void Hide()
	{
		m_Renderer.enabled = false;
	}

	protected void UpdateBotMode()
	{
		// Reset these anchors so that we are able to check for null cases:
		m_ParentShadowAnchor = null;

		// Update the shadow scale in each case:
		if( m_CurrentBotMode == eCharacterStateId.BOT_MODE )
		{
			// Get anchor
			m_ParentShadowAnchor = m_ParentBotAnchors.BotShadowAnchor;
			m_ShadowScale = 1;
		}
		else if( m_CurrentBotMode == eCharacterStateId.SPECIAL_MODE )
		{
			// Get anchor
			m_ParentShadowAnchor = m_ParentBotAnchors.SpecialShadowAnchor;
			m_ShadowScale = 2;
		}
		else if( m_CurrentBotMode == eCharacterStateId.VEHICULE_MODE )
		{
			// Get anchor
			m_ParentShadowAnchor = m_ParentBotAnchors.VehicleShadowAnchor;
			m_ShadowScale = 1;
		}
	}

	protected void UpdateShadowPosition()
	{
		if( m_ParentBot.position.y < 0 )
		{
			float ratio = 0f;

			// Position the bottom tile shadow:
			ratio = m_ParentBot.position.y / LANE_SHADOW_POSITION[GameEnums.eLane.BOTTOM];

			if( m_ParentShadowAnchor != null )
			{
				m_TargetShadowPosition = new Vector3( m_ParentShadowAnchor.position.x,
													 ratio * LANE_SHADOW_POSITION[GameEnums.eLane.BOTTOM],
				                                     m_ParentShadowAnchor.position.z + BOT_SHADOW_DEPTH_OFFSET );
			}
		}
		else
		{
			if( m_ParentShadowAnchor != null )
			{
				m_TargetShadowPosition = new Vector3( m_ParentShadowAnchor.position.x,
				                                     LANE_SHADOW_POSITION[GameEnums.eLane.TOP],
				                                     m_ParentShadowAnchor.position.z + BOT_SHADOW_DEPTH_OFFSET );
			}
		}
	}

	protected void UpdateShadowScale()
	{
		if( m_ParentBot.position.y < 0 )
		{
			float ratio = 0f;

			// Position the bottom tile shadow:
			ratio = m_ParentBot.position.y / LANE_SHADOW_POSITION[GameEnums.eLane.BOTTOM];
			// For example, bot mode at y -310 gives a scale of 1 + 1 * 1.5 = 2.5.
			transform.localScale = Vector3.one * ( m_ShadowScale ) + Vector3.one * ratio * BOTTOM_LANE_SHADOW_SCALE_AMOUNT;

			// Override the scale to 0 if the bot is in channel select
			if( m_ParentBot.position.y < LANE_SHADOW_POSITION[GameEnums.eLane.NONE] )
			{
				transform.localScale = Vector3.zero;
			}
		}
		else
		{
			float ratio = 0f;

			// Have the scale change relative to the height of the jump:
			ratio = 1f - ( m_ParentBot.position.y / 600f );
			transform.localScale = Vector3.one * ( m_ShadowScale ) * ratio;
		}
	}
}
