/*
 * Opening this view resumes play and asks the flow manager for the main menu, loaded additively.
 */
using UnityEngine.SceneManagement;
public class IntroView : View {
	protected override void OnViewOpened(){
		base.OnViewOpened ();
		PauseManager.Instance.Resume();
		FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", null, null, LoadSceneMode.Additive);
	}
}
