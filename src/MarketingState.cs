using Bravinex.GenericFunctions;
using UnityEngine;

public class MarketingState : MainMenuState
{
	//=====================================
	// Public Methods
	//=====================================

	protected override void Awake()
	{
		base.Awake();
	}

	public override void OnBegin()
	{
		base.OnBegin();

		// check to see if there are any new disasters to play
		GameEnums.eLevel unlockedDisasterLevel = SingletonComponent<DisasterManager>.Instance.CheckUnlockedStatus();

		// add a new game loop completed
		RateThisAppManager.Instance.GameLoopsCompleted++;

		// play the unlocked disaster's intro sequence
		if ( unlockedDisasterLevel != GameEnums.eLevel.NONE )
		{
			m_NextStateID = eMainMenuStateId.NEW_DISASTER_STATE;
		}
		else
		{
			// go to the disaster menu
			m_NextStateID = eMainMenuStateId.DISASTER_MENU_STATE;

			bool ftuxCompleted = SaveManager.Instance.Load( "FTUX_Completed", false );
			if ( ftuxCompleted == true )
			{
				var mainMenuView = FlowManager.Instance.CurrentView as MainMenuView;

				// check to see if we need to show rate this app 
				if ( mainMenuView != null && 
					 mainMenuView.GotoPayoff )
				{
					// After a payoff, the rate prompt is tried first; the interstitial shows only
					// if the prompt was not shown.
					if ( !TryToShowRateThisApp() )
					{
						AdvertisementHelper.ShowInterstitial(adHook: "MainMenu");
					}
				}
				else if ( SingletonComponent< DisasterManager >.Instance.CurrentLevelData.CityType != GameEnums.eLevel.NONE )
				{
					AdvertisementHelper.ShowInterstitial( adHook: "HomeButton" );
				}
			}
		}

		EndOutroSequence();
	}

	protected override void EndOutroSequence()
	{
		base.EndOutroSequence();
	}

	//=====================================
	// Private Methods
	//=====================================

	private bool TryToShowRateThisApp()
	{
		bool onlyPaidUsersShouldRate = ConfigurationManager.Instance.GetBoolValue( "RateThisAppForPaidUsers", false );
		bool aUserShouldRate = true;

		// Check to see if the current user should be consider for 
		// this promo to be shown. If the promo is for only paid users
		// and the user is not paid, then we should jump to the else
		// and proceed on as normal.
		if ( onlyPaidUsersShouldRate )
		{
			bool isPaidUser = GenericFunctions.IsPaidUser();
			aUserShouldRate = isPaidUser;
		}

		if ( aUserShouldRate && RateThisAppManager.Instance.TriggerPopup() )
		{
			FlowManager.Instance.TriggerAction( "GO_TO_RATE_THIS_APP" );
			return true;
		}

		return false;
	}
}
