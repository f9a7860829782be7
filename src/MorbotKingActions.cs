using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Morbot King's actions by type. Actions missing from the inspector list get a default one
/// (clip named after the action, one second; idle and walks loop).
/// </summary>
public class MorbotKingActions : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<MorbotKingAction> m_Actions = new List<MorbotKingAction>();

    protected Dictionary<MorbotKingAction.eMorbotKingAction, MorbotKingAction> m_ActionsByType = new Dictionary<MorbotKingAction.eMorbotKingAction, MorbotKingAction>();
    #endregion

    #region Public Methods
    public void Initiliaze()
    {
        m_ActionsByType.Clear();
        for (int i = 0; i < m_Actions.Count; i++)
        {
            m_ActionsByType[m_Actions[i].ActionType] = m_Actions[i];
        }

        foreach (MorbotKingAction.eMorbotKingAction type in System.Enum.GetValues(typeof(MorbotKingAction.eMorbotKingAction)))
        {
            if (!m_ActionsByType.ContainsKey(type))
            {
                bool loop = type == MorbotKingAction.eMorbotKingAction.IDLE || type == MorbotKingAction.eMorbotKingAction.WALK || type == MorbotKingAction.eMorbotKingAction.WALKING_BACKWARDS;
                m_ActionsByType[type] = new MorbotKingAction(type, loop, 1f);
            }
        }
    }

    public MorbotKingAction GetAction(MorbotKingAction.eMorbotKingAction actionType)
    {
        if (m_ActionsByType.Count == 0)
        {
            Initiliaze();
        }
        return m_ActionsByType[actionType];
    }
    #endregion
}
