/*
 * Exposes one child line's clip at a time as its own AudioClip, and each OnEnded moves to the next
 * child, wrapping to the first after the last, so the manager can replay the same resource until
 * IsCurrentLast.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Voiceovers.VoiceoverResources
{
    /// <summary>
    /// Lines played one after another as one voice-over: each ending moves to the next line.
    /// </summary>
    public class VoiceoverSequence : VoiceoverResource
    {
        #region Members

        [SerializeField]
        protected List<VoiceoverResource> m_Voiceovers = new List<VoiceoverResource>();

        protected int m_CurrentIndex;

        #endregion

        #region Properties

        public override AudioClip AudioClip
        {
            get { return m_CurrentIndex < m_Voiceovers.Count ? m_Voiceovers[m_CurrentIndex].AudioClip : null; }
        }

        public bool IsCurrentLast
        {
            get { return m_CurrentIndex >= m_Voiceovers.Count - 1; }
        }

        #endregion

        #region Public Methods

        public override void OnEnded()
        {
            base.OnEnded();
            // IsCurrentLast is read before the index moves: with three lines, endings take it from
            // 0 to 1, 1 to 2, and 2 back to 0.
            m_CurrentIndex = IsCurrentLast ? 0 : m_CurrentIndex + 1;
        }

        #endregion
    }
}
