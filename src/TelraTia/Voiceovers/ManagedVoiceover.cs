using UnityEngine;
using System;
using TelraTia.Voiceovers.VoiceoverResources;

namespace TelraTia.Voiceovers
{
    /// <summary>
    /// internal representation of a voiceover + tasks, events, etc.
    /// </summary>
    internal class ManagedVoiceover
    {
        // Arbitrary prime numbers to compute to unique hash code
        protected const int ARBITRARY_PRIME_1 = 17;
        protected const int ARBITRARY_PRIME_2 = 23;

        /////////////////////////////////////////////////////////////////
        // PUBLIC VARS

        /// <summary>
        /// Gets or sets the on end action.
        /// </summary>
        /// <value>The on end action.</value>
        public Action<VoiceoverResource> OnEnd { get { return m_OnEnd; } set { m_OnEnd = value; } }

        /// <summary>
        /// Gets or sets the on interrupt action.
        /// </summary>
        /// <value>The on interrupt action.</value>
        public Action<VoiceoverResource> OnInterrupt { get { return m_OnInterrupt; } set { m_OnInterrupt = value; } }

        /// <summary>
        /// Gets or sets the pause action.
        /// </summary>
        /// <value>The on pause action.</value>
        public Action<VoiceoverResource> OnPause { get { return m_OnPause; } set { m_OnPause = value; } }

        /// <summary>
        /// Gets or sets the resume action.
        /// </summary>
        /// <value>The on resume action.</value>
        public Action<VoiceoverResource> OnResume { get { return m_OnResume; } set { m_OnResume = value; } }

        /// <summary>
        /// Gets or sets the on start action.
        /// </summary>
        /// <value>The on start action.</value>
        public Action<VoiceoverResource> OnStart { get { return m_OnStart; } set { m_OnStart = value; } }

        /// <summary>
        /// Gets or sets the on ignore action.
        /// </summary>
        /// <value>The on ignore action.</value>
        public Action<VoiceoverResource> OnIgnore { get { return m_OnIgnore; } set { m_OnIgnore = value; } }
        /////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////
        // PUBLIC NON-VIRTUAL METHODS
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagedVoiceover"/> class.
        /// </summary>
        /// <param name="resource">Resource.</param>
        public ManagedVoiceover(VoiceoverResource resource)
        {
            // Each wrapper works on its own copy of the resource, so per-playback state on it does
            // not touch the shared asset; Destroy releases that copy.
            m_Resource = GameObject.Instantiate(resource) as VoiceoverResource; // makes a copy of the resource
            // The name is copied back because instantiating a Unity object gives the copy a
            // different name.
            m_Resource.name = resource.name;
            m_Resource.Name = resource.Name;
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public void Reset()
        {
            m_DelayTime = 0.0f;
            m_DisableTime = 0.0f;
            m_PlaybackTime = 0.0f;
        }
        /////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////
        // PRIVATE VARS
        VoiceoverResource m_Resource;
        AudioSource m_AudioSource;

        event Action<VoiceoverResource> m_OnEnd;
        event Action<VoiceoverResource> m_OnInterrupt;
        event Action<VoiceoverResource> m_OnPause;
        event Action<VoiceoverResource> m_OnResume;
        event Action<VoiceoverResource> m_OnStart;
        event Action<VoiceoverResource> m_OnIgnore;

        bool m_IsPlaying;

        float m_DelayTime;
        float m_DisableTime;
        float m_PlaybackTime;
        /////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////
        // PROPERTIES
        /// <summary>
        /// Gets the resource that represents the voiceover.
        /// </summary>
        /// <value>The resource.</value>
        public VoiceoverResource Resource { get { return m_Resource; } }

        /// <summary>
        /// Gets or sets the audio source that plays the voiceover.
        /// </summary>
        /// <value>The audio source.</value>
        public AudioSource AudioSource { get { return m_AudioSource; } set { m_AudioSource = value; } }

        /// <summary>
        /// Gets if the voiceover is playing or not.
        /// </summary>
        /// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
        public bool IsPlaying { get { return IsAudioSourcePlaying(); } }

        /// <summary>
        /// Returns true if the voiceover is forced.
        /// </summary>
        public bool IsForced
        {
            get
            {
                return ((m_Resource != null) && (m_Resource.IsForced));
            }
        }

        /// <summary>
        /// Gets the delay duration.
        /// </summary>
        /// <value>The delay duration.</value>
        public float DelayDuration { get { return GetDelayDuration(); } }

        /// <summary>
        /// Gets the disable duration.
        /// </summary>
        /// <value>The disable duration.</value>
        public float DisableDuration { get { return GetDisableDuration(); } }

        /// <summary>
        /// Gets the duration of the playback.
        /// </summary>
        /// <value>The duration of the playback.</value>
        public float PlaybackDuration { get { return GetPlaybackDuration(); } }

        /// <summary>
        /// Gets the post playback delay duration.
        /// </summary>
        /// <value>The post playback delay duration.</value>
        public float PostPlaybackDelayDuration { get { return GetPostPlaybackDelayDuration(); } }

        /// <summary>
        /// Gets or sets the delay time.
        /// </summary>
        /// <value>The delay time.</value>
        public float DelayTime { get { return m_DelayTime; } set { m_DelayTime = value; } }

        /// <summary>
        /// Gets or sets the disable time.
        /// </summary>
        /// <value>The disable time.</value>
        public float DisableTime { get { return m_DisableTime; } set { m_DisableTime = value; } }

        /// <summary>
        /// Gets or sets the playback time.
        /// </summary>
        /// <value>The playback time.</value>
        public float PlaybackTime { get { return m_PlaybackTime; } set { m_PlaybackTime = value; } }
        /////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////
        // METHODS
        // deconstructs the voiceover
        ~ManagedVoiceover()
        {
            // Finalizers run off the main thread, so only plain field clears happen here; the
            // Unity copy is not destroyed.
            m_OnEnd = null;
            m_OnInterrupt = null;
            m_OnPause = null;
            m_OnResume = null;
            m_OnStart = null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ManagedVoiceover;

            if (other == null)
            {
                return false;
            }

            // Two wrappers are equal when they hold the same resource reference; since each
            // constructor makes a new copy, wrappers from separate constructions compare unequal.
            return this.m_Resource == other.Resource;
        }

        public override int GetHashCode()
        {
            int hash = ARBITRARY_PRIME_1;
            // The resource is cast to object so its reference hash is used; the result is 17 times
            // the sum of 23 and that hash, with unchecked overflow.
            hash *= ARBITRARY_PRIME_2 + ((object)m_Resource).GetHashCode();

            return hash;
        }

        public static bool operator ==(ManagedVoiceover a, ManagedVoiceover b)
        {
            // Reference checks avoid calling the overloaded operator recursively; two nulls are
            // equal.
            if (System.Object.ReferenceEquals(null, a))
            {
                return System.Object.ReferenceEquals(null, b);
            }

            return a.Equals(b);
        }

        public static bool operator !=(ManagedVoiceover a, ManagedVoiceover b)
        {
            if (System.Object.ReferenceEquals(null, a))
            {
                return !System.Object.ReferenceEquals(null, b);
            }

            if (System.Object.ReferenceEquals(null, b))
            {
                return !System.Object.ReferenceEquals(null, a);
            }

            return !a.Equals(b);
        }

        public void Destroy()
        {
            // Unity's overloaded null test means an already destroyed copy is skipped.
            if (m_Resource != null) GameObject.Destroy(m_Resource);
            m_OnEnd = null;
            m_OnInterrupt = null;
            m_OnPause = null;
            m_OnResume = null;
            m_OnStart = null;
        }

        public void OnEnded()
        {
            if (m_Resource != null)
            {
                // The end callback runs before the resource's own end handling.
                if (m_OnEnd != null) m_OnEnd.Invoke(m_Resource);
                m_Resource.OnEnded();
            }
        }

        public void OnInterrupted()
        {
            if ((m_Resource != null) && (m_OnInterrupt != null)) m_OnInterrupt.Invoke(m_Resource);
        }

        public void OnStarted()
        {
            if (m_Resource != null)
            {
                // The start callback runs before the resource's own start handling.
                if (m_OnStart != null) m_OnStart.Invoke(m_Resource);
                m_Resource.OnStarted();
            }
        }

        public void OnIgnored()
        {
            if ((m_Resource != null) && (m_OnIgnore != null)) m_OnIgnore.Invoke(m_Resource);
        }

        public void Play()
        {
            // Without both an audio source and a resource, Play does nothing and raises no
            // callback.
            if ((m_AudioSource != null) && (m_Resource != null))
            {
                // Update the clip
                AudioClip audioClip = m_Resource.AudioClip;
                if (audioClip != null)
                {
                    // 1) Setup the clip in AudioSource
                    m_AudioSource.clip = audioClip;

                    // 2) Calculate the duration
                    double duration = (double)audioClip.samples / audioClip.frequency;

                    // 3) Calculate the playback start time
                    double startTime = AudioSettings.dspTime + (1.0 / AudioSettings.outputSampleRate);

                    // 4) Schedule the playback and end handling of the audio clip
                    m_AudioSource.PlayScheduled(startTime);
                    // The end is pinned to the start plus the clip length, so playback stops
                    // exactly at the clip end on the DSP clock.
                    m_AudioSource.SetScheduledEndTime(startTime + duration);
                }
            }
        }

        public void Stop()
        {
            if (m_AudioSource != null)
            {
                m_AudioSource.Stop();
            }
        }

        public void Pause()
        {
            if (m_AudioSource != null) m_AudioSource.Pause();
            // The pause callback fires even when there is no audio source.
            OnPaused();
        }

        public void Resume()
        {
            if (m_AudioSource != null) m_AudioSource.UnPause();
            // The resume callback fires even when there is no audio source.
            OnResumed();
        }

        private float GetDelayDuration()
        {
            if (m_Resource != null) return m_Resource.DelayDuration;

            return 0.0f;
        }

        private float GetDisableDuration()
        {
            if (m_Resource != null) return m_Resource.DisableDuration;

            return 0.0f;
        }

        private float GetPlaybackDuration()
        {
            if (m_Resource != null) return m_Resource.PlaybackDuration;

            return 0.0f;
        }

        private float GetPostPlaybackDelayDuration()
        {
            if (m_Resource != null) return m_Resource.PostPlaybackDelayDuration;

            return 0.0f;
        }

        private bool IsAudioSourcePlaying()
        {
            return ((m_AudioSource != null) && (m_AudioSource.isPlaying));
        }

        private void OnPaused()
        {
            if ((m_Resource != null) && (m_OnPause != null)) m_OnPause.Invoke(m_Resource);
        }

        private void OnResumed()
        {
            if ((m_Resource != null) && (m_OnResume != null)) m_OnResume.Invoke(m_Resource);
        }
        /////////////////////////////////////////////////////////////////
    }
}
