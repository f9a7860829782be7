/*
 * Controls the main menu view's lifecycle. On load, it decides whether the menu goes to the payoff
 * sequence or starts normally, and it keeps the menu context in step with focus changes.
 * m_GotoPayoff, set in OnViewLoaded, later decides in OnViewOpened whether the normal initial
 * state and UI are applied. Returning from the new-game-plus popup records the answer, reloads the
 * loading screen for the main menu and triggers the unlock action additively. A string passed to
 * OnOpenUrl whose third slash-separated part is "store" opens the buy-bot popup.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Budge.UI;

public class MainMenuView : View {
    private const string NEW_GAME_PLUS_POPUP_VIEW_NAME = "NEW_GAME_PLUS_POPUP";
    private const string UNLOCK_NEW_GAME_PLUS_ACTION_KEY = "UNLOCK_NEW_GAME_PLUS";
    protected bool m_IsCodyInDuringFocusLost;
    [SerializeField]
    private MainMenuContext m_MainMenuContext;
    private bool m_GotoPayoff = false;

    public bool GotoPayoff
    {
        get
        {
            return m_GotoPayoff;
        }
    }

    protected override void Awake() {
        base.Awake();
        NativeApp.SetListener (this);
    }

    public override void OnViewLoaded (Dictionary<string, object> parameters) 
	{
		// Falls back to a child MainMenuContext when none is assigned in the inspector.
		if(m_MainMenuContext == null){
			m_MainMenuContext = GetComponentInChildren<MainMenuContext>();
		}

        m_MainMenuContext.ShowUiElement(true);
        SingletonComponent<DisasterManager>.Instance.CurrentLevelDeathCount = 0;
        
        string fromViewKey = FlowManager.Instance.FromViewKey;
        // Only returns from GAME_SCENE outside MOROCCO_ESCAPE can lead to the payoff path.
        if (fromViewKey == "GAME_SCENE" && SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType != GameEnums.eGameType.MOROCCO_ESCAPE) {

            // A FAIL_GO_TO_MAIN_MENU parameter initializes without payoff; any other non-null
            // value skips Initialize here and leaves m_GotoPayoff unchanged. The cast assumes the
            // value is a string.
            if (parameters.ContainsKey("Parameters") && parameters["Parameters"] != null)
            {
                if((string)parameters["Parameters"] == "FAIL_GO_TO_MAIN_MENU"){
                    MainMenuContext.Instance.Initialize();
                    m_GotoPayoff = false;
                }
            }
            else{
                // With no parameter, the context starts with SetInitialState(true) and the payoff
                // flag is raised, so OnViewOpened skips its own setup.
                MainMenuContext.Instance.Initialize();
                MainMenuContext.Instance.SetInitialState(true);
                m_GotoPayoff = true;
            }
        
        }
        else {
            m_GotoPayoff = false;
            MainMenuContext.Instance.Initialize();
        }

        LoadingScreen loadingScreenInstance = FlowManager.Instance.GetComponentInChildren<LoadingScreen>(true);
        // The main-menu setup is applied only when the loading screen has no portal objective
        // pending.
        if (loadingScreenInstance != null && (loadingScreenInstance as TransformerLoadingScreen).PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.NONE) {
            (loadingScreenInstance as TransformerLoadingScreen).SetupForMainMenu();
        }

        base.OnViewLoaded(parameters);
    }

    public override void GainFocus (Dictionary<string, object> parameters) {
        base.GainFocus(parameters);
        
        if (FlowManager.Instance.FromViewKey == NEW_GAME_PLUS_POPUP_VIEW_NAME) {
            // parameters must contain an ACTION entry, and only the exact string YES counts as
            // acceptance.
            SingletonComponent<DisasterManager>.Instance.UnlockNewGamePlus(parameters["ACTION"].ToString() == "YES");
            
            LoadingScreen loadingScreenInstance = FlowManager.Instance.GetComponentInChildren<LoadingScreen>(true);
            
            // Falls back to a TransformerLoadingScreen under the MainMenuView in the scene when
            // the FlowManager has none.
            if (loadingScreenInstance == null) {
                MainMenuView mainMenu = FindObjectOfType<MainMenuView>();
                if (mainMenu != null) {
                    loadingScreenInstance = mainMenu.GetComponentInChildren<TransformerLoadingScreen>(true);
                }
            }

            if (loadingScreenInstance != null) {
                (loadingScreenInstance as TransformerLoadingScreen).OnMainMenuReload();
            }

            FlowManager.Instance.TriggerAction(UNLOCK_NEW_GAME_PLUS_ACTION_KEY, null, null, LoadSceneMode.Additive);
        }
	}

	protected override void OnFocusGain()
	{
        // Touch handling is re-enabled only if the TouchManager instance exists.
        if (!TouchManager.IsInstanceNull) {
            TouchManager.Instance.IsHandlingTouches = true;
        }

        m_MainMenuContext.ShowUiElement(true);
        base.OnFocusGain();
		// Replays Cody's entrance in the HAPPY state only when Cody was in at the moment focus was
		// lost.
		if(m_IsCodyInDuringFocusLost){
			m_IsCodyInDuringFocusLost = false;
			MainMenuContext.Instance.Cody.PlayIn(CodyController.eCodyState.HAPPY);
		}

        m_MainMenuContext.OnFocusGain();
    }

	protected override void OnFocusLost()
	{
		// Captured before the base handler and the context react to the focus loss.
		m_IsCodyInDuringFocusLost = MainMenuContext.Instance.Cody.IsCodyIn;
		base.OnFocusLost();
        m_MainMenuContext.OnFocusLost();

        // The UI is hidden, after a 0.5 second delay, only for these two actions.
        if (FlowManager.Instance.PreviousActionKey == "GO_TO_INFO_MENU" || FlowManager.Instance.PreviousActionKey == "GO_TO_BUY_BOT_POPUP"){
            CoroutineUtils.CoroutineRunner.DelayedInvokation(MainMenuContext.Instance.HideUiElement, 0.5f);
        }
    }
    
    protected override void OnViewOpened() {
        base.OnViewOpened();

        // When m_GotoPayoff is true, the context already received SetInitialState(true) in
        // OnViewLoaded, so the normal state is not applied.
        if (!m_GotoPayoff) {
            MainMenuContext.Instance.SetInitialState(false);
            MainMenuContext.Instance.ShowUiElement(true);
        }
    }

    /// <summary>
    /// Opens the buy-bot popup with no preselected character; subclasses can override this.
    /// </summary>
    protected virtual void TriggerStore() {
        GenericFunctions.ShowBuyBotPopup(GameEnums.eCharacters.NONE);
    }

    protected override void StartClosingSequence() {
        MoreAppsManager.Instance.HideMoreAppsButtonImmediately();
        base.StartClosingSequence();
    }

    private void OnOpenUrl(string json) {
        if (json != null) {
            string[] urlArray = json.Split("/"[0]);
            
            if (urlArray.Length >= 3 && !string.IsNullOrEmpty(urlArray[2]) && urlArray[2] == "store") {
                TriggerStore();
            }
        }
    }
}
