using UnityEngine;
using UnityEngine.SceneManagement;

// The pause menu over the game scene: resume, start over and home buttons. The fail popup has no
// resume: the run is over.
public static partial class Scenes
{
    public static void RegisterPauseMenus()
    {
        SceneManager.RegisterScene("PAUSE_MENU", () => BuildPauseMenu(new GameObject("PauseMenu").AddComponent<PauseMenuView>()));
        SceneManager.RegisterScene("FAIL_POPUP", () => BuildPauseMenu(new GameObject("FailPopup").AddComponent<FailPopupView>()));
    }

    private static void BuildPauseMenu(PauseMenuView view)
    {
        if (!(view is FailPopupView))
        {
            Set(view, "m_ResumeButton", AddUiButton<UIButton>(view.gameObject, "ResumeButton", new Vector3(0f, 150f, 0f)));
        }
        Set(view, "m_ResetLevelButton", AddUiButton<UIButton>(view.gameObject, "StartOverButton", Vector3.zero));
        Set(view, "m_HomeButton", AddUiButton<UIButton>(view.gameObject, "HomeButton", new Vector3(0f, -150f, 0f)));
    }
}
