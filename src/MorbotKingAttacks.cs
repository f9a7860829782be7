using System;
using System.Collections;
using System.Collections.Generic;
using CoroutineUtils;

/// <summary>
/// The Morbot King's attacks: a sequence of steps, each an action of some parts (and the spear it
/// throws on a lane), followed by a follow-up action while the next step starts.
/// </summary>
public class MorbotKingAttacks
{
    /// <summary>
    /// One step: the parts, the action they play, the action that follows it (null for none) and
    /// the spear thrown (NONE for none).
    /// </summary>
    public class AttackSequenceData
    {
        #region Members
        protected List<MorbotKingPart> m_Parts;
        protected MorbotKingAction m_Action;
        protected MorbotKingAction m_FollowUpAction;
        protected MorbotKing.eObstacleType m_ObstacleType;
        #endregion

        #region Properties
        public List<MorbotKingPart> Parts { get { return m_Parts; } }
        public MorbotKingAction Action { get { return m_Action; } }
        public MorbotKingAction FollowUpAction { get { return m_FollowUpAction; } }
        public MorbotKing.eObstacleType ObstacleType { get { return m_ObstacleType; } }
        #endregion

        public AttackSequenceData(List<MorbotKingPart> parts, MorbotKingAction action, MorbotKingAction followUpAction, MorbotKing.eObstacleType obstacleType)
        {
            m_Parts = parts;
            m_Action = action;
            m_FollowUpAction = followUpAction;
            m_ObstacleType = obstacleType;
        }
    }

    /// <summary>
    /// Plays its steps one after another at a speed (higher is faster), then calls back.
    /// </summary>
    public class AttackSequence
    {
        #region Members
        protected List<AttackSequenceData> m_Steps;
        protected int m_CurrentStep;
        protected float m_Speed = 1f;
        protected Action m_OnComplete;
        protected IEnumerator m_StepRoutine;
        #endregion

        public AttackSequence(List<AttackSequenceData> steps)
        {
            m_Steps = steps;
        }

        #region Public Methods
        public void StartAttackSequence(Action onComplete, float speed)
        {
            CancelAttackSequence();
            m_OnComplete = onComplete;
            m_Speed = speed > 0f ? speed : 1f;
            m_CurrentStep = 0;
            PlayStep();
        }

        /// <summary>
        /// Stops where it is; the completion callback is dropped.
        /// </summary>
        public void CancelAttackSequence()
        {
            if (m_StepRoutine != null)
            {
                CoroutineRunner.CancelInvocation(m_StepRoutine);
                m_StepRoutine = null;
            }
            m_OnComplete = null;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Steps whose parts are all destroyed (a lost arm) are skipped.
        /// </summary>
        protected void PlayStep()
        {
            while (m_CurrentStep < m_Steps.Count && !HasActivePart(m_Steps[m_CurrentStep]))
            {
                m_CurrentStep++;
            }

            if (m_CurrentStep >= m_Steps.Count)
            {
                Action onComplete = m_OnComplete;
                m_OnComplete = null;
                onComplete.SafeInvoke();
                return;
            }

            AttackSequenceData step = m_Steps[m_CurrentStep];
            MorbotKing morbotKing = null;
            for (int i = 0; i < step.Parts.Count; i++)
            {
                MorbotKingPart part = step.Parts[i];
                if (part != null && !part.IsDestroyed)
                {
                    part.StopPart();
                    part.ActivatePart(step.Action, null, m_Speed);
                    morbotKing = morbotKing ?? part.MorbotKing;
                }
            }

            if (step.ObstacleType != MorbotKing.eObstacleType.NONE && morbotKing != null)
            {
                morbotKing.StartObstacleSequence(step.Action.TargetLane, step.ObstacleType);
            }

            m_StepRoutine = CoroutineRunner.DelayedInvokation(OnStepDone, step.Action.Duration / m_Speed);
        }

        protected void OnStepDone()
        {
            m_StepRoutine = null;
            AttackSequenceData step = m_Steps[m_CurrentStep];
            if (step.FollowUpAction != null)
            {
                for (int i = 0; i < step.Parts.Count; i++)
                {
                    if (step.Parts[i] != null)
                    {
                        step.Parts[i].ActivatePart(step.FollowUpAction, null, m_Speed);
                    }
                }
            }

            m_CurrentStep++;
            PlayStep();
        }

        protected static bool HasActivePart(AttackSequenceData step)
        {
            for (int i = 0; i < step.Parts.Count; i++)
            {
                if (step.Parts[i] != null && !step.Parts[i].IsDestroyed)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
