using UnityEngine;

/// <summary>
/// Yield instruction used in per-frame loops: holds the coroutine for the rest of this frame, then
/// for as long as the game is paused. One instance can be yielded again and again; the flag names
/// the wait its holder stands for (an end-of-frame wait or a plain frame wait), both one frame here.
/// </summary>
public class WaitIfPaused : CustomYieldInstruction
{
    #region Members

    private bool m_HasWaitedFrame;

    #endregion

    #region Constructors

    public WaitIfPaused(bool waitForEndOfFrame)
    {
    }

    #endregion

    #region Properties

    public override bool keepWaiting
    {
        get
        {
            if (!m_HasWaitedFrame)
            {
                m_HasWaitedFrame = true;
                return true;
            }

            if (!PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused)
            {
                return true;
            }

            // Ready for the next yield of the same instance.
            m_HasWaitedFrame = false;
            return false;
        }
    }

    #endregion
}
