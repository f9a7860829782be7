/*
 * Lane-change sub-state that transforms the character into the state named by m_OnChangeState. It
 * scales toward that state during the change, takes that state's speed, and switches the character
 * state only after the base change completes.
 */
using UnityEngine;
using DG.Tweening;

public class TransformingSubState : ChangingLaneSubState
{
    [TypeSafeEnum(typeof(eCharacterStateId))]
    [SerializeField]
    protected string m_OnChangeState;

    #region Utils
    protected override void InitChangeLane()
    {
        ScaleToLane(m_LoopAnimationTime + m_EndAnimationTime, (eCharacterStateId)m_OnChangeState);
        base.InitChangeLane();
    }

    protected override void OnChangeLaneDone()
    {
        base.OnChangeLaneDone();
        Character.CharacterState.ChangeState((eCharacterStateId)m_OnChangeState);
    }

    protected override float GetNextSpeed()
    {
        return Character.GetSpeed((Character.GetState(m_OnChangeState) as CharacterState).StateId);
    }

    #endregion
}
