using UnityEngine;

/// <summary>
/// Gives gameplay code one place to reach the on-screen hints of the game scene: the swipe-up hand
/// and the pulse on the special ability.
/// </summary>
public class GameHintProvider : SingletonComponent<GameHintProvider>
{
    #region Members

    [SerializeField]
    protected SwipeHint m_SwipeUpHint;
    [SerializeField]
    protected PulseHint m_SpecialAbilityHint;

    #endregion

    #region Properties

    public SwipeHint SwipeUpHint
    {
        get { return m_SwipeUpHint; }
    }

    public PulseHint SpecialAbilityHint
    {
        get { return m_SpecialAbilityHint; }
    }

    #endregion
}
