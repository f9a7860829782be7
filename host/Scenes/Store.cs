using UnityEngine;
using UnityEngine.SceneManagement;

// The app store's buy popup (a view of the store package, see stubs/InAppStore): its offer and
// buttons are the store's art, so the scene holds a plain view that stays open until closed.
public static partial class Scenes
{
    public static void RegisterStore()
    {
        SceneManager.RegisterScene("BUY_BOT_POPUP", () => new GameObject("BuyBotPopup").AddComponent<View>());
    }
}
