using UnityEngine;
using Xunit;

// The state machine as the main menu runs it: MainMenuContext enters a state by id, updates it
// every frame and, once the state is done, hands on to the id the state named.
public class StateMachineTests
{
    private static T AddState<T>(GameObject menu, string stateId) where T : MainMenuState
    {
        GameObject stateObject = new GameObject(stateId);
        stateObject.SetActive(false);
        stateObject.transform.SetParent(menu.transform);
        T state = stateObject.AddComponent<T>();
        state.m_MainMenuStateId = stateId;
        stateObject.SetActive(true);
        return state;
    }

    [Fact]
    public void MenuContextHandsOnFromMarketingToTheStateItNames()
    {
        EngineLoop.Reset();
        // Griffin Rock's Morbot King is beaten and Seaweed Town is not unlocked yet, so marketing
        // names the new-city state.
        SaveManager.Instance.Save("GriffinRockCurrentMissionIndex", 5);
        Scenes.BuildDisasterManager();

        GameObject menu = new GameObject("MainMenuContext");
        MainMenuContext context = menu.AddComponent<MainMenuContext>();
        MarketingState marketing = AddState<MarketingState>(menu, eMainMenuStateId.MARKETING_STATE);
        MainMenuState newDisaster = AddState<MainMenuState>(menu, eMainMenuStateId.NEW_DISASTER_STATE);
        AddState<MainMenuState>(menu, eMainMenuStateId.DISASTER_MENU_STATE);
        EngineLoop.Frame(1f / 30f);

        context.SetCurrentState(eMainMenuStateId.MARKETING_STATE);
        Assert.Same(marketing, context.CurrentState);
        Assert.Same(context, marketing.CurrentMainMenuContext);
        Assert.True(marketing.IsDone);
        Assert.Equal((string)eMainMenuStateId.NEW_DISASTER_STATE, marketing.NextStateID);

        EngineLoop.Frame(1f / 30f);
        Assert.Same(newDisaster, context.CurrentState);
        Assert.Same((TypeSafeEnum)eMainMenuStateId.MARKETING_STATE, context.PreviousStateId);
        Assert.True(SingletonComponent<TouchManager>.Instance.IsHandlingTouches);

        // A state that is not done stays current.
        EngineLoop.Run(10);
        Assert.Same(newDisaster, context.CurrentState);

        // An id no state carries leaves the context without a state.
        context.SetCurrentState(eMainMenuStateId.CHARACTER_PAYOFF_STATE);
        Assert.Null(context.CurrentState);
        Assert.Same((TypeSafeEnum)eMainMenuStateId.NEW_DISASTER_STATE, context.PreviousStateId);
    }
}
