using UnityEngine;

namespace TelraTia.Voiceovers.VoiceoverResources
{
    /// <summary>
    /// A voice-over line: its clip and how the VoiceoverManager schedules it. The game loads it by
    /// name from Resources (VOController.VO_Path + name).
    /// </summary>
    public class VoiceoverResource : ScriptableObject
    {
        #region Members

        [SerializeField]
        protected string m_Name;
        [SerializeField]
        protected AudioClip m_AudioClip;
        // A forced line interrupts the one playing; otherwise a line asked for while another plays
        // is dropped, unless it is queueable.
        [SerializeField]
        protected bool m_IsForced;
        [SerializeField]
        protected bool m_IsQueueable;
        [SerializeField]
        protected float m_DelayDuration;
        // How long the same line can't be played again after it ended.
        [SerializeField]
        protected float m_DisableDuration;
        [SerializeField]
        protected float m_PostPlaybackDelayDuration;

        #endregion

        #region Properties

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public virtual AudioClip AudioClip
        {
            get { return m_AudioClip; }
            set { m_AudioClip = value; }
        }

        public bool IsForced
        {
            get { return m_IsForced; }
        }

        public bool IsQueueable
        {
            get { return m_IsQueueable; }
            set { m_IsQueueable = value; }
        }

        public float DelayDuration
        {
            get { return m_DelayDuration; }
        }

        public float DisableDuration
        {
            get { return m_DisableDuration; }
        }

        /// <summary>
        /// The clip's length.
        /// </summary>
        public float PlaybackDuration
        {
            get { return AudioClip != null ? AudioClip.length : 0f; }
        }

        public float PostPlaybackDelayDuration
        {
            get { return m_PostPlaybackDelayDuration; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called by the manager when playback of the current clip starts.
        /// </summary>
        public virtual void OnStarted()
        {
        }

        /// <summary>
        /// Called by the manager when playback of the current clip has ended.
        /// </summary>
        public virtual void OnEnded()
        {
        }

        #endregion
    }
}
