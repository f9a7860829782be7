using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
    /// <summary>
    /// Sets up an age gate and shows it through the flow (action GO_TO_AGE_GATE, the gate in the
    /// parameters); the age gate view reports how it ended to the handlers.
    /// </summary>
    public class AgeGateBuilder
    {
        #region Members

        public const string SHOW_AGE_GATE_ACTION = "GO_TO_AGE_GATE";

        public AgeGate.eChallengeType ChallengeType;
        public bool ShowLeavingAgeGate;
        public Action Cancelled;
        public Action Failed;
        public Action Succeeded;

        #endregion

        #region Public Methods

        public void ShowAgeGate()
        {
            AgeGate ageGate = new AgeGate(ChallengeType, ShowLeavingAgeGate);
            ageGate.Cancelled = Cancelled;
            ageGate.Failed = Failed;
            ageGate.Succeeded = Succeeded;

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { AgeGate.PARAMETER_KEY, ageGate }
            };
            FlowManager.Instance.TriggerAction(SHOW_AGE_GATE_ACTION, parameters, null, LoadSceneMode.Additive);
        }

        #endregion
    }
}
