using System;
using System.Collections.Generic;
using TelraTia.BudgeAnimations;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;

namespace TelraTia.Voiceovers
{
    /// <summary>
    /// Plays voice-over lines on one audio source, one at a time: each waits its delay, plays its
    /// clip, then its post-playback delay before the next queued line starts. Lines pause with the
    /// game (PauseManager) and with Pause/Resume.
    /// </summary>
    public class VoiceoverManager : SingletonComponent<VoiceoverManager>, IPausable
    {
        #region Members

        private enum ePhase
        {
            DELAY,
            PLAYBACK,
            POST_PLAYBACK
        }

        private AudioSource m_AudioSource;
        private PausableComponent m_PausableComponent;

        private ManagedVoiceover m_Current;
        private ePhase m_Phase;
        private readonly List<ManagedVoiceover> m_Queue = new List<ManagedVoiceover>();
        // Lines that ended recently and can't play again until their disable duration is over.
        private readonly List<ManagedVoiceover> m_Disabled = new List<ManagedVoiceover>();
        private bool m_IsPaused;

        #endregion

        #region Properties

        /// <summary>
        /// True from a Play until the line and everything queued after it have ended.
        /// </summary>
        public bool IsPlaying
        {
            get { return m_Current != null; }
        }

        #endregion

        #region Unity Life Cycle

        protected override void Initialize()
        {
            base.Initialize();
            DontDestroyOnLoad(gameObject);
            m_AudioSource = gameObject.AddComponent<AudioSource>();
            m_AudioSource.playOnAwake = false;
            // The lines are recorded in mono; the filter widens them.
            gameObject.AddComponent<SimulatedStereoAudio>();
            m_PausableComponent = new PausableComponent(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (!PauseManager.IsInstanceNull)
            {
                PauseManager.Instance.UnregisterListener(m_PausableComponent);
            }
        }

        private void Update()
        {
            if (!m_IsPaused)
            {
                UpdateDisabled(Time.deltaTime);
                if (m_Current != null)
                {
                    UpdateCurrent(Time.deltaTime);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Plays the line, or queues it behind the one playing when it is queueable. onStart runs when
        /// its clip starts, onEnd when its clip has ended.
        /// </summary>
        public void Play(VoiceoverResource resource, Action<VoiceoverResource> onStart, Action<VoiceoverResource> onEnd)
        {
            ManagedVoiceover voiceover = new ManagedVoiceover(resource);
            voiceover.OnStart = onStart;
            voiceover.OnEnd = onEnd;

            // A line that has ended and only waits its post-playback delay gives way at once.
            if (m_Current != null && m_Phase == ePhase.POST_PLAYBACK)
            {
                FinishCurrent();
            }

            if (IsDisabled(resource.Name))
            {
                voiceover.OnIgnored();
                voiceover.Destroy();
            }
            else if (m_Current == null)
            {
                Begin(voiceover);
            }
            else if (resource.IsQueueable)
            {
                // A line already waiting in the queue is not queued twice.
                if (m_Queue.Exists(queued => queued.Resource.Name == resource.Name))
                {
                    voiceover.OnIgnored();
                    voiceover.Destroy();
                }
                else
                {
                    m_Queue.Add(voiceover);
                }
            }
            else if (resource.IsForced || !m_Current.IsForced)
            {
                m_Current.Stop();
                m_Current.OnInterrupted();
                m_Current.Destroy();
                Begin(voiceover);
            }
            else
            {
                voiceover.OnIgnored();
                voiceover.Destroy();
            }
        }

        public void Pause()
        {
            if (!m_IsPaused)
            {
                m_IsPaused = true;
                if (m_Current != null)
                {
                    m_Current.Pause();
                }
            }
        }

        public void Resume()
        {
            if (m_IsPaused)
            {
                m_IsPaused = false;
                if (m_Current != null)
                {
                    m_Current.Resume();
                }
            }
        }

        /// <summary>
        /// Stops the line playing; the next queued one starts.
        /// </summary>
        public void StopCurrent()
        {
            if (m_Current != null)
            {
                m_Current.Stop();
                m_Current.OnInterrupted();
                m_Current.Destroy();
                m_Current = null;
                BeginNext();
            }
        }

        /// <summary>
        /// Stops the line playing and drops the queued ones.
        /// </summary>
        public void Stop()
        {
            DropQueue();
            StopCurrent();
        }

        public void UnloadAllVoiceovers()
        {
            UnloadAllVoiceovers(true);
        }

        /// <summary>
        /// Drops every queued line; the line playing is stopped too unless stopCurrent is false, in
        /// which case it plays to its end.
        /// </summary>
        public void UnloadAllVoiceovers(bool stopCurrent)
        {
            DropQueue();
            if (stopCurrent)
            {
                StopCurrent();
            }
            foreach (ManagedVoiceover disabled in m_Disabled)
            {
                disabled.Destroy();
            }
            m_Disabled.Clear();
        }

        public void OnPause()
        {
            Pause();
        }

        public void OnResume()
        {
            Resume();
        }

        #endregion

        #region Private Methods

        private void Begin(ManagedVoiceover voiceover)
        {
            m_Current = voiceover;
            m_Current.Reset();
            m_Current.AudioSource = m_AudioSource;
            m_Phase = ePhase.DELAY;
            UpdateCurrent(0f);
        }

        private void BeginNext()
        {
            if (m_Queue.Count > 0)
            {
                ManagedVoiceover next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Begin(next);
            }
        }

        private void UpdateCurrent(float deltaTime)
        {
            switch (m_Phase)
            {
                case ePhase.DELAY:
                    m_Current.DelayTime += deltaTime;
                    if (m_Current.DelayTime >= m_Current.DelayDuration)
                    {
                        m_Phase = ePhase.PLAYBACK;
                        m_AudioSource.volume = AudioManager.Instance.IsVOEnabled ? AudioManager.Instance.VOSFXVolume : 0f;
                        m_Current.Play();
                        m_Current.OnStarted();
                    }
                    break;

                case ePhase.PLAYBACK:
                    m_Current.PlaybackTime += deltaTime;
                    if (!m_Current.IsPlaying)
                    {
                        ManagedVoiceover ended = m_Current;
                        // A sequence goes on with its next line until its last one has ended.
                        VoiceoverSequence sequence = ended.Resource as VoiceoverSequence;
                        bool isFinished = sequence == null || sequence.IsCurrentLast;
                        if (isFinished)
                        {
                            ended.DelayTime = 0f;
                            m_Phase = ePhase.POST_PLAYBACK;
                        }
                        ended.OnEnded();
                        // The end callback may have started another line.
                        if (!isFinished && m_Current == ended)
                        {
                            ended.PlaybackTime = 0f;
                            ended.Play();
                            ended.OnStarted();
                        }
                    }
                    break;

                case ePhase.POST_PLAYBACK:
                    m_Current.DelayTime += deltaTime;
                    if (m_Current.DelayTime >= m_Current.PostPlaybackDelayDuration)
                    {
                        FinishCurrent();
                        BeginNext();
                    }
                    break;
            }
        }

        private void FinishCurrent()
        {
            m_Disabled.Add(m_Current);
            m_Current = null;
        }

        private void UpdateDisabled(float deltaTime)
        {
            for (int i = m_Disabled.Count - 1; i >= 0; i--)
            {
                m_Disabled[i].DisableTime += deltaTime;
                if (m_Disabled[i].DisableTime >= m_Disabled[i].DisableDuration)
                {
                    m_Disabled[i].Destroy();
                    m_Disabled.RemoveAt(i);
                }
            }
        }

        private bool IsDisabled(string name)
        {
            return m_Disabled.Exists(disabled => disabled.Resource.Name == name);
        }

        private void DropQueue()
        {
            foreach (ManagedVoiceover queued in m_Queue)
            {
                queued.Destroy();
            }
            m_Queue.Clear();
        }

        #endregion
    }
}
