using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates.Legacy.Views
{
    /// <summary>
    /// Shows an age gate's challenge; the player taps the digit buttons in the asked order. The
    /// view closes on the last digit or on cancel, then tells the gate how it ended.
    /// </summary>
    public class SequenceAgeGateView : View
    {
        #region Members

        private const string CLOSE_ACTION = "CLOSE";

        // Button i enters the digit i.
        [SerializeField]
        protected List<UIButton> m_DigitButtons = new List<UIButton>();
        [SerializeField]
        protected UIButton m_CancelButton;
        [SerializeField]
        protected GameObject m_LeavingNotice;

        protected AgeGate m_AgeGate;
        protected readonly List<int> m_Answer = new List<int>();
        protected Action m_Outcome;

        #endregion

        #region Properties

        public string ChallengeText
        {
            get { return m_AgeGate != null ? m_AgeGate.ChallengeText : string.Empty; }
        }

        #endregion

        #region Public Methods

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);
            m_AgeGate = parameters[AgeGate.PARAMETER_KEY] as AgeGate;
            m_Answer.Clear();
            m_Outcome = null;
            if (m_LeavingNotice != null)
            {
                m_LeavingNotice.SetActive(m_AgeGate.ShowLeavingAgeGate);
            }
            foreach (UIButton button in m_DigitButtons)
            {
                button.RegisterObserver(this);
            }
            m_CancelButton.RegisterObserver(this);
            Debug.Log("Age gate: " + ChallengeText);
        }

        public override void OnNotify(ISubject subject, object args)
        {
            base.OnNotify(subject, args);
            UIButton button = subject as UIButton;
            // Once answered or cancelled, further presses are ignored while the view closes.
            if (button == null || button.State != ButtonComponent.ButtonState.ButtonFire || m_Outcome != null)
            {
                return;
            }
            if (button == m_CancelButton)
            {
                Finish(m_AgeGate.Cancelled);
            }
            else if (m_DigitButtons.Contains(button))
            {
                m_Answer.Add(m_DigitButtons.IndexOf(button));
                if (m_Answer.Count == m_AgeGate.SequenceLength)
                {
                    Finish(m_AgeGate.IsRightAnswer(m_Answer) ? m_AgeGate.Succeeded : m_AgeGate.Failed);
                }
            }
        }

        #endregion

        #region Protected Methods

        protected void Finish(Action outcome)
        {
            // An outcome without handler still closes the gate.
            m_Outcome = outcome ?? delegate { };
            FlowManager.Instance.TriggerAction(CLOSE_ACTION, null, null, LoadSceneMode.Additive);
        }

        /// <summary>
        /// The outcome is told once the gate has closed, so what it opens comes after it.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            foreach (UIButton button in m_DigitButtons)
            {
                button.UnregisterObserver(this);
            }
            m_CancelButton.UnregisterObserver(this);
            Action outcome = m_Outcome;
            m_Outcome = null;
            outcome.SafeInvoke();
        }

        #endregion
    }
}
