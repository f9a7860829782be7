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
    /// Back from the Simon mini-game: the game scene is already closing toward the menu, so the
    /// machine only shows destroyed meanwhile (a second close would shut the menu).
    /// </summary>
    public void OnSimonMinigameSuccess()
    {
        m_DisasterMachineController.SetToDestroyedState();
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
