using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The app store's buy popup (a view of the store package, see stubs/InAppStore): its offer is the
// store's art, so the scene holds a plain view with its close and buy buttons.
public static partial class Scenes
{
    public static void RegisterStore()
    {
        SceneManager.RegisterScene("BUY_BOT_POPUP", BuildBuyBotPopup);
    }

    private static void BuildBuyBotPopup()
    {
        GameObject root = new GameObject("BuyBotPopup");
        BuyBotPopupView view = root.AddComponent<BuyBotPopupView>();
        view.AddClosingButton(AddUiButton<UIButton>(root, "CloseButton", new Vector3(450f, 250f, 0f)), null);
        view.m_BuyButton = AddUiButton<UIButton>(root, "BuyButton", new Vector3(0f, -300f, 0f));
    }
}

/// <summary>
/// Stands in for the store's buy popup, opened on the bot of the flow parameter "Character" (NONE
/// for the whole store, which offers no single pack here). The buy button asks the store for the
/// bot's pack; the close button and the back key close it.
/// </summary>
public class BuyBotPopupView : BackClosedView
{
    public UIButton m_BuyButton;

    private string m_PackName;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        GameEnums.eCharacters character = (GameEnums.eCharacters)parameters["Character"];
        m_PackName = character != GameEnums.eCharacters.NONE ? (string)PackDefinition.Instance.GetPackForItem(character.ToString()) : null;
        m_BuyButton.gameObject.SetActive(m_PackName != null);
        m_BuyButton.ButtonFiredResponse += () => InAppStore.Instance.Purchase(m_PackName);
    }
}
