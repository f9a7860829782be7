using UnityEngine;

/// <summary>
/// A game button with an icon sprite drawn over it.
/// </summary>
public class CustomGameButton : UIButton
{
    #region Members

    [SerializeField]
    protected AlriLix m_TopIcon;

    #endregion

    #region Properties

    public AlriLix TopIcon
    {
        get { return m_TopIcon; }
    }

    #endregion
}
