/// <summary>
/// Acts as the primary class that handles events (observer pattern) and UI visibilty from the main UI panel: 'InGameUI'.
/// </summary>
public class InGameUIController : SubjectObserver
{
	[UnityEngine.SerializeField] protected UIButton m_ChangeLaneButton = null;
	[UnityEngine.SerializeField] protected UIButton m_ActionButton = null;
	[UnityEngine.SerializeField] protected TransformationMotion m_TransformationMotion = null;

	private bool m_HasPressedAction = false;

	protected override void Start()
	{
		base.Start();

		if( m_TransformationMotion != null )
		{
			m_TransformationMotion.OnSwip += OnChangeLane;
		}

		if( m_ActionButton != null )
		{
			// Prevents the player from accidentally pressing the action button
			// multiple times. This caused superfluous state changes that could
			// cause issues in running the game. Adding in an extra check prevents the
			// issue.
			m_ActionButton.ButtonDownResponse += OnActionPress;
			m_ActionButton.ButtonFiredResponse += OnActionRelease;
			m_ActionButton.ButtonCancelResponse += OnActionCancelled;
		}

		if(m_ChangeLaneButton != null)
		{
			m_ChangeLaneButton.ButtonDownResponse += OnChangeLane;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(m_TransformationMotion!=null)
		{
			m_TransformationMotion.OnSwip -= OnChangeLane;
		}

		if( m_ActionButton != null )
		{
			m_ActionButton.ButtonDownResponse -= OnActionPress;
			m_ActionButton.ButtonFiredResponse -= OnActionRelease;
			m_ActionButton.ButtonCancelResponse -= OnActionCancelled;
		}

		if(m_ChangeLaneButton != null)
		{
			m_ChangeLaneButton.ButtonDownResponse -= OnChangeLane;
		}
	}

	#region Listeners
	
	private void OnChangeLane()
	{
		// Swipes and the lane button both go through this, and they need a current character.
		GamePlayContext.Instance.CurrentCharacter.OnChangeLane();
	}
	
	private void OnActionPress()
	{
		// The action fires once per press; the latch is cleared only on release or cancel.
		if(!m_HasPressedAction)
		{
			GamePlayContext.Instance.CurrentCharacter.OnActionPress();
			m_HasPressedAction = true;
		}
	}
	
	private void OnActionRelease()
	{
		m_HasPressedAction = false;
	}

	private void OnActionCancelled()
	{
		// Cancelling clears the latch as a release does, so the next press can still fire.
		OnActionRelease();
	}
	
	#endregion
}
