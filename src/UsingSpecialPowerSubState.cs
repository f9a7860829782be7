using UnityEngine;

/// <summary>
/// Base of the sub-states that run a bot's special power while in special mode. The power itself
/// decides when it is done (m_IsDone); the state then goes on to its end state, running.
/// </summary>
public class UsingSpecialPowerSubState : CharacterSubState
{
    #region Unity Life Cycle
    /// <summary>
    /// Some powers fetch their pooled special here; the pool is filled by the gameplay context
    /// before the character starts.
    /// </summary>
    protected virtual void Start()
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The power clears what it touches, so a hit does not interrupt it.
    /// </summary>
    public override void OnObstacleHitted()
    {
    }

    /// <summary>
    /// The meter may run out while the power plays: the power still finishes, and running then
    /// leaves special mode because Character.SpecialModeFinishing is set.
    /// </summary>
    public override void OnSpecialDone()
    {
    }
    #endregion

    #region Protected Methods
    protected void StartSFX(AudioClip clip)
    {
        StartSFX(clip, false);
    }
    #endregion
}
