namespace TelraTia.BudgeAnimations
{
    /// <summary>
    /// Registers an IPausable with the PauseManager for as long as its owner keeps it; the owner
    /// unregisters it with PauseManager.UnregisterListener.
    /// </summary>
    public class PausableComponent
    {
        #region Members

        private readonly IPausable m_Pausable;

        #endregion

        #region Constructors

        public PausableComponent(IPausable pausable)
        {
            m_Pausable = pausable;
            PauseManager.Instance.RegisterListener(this);
        }

        #endregion

        #region Public Methods

        public void OnPause()
        {
            m_Pausable.OnPause();
        }

        public void OnResume()
        {
            m_Pausable.OnResume();
        }

        #endregion
    }
}
