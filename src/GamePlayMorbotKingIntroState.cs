using UnityEngine;

/// <summary>
/// Intro of a bot's part of the Morbot King fight: the King wakes with its taunt before the first
/// bot comes out of its portal, and walks on while each next bot comes out.
/// </summary>
public class GamePlayMorbotKingIntroState : GamePlayIntroState
{
    #region Members

    [SerializeField]
    protected MorbotKing m_MorbotKing;

    #endregion

    #region Protected Methods

    protected override void StartIntroSequence()
    {
        if (GamePlayContext.PreviousCharacter == null)
        {
            m_MorbotKing.PlayTauntAnimation(ReleaseCharacter);
        }
        else
        {
            m_MorbotKing.StartWalkCycle();
            ReleaseCharacter();
        }
    }

    #endregion
}
