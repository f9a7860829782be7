using UnityEngine;
using System.Collections;

/// <summary>
/// Jump made of two iTween moves: up to m_MaxHeight, then back to 0, each taking half the jump
/// time.
/// </summary>
public class JumpingSubState : CharacterSubState
{
    public const float MAX_HIGHT = 150.0f;
	
	// Bot Jump speed 600f;
	public const float JUMP_SPEED = 600.0f;

    protected const float JUMP_TIME = 1.0f;
    protected const float SPECIAL_MODE_JUMP_TIME = 0.85f;

    [SerializeField]
    public float m_MaxHeight = MAX_HIGHT;

    [SerializeField]
    public float m_JumpSpeed = JUMP_SPEED;

    [SerializeField]
    public iTween.EaseType m_EasetypeUp = iTween.EaseType.easeOutQuint;

    [SerializeField]
    public iTween.EaseType m_EasetypeDown = iTween.EaseType.easeInQuint;

    protected float m_TotalAnimationJumpTime = JUMP_TIME;
    protected bool m_MovingUpOrDown = false;
    protected float m_ElapsedJumpTime = 0;

    public float ElapsedJumpTime
    {
        get { return m_ElapsedJumpTime; }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // Update elapsed jump time;
        if (m_MovingUpOrDown)
        {
            m_ElapsedJumpTime += Time.deltaTime;
        }
    }

	public override void OnBegin()
    {
        //Kill any ongoing jump animations
        if (Character.IsJumping)
        {
            // Stops the previous jump tween so that two tweens never drive the same y at once.
            iTween.StopByName("CharacterJump");
        }
        
        m_TotalAnimationJumpTime = JUMP_TIME;

		// In special mode the jump is shorter: 0.85 s instead of 1 s, so 0.425 s for each half.
		if(Character.CharacterState.StateId == (string)eCharacterStateId.SPECIAL_MODE)
		{
			m_TotalAnimationJumpTime = SPECIAL_MODE_JUMP_TIME;
		}

        base.OnBegin();
	}

    public override void OnEnd()
    {
        // Going into a double jump ends this state without the usual end handling.
        if (GetNextStateId() == (string)eCharacterSubStateId.DOUBLE_JUMPING)
        {
            // do not play jumping end sound
            // no matter the sound clip is set or not
            m_IsDone = true;
        }
        else
        {
            base.OnEnd();
        }
    }

    protected virtual void MoveUp()
    {
        Character.IsJumping = true;
        m_MovingUpOrDown = true;

		Hashtable jumpParam = new Hashtable();
		jumpParam.Add("name", "CharacterJump");
        jumpParam.Add("y", m_MaxHeight);
		jumpParam.Add("easetype", m_EasetypeUp);
        jumpParam.Add("time", m_TotalAnimationJumpTime * 0.5f);
		jumpParam.Add("isLocal", true);
		// OnMovedUp is called by name on this object, so renaming it breaks the jump.
		jumpParam.Add("oncomplete", "OnMovedUp");
		jumpParam.Add("oncompletetarget", gameObject);
        iTween.MoveTo(Character.gameObject, jumpParam);
    }

    protected virtual void MoveDown()
    {
        m_MovingUpOrDown = true;

		Hashtable jumpParam = new Hashtable();
		jumpParam.Add("name", "CharacterJump");
        jumpParam.Add("y", 0);
		jumpParam.Add("easetype", m_EasetypeDown);
        jumpParam.Add("time", m_TotalAnimationJumpTime * 0.5f);
		jumpParam.Add("isLocal", true);
		jumpParam.Add("oncomplete", "OnMovedDown");
		jumpParam.Add("oncompletetarget", gameObject);
        iTween.MoveTo(Character.gameObject, jumpParam);
    }

    protected virtual void OnMovedUp()
    {
        m_MovingUpOrDown = false;

        // Bot finished jummping up
        MoveDown();
    }

    protected virtual void OnMovedDown()
    {
        // IsJumping is left true at the landing as well; this state does not clear it.
        Character.IsJumping = true;
        m_MovingUpOrDown = false;

        // Bot finished jummping down
		m_IsDone = true;
	}

	protected override void OnEndAnimationFinished()
    {
		//The bot animations for jumping are on two different layers
        //The start/end animations are meant to be on a base layer
        //The loop animation are meant to be on the mask layer

        //If we let them both to finish they will not play in sync
        //That's why we only set the base layer as done
	}

    protected override void PlayStartAnimation()
    {
        SetLoopAnimationSpeed();

		base.PlayStartAnimation();

        // Elapsed time restarts here and counts only while a move tween is running.
        m_ElapsedJumpTime = 0.0f;
        MoveUp();
    }

    protected virtual void SetLoopAnimationSpeed()
    {
        // The loop animation is scaled to fit the standard 1 s jump, even when the special-mode
        // jump time is in use.
        m_LoopAnimation.m_Speed = m_LoopAnimationTime / JUMP_TIME;
    }
}
