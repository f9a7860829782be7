using UnityEngine;

/// <summary>
/// Disaster-machine game: a catch-baddies run that ends with the leader fight, after which the bot
/// reaches the machine and the Simon mini-game defuses it.
/// </summary>
public class DisasterMachineContext : GamePlayContextCatchBaddies
{
    #region Members
    protected const int MISSION_INDEX_AT_REAL_DISASTER_MACHINE = 7;

    [Header("Disaster Machine")]
    [SerializeField]
    protected DisasterMachineController m_DisasterMachineController = null;
    #endregion

    #region Properties / Accessors
    public DisasterMachineController DisasterMachineController { get { return m_DisasterMachineController; } }
    #endregion

    #region Public Methods
    /// <summary>
    /// Back from the Simon mini-game: the leader outro destroys the machine and closes the scene.
    /// </summary>
    public void OnSimonMinigameSuccess()
    {
        MorbotLeaderOutroState outro = m_CurrentState as MorbotLeaderOutroState;
        if (outro != null)
        {
            outro.OnSimonMinigameSuccess();
        }
    }
    #endregion

    #region Protected Methods
    protected override void DoCustomInit()
    {
        base.DoCustomInit();

        m_DisasterMachineController.Initialize();
        m_DisasterMachineController.Type = (SingletonComponent<DisasterManager>.Instance.CurrentLevelData.CurrentMissionIndex == MISSION_INDEX_AT_REAL_DISASTER_MACHINE)
            ? DisasterMachineController.DisasterMachineType.REAL
            : DisasterMachineController.DisasterMachineType.DECOY;
    }
    #endregion
}
