/// <summary>
/// String-backed ids of the gameplay context's states; each state copies its inspector id into
/// StateId so the context can look it up.
/// </summary>
public class eGamePlayStateID : TypeSafeEnum
{
    #region Values
    public static readonly eGamePlayStateID INTRO = new eGamePlayStateID();
    public static readonly eGamePlayStateID PLAY = new eGamePlayStateID();
    public static readonly eGamePlayStateID TAGTEAM_RESCUE_STRAGGLERS = new eGamePlayStateID();
    public static readonly eGamePlayStateID OUTRO_RESCUE_STRAGGLERS = new eGamePlayStateID();
    public static readonly eGamePlayStateID OUTRO = new eGamePlayStateID();
    public static readonly eGamePlayStateID WINNING = new eGamePlayStateID();
    #endregion
}
