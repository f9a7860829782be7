namespace TelraTia.BudgeAnimations
{
    /// <summary>
    /// Something that stops and goes on with the game's pause.
    /// </summary>
    public interface IPausable
    {
        void OnPause();
        void OnResume();
    }
}
