using System;
using UnityEngine;

/// <summary>
/// One action of the Morbot King's parts: the clip each part plays and how long it lasts.
/// </summary>
[Serializable]
public class MorbotKingAction
{
    #region Enums
    public enum eMorbotKingAction
    {
        IDLE,
        WALK,
        WALKING_BACKWARDS,
        ACTIVATION,
        INTRO_DRILLING,
        TAUNT,
        DRILLING_LEFT,
        DRILLING_RIGHT,
        SHOOTING_LEFT,
        SHOOTING_RIGHT,
        HURT,
        SHUT_DOWN,
        DEATH
    }
    #endregion

    #region Members
    [SerializeField]
    protected eMorbotKingAction m_ActionType;
    [SerializeField]
    protected string m_AnimationName;
    [SerializeField]
    protected bool m_Loop;
    [SerializeField]
    protected float m_Duration = 1f;
    #endregion

    #region Properties
    public eMorbotKingAction ActionType { get { return m_ActionType; } }
    /// <summary>
    /// Without a name set, the clip is named after the action.
    /// </summary>
    public string AnimationName { get { return string.IsNullOrEmpty(m_AnimationName) ? m_ActionType.ToString() : m_AnimationName; } }
    public bool Loop { get { return m_Loop; } }
    public float Duration { get { return m_Duration; } }

    /// <summary>
    /// Shots and drills of the left side aim at the top lane, the right side at the bottom one.
    /// </summary>
    public GameEnums.eLane TargetLane
    {
        get
        {
            switch (m_ActionType)
            {
                case eMorbotKingAction.DRILLING_LEFT:
                case eMorbotKingAction.SHOOTING_LEFT:
                    return GameEnums.eLane.TOP;
                case eMorbotKingAction.DRILLING_RIGHT:
                case eMorbotKingAction.SHOOTING_RIGHT:
                    return GameEnums.eLane.BOTTOM;
            }
            return GameEnums.eLane.NONE;
        }
    }
    #endregion

    #region Constructors
    public MorbotKingAction()
    {
    }

    public MorbotKingAction(eMorbotKingAction actionType, bool loop, float duration)
    {
        m_ActionType = actionType;
        m_Loop = loop;
        m_Duration = duration;
    }
    #endregion
}
