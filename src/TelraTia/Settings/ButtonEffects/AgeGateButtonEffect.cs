/*
 * Runs an age gate when a settings button is released and opens the settings screen additively
 * once the gate is passed. Release passes through ArePreconditionsSatisfied, which subclasses can
 * override. It then either shows a gate built from the challenge type and the leaving flag, or
 * goes straight to success when the gate is switched off. The configuration for m_ConfigID, or an
 * assigned SettingsConfiguration, can change the flow action and whether the gate is used.
 */
using System;
using TelraTia.AgeGates;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.ButtonEffects.JSON;
using TelraTia.BelnoTra.Configurations;
using TelraTia.Settings.Configurations;
using UnityEngine;

namespace TelraTia.Settings.ButtonEffects
{
    public class AgeGateButtonEffect : BUIButtonEffect, ISettingsConfigurable
    {
        #region Properties

        // ISettingsConfigurable
        public SettingsConfiguration Configuration
        {
            set { SetConfiguration(value); }
        }

        [SerializeField]
        protected SettingsConfiguration m_Configuration;

        [Header("Age Gate Button Efffect")]
        [SerializeField]
        protected string m_AgeGateFlowAction = "GO_TO_AGE_GATE";
        [SerializeField]
        private bool m_ShowLeavingAgeGate = true;
        [SerializeField]
        AgeGate.eChallengeType m_ChallengeType;
        [SerializeField]
        private bool m_UseAgeGate = true;

        public bool UseAgeGate
        {
            get { return m_UseAgeGate; }
            set { m_UseAgeGate = value; }
        }

        public string AgeGateFlowAction
        {
            get { return m_AgeGateFlowAction; }
            set { m_AgeGateFlowAction = value; }
        }

        #endregion

        protected override void OnButtonReleased(IBUIButton button)
        {
            base.OnButtonReleased(button);

            if (ArePreconditionsSatisfied())
            {
                // Cancellation and failure do nothing unless a subclass overrides them.
                if (m_UseAgeGate)
                    ShowAgeGate(OnAgeGateCancellation, OnAgeGateFailure, OnAgeGateSuccess);
                else
                    OnAgeGateSuccess();
            }
        }

        protected override void OnConfigurationUpdated(BelnoTraConfiguration config)
        {
            base.OnConfigurationUpdated(config);

            // Applies only when the configuration has an entry for this button's ID. An empty
            // FlowAction keeps the current value, and UseAgeGate receives the flag by ref, so it
            // can leave or replace it.
            if (config.ButtonEffectsSettings.ContainsKey(m_ConfigID))
            {
                var settings = config.ButtonEffectsSettings[m_ConfigID];

                var strAgeGateFlowAction = settings.FlowAction;
                if(!String.IsNullOrEmpty(strAgeGateFlowAction))
                {
                    m_AgeGateFlowAction = strAgeGateFlowAction;
                }

                settings.UseAgeGate(ref m_UseAgeGate);
            }
        }

        protected virtual bool ArePreconditionsSatisfied()
        {
            return true;
        }

        protected virtual void OnAgeGateCancellation()
        {
        }

        protected virtual void OnAgeGateFailure()
        {
        }

        protected virtual void OnAgeGateSuccess()
        {
            // Passing the gate leads on to the settings.
            FlowManager.Instance.TriggerAction("GO_TO_SETTINGS", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        /// <summary>
        /// A null configuration is ignored. Otherwise the flow action is replaced, even if it is
        /// empty, unlike in OnConfigurationUpdated.
        /// </summary>
        private void SetConfiguration(SettingsConfiguration configuration)
        {
            if (configuration != null)
            {
                m_Configuration = configuration;

                m_AgeGateFlowAction = m_Configuration.AgeGateFlowAction;
            }
        }

        private void ShowAgeGate(Action onCancel, Action onFail, Action onSuccess)
        {
            // A new builder is made on every release. The handlers are attached before
            // ShowAgeGate, so an outcome raised during that call still reaches them.
            var ageGateBuilder = new AgeGateBuilder();
            ageGateBuilder.ChallengeType = m_ChallengeType;
            ageGateBuilder.ShowLeavingAgeGate = m_ShowLeavingAgeGate;
            ageGateBuilder.Cancelled += onCancel;
            ageGateBuilder.Failed += onFail;
            ageGateBuilder.Succeeded += onSuccess;
            ageGateBuilder.ShowAgeGate();
        }
    }
}
