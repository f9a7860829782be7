using UnityEngine;

/// <summary>
/// Skip control for the tutorial; also bound to the back button while visible.
/// </summary>
public class FtuxSkipButton : MonoBehaviour
{
    [SerializeField] private CustomGameButton m_Button = null;

    public void Awake()
    {
        m_Button.ButtonFiredResponse += OnSkipFired;

        // Hide unless the FTUX is being replayed or this is an editor or debug build.
        if (!SaveManager.Instance.Load("FTUX_Replay", false) &&
            !Application.isEditor && !Debug.isDebugBuild)
        {
            // Disabled before any back-button binding, so a hidden button never skips through the
            // back key.
            this.gameObject.SetActive(false);
        }
        else
        {
            // Binded to android back button
            FlowManager.Instance.OnBackButtonPressed += OnSkipFired;
        }
    }

    /// <summary>
    /// Clears the whole back-button delegate, not just this handler, so any other listener is
    /// dropped too.
    /// </summary>
    public void OnDestroy()
    {
        // Binded to android back button
        FlowManager.Instance.OnBackButtonPressed = null;
    }

    // 1. Release listener bound to android back button.
    // 2. Stop firing on skip button.
    // 3. Bypass the FTUX
    // 4. Hide Skip button after bypassing.
    void OnSkipFired()
    {
        // Unbinding both sources first keeps a second press from skipping twice.
        FlowManager.Instance.OnBackButtonPressed = null;
        m_Button.ButtonFiredResponse -= OnSkipFired;

        // Skip FTUX
        (GamePlayContext.Instance as GamePlayContextFtux).OnSkipTutorial();
        this.gameObject.SetActive(false);
    }
}
