/*
 * Forwards an action key unchanged to FlowManager.TriggerAction, defaulting to additive loading
 * with no parameters or display callback, and returns its result.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public static class TransformersFlowManagerExtensions
{
	public static bool TriggerTransformersAction(this FlowManager flowManager, string actionKey,
		Dictionary<string, object> parameters = null,
		FlowManager.OnViewDisplayed onViewDisplayed = null,
		LoadSceneMode loadingMode = LoadSceneMode.Additive)
	{
		return flowManager.TriggerAction(actionKey, parameters, onViewDisplayed, loadingMode);
	}
}
