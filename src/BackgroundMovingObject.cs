/*
 * Background element that, after the base movement each frame, shifts further left by its speed
 * times a factor for the current character's state, and exposes its begin and end anchors.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundMovingObject : MovingObject 
{
    #region Members

    protected Dictionary<eCharacterStateId, float> m_CharacterStateMultiplier = null;

    #endregion

    #region Properties

    public Transform BeginAnchor
    {
        get
        {
            return m_BeginAnchor;
        }
    }

    public Transform EndAnchor
    {
        get
        {
            return m_EndAnchor;
        }
    }

    #endregion

    #region Methods

    public BackgroundMovingObject()
    {
        // A state id outside these three makes the lookup below throw KeyNotFoundException.
        m_CharacterStateMultiplier = new Dictionary<eCharacterStateId, float>()
        {
            { eCharacterStateId.BOT_MODE, 1f },
            { eCharacterStateId.VEHICULE_MODE, 2f },
            { eCharacterStateId.SPECIAL_MODE, 1.2f },
        };
    }

    protected override void UpdatePosition()
    {
        base.UpdatePosition();

        Vector3 pos = transform.localPosition;
        // With no current character or state the factor is 1; e.g. speed 100, deltaTime 0.02 and
        // vehicle mode move it 4 units left.
        pos.x -= MovementSpeed * Time.deltaTime * ((GamePlayContext.Instance.CurrentCharacter != null && GamePlayContext.Instance.CurrentCharacter.CharacterState != null) ?
            m_CharacterStateMultiplier[(eCharacterStateId)GamePlayContext.Instance.CurrentCharacter.CharacterState.StateId] : 1f);
        transform.localPosition = pos;
    }   

    #endregion
}
