// Stand-in for the Unity engine: UnityEngine.Animator, AnimatorStateInfo and AnimatorUpdateMode. Nothing moves:
// the animator keeps its parameters and current state, advances the state's clip time with the frames, and
// sends the clip's animation events to its GameObject's scripts as the engine does. A state is entered by Play,
// CrossFade or a trigger named after it (the controllers' "any state" transitions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2,
    }

    public struct AnimatorStateInfo
    {
        #region Members

        private readonly string m_Name;

        #endregion

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        #region Public Methods

        /// <summary>True for the state's name or its full path on the base layer.</summary>
        public bool IsName(string name)
        {
            return !string.IsNullOrEmpty(m_Name) && (name == m_Name || name == "Base Layer." + m_Name);
        }

        #endregion
    }

    public class Animator : Behaviour
    {
        #region Members

        private static readonly List<Animator> s_Playing = new List<Animator>();

        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        [SerializeField]
        private AnimatorUpdateMode m_UpdateMode;

        [SerializeField]
        private float m_Speed = 1f;

        [NonSerialized]
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized]
        private List<string> m_Triggers = new List<string>();

        [NonSerialized]
        private string m_StateName;
        [NonSerialized]
        private AnimationClip m_StateClip;
        [NonSerialized]
        private float m_StateTime;
        // Events up to this clip time have been sent in the current pass; below zero on entering a state so the
        // events at time 0 are sent on the first frame.
        [NonSerialized]
        private float m_SentUpTo;

        // Counts state entries, so event sending stops when a receiver enters a state (even the same one again).
        [NonSerialized]
        private int m_Entries;

        #endregion

        #region Properties

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_StateName = null;
                m_StateClip = null;
            }
        }

        public AnimatorUpdateMode updateMode
        {
            get { return m_UpdateMode; }
            set { m_UpdateMode = value; }
        }

        /// <summary>Ready once it has a controller and its GameObject is active.</summary>
        public bool isInitialized
        {
            get { return m_Controller != null && gameObject.activeInHierarchy; }
        }

        /// <summary>The stand-in's controllers have one layer: the base layer.</summary>
        public int layerCount
        {
            get { return m_Controller != null ? 1 : 0; }
        }

        #endregion

        #region Public Methods

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        /// <summary>Enters the state at normalizedTime; without a time, a state that is already current goes on.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateName == m_StateName)
            {
                return;
            }

            EnterState(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            EnterState(stateName, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_StateName);
        }

        public void SetTrigger(string name)
        {
            if (!m_Triggers.Contains(name))
            {
                m_Triggers.Add(name);
            }
            ConsumeTriggers();
        }

        public void ResetTrigger(string name)
        {
            m_Triggers.Remove(name);
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Binds the controller again: the current state picks up its clip as the overrides now give it.</summary>
        public void Rebind()
        {
            if (m_StateName != null && m_Controller != null)
            {
                m_StateClip = m_Controller.GetStateClip(m_StateName);
            }
        }

        /// <summary>Leaves the recorder's playback mode; the stand-in has no recorder.</summary>
        public void StopPlayback()
        {
        }

        #endregion

        #region Private Methods

        private void EnterState(string stateName, float normalizedTime)
        {
            if (m_Controller == null || !m_Controller.HasState(stateName))
            {
                Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + ")");
                return;
            }

            m_StateName = stateName;
            m_StateClip = m_Controller.GetStateClip(stateName);
            m_StateTime = m_StateClip != null ? normalizedTime * m_StateClip.length : 0f;
            m_SentUpTo = m_StateTime > 0f ? m_StateTime : -1f;
            m_Entries++;
            StartTicking(this);
        }

        /// <summary>A trigger named after a state moves the animator into that state and is used up.</summary>
        private void ConsumeTriggers()
        {
            if (m_Controller == null)
            {
                return;
            }

            for (int i = 0; i < m_Triggers.Count; i++)
            {
                if (m_Controller.HasState(m_Triggers[i]))
                {
                    string stateName = m_Triggers[i];
                    m_Triggers.RemoveAt(i);
                    EnterState(stateName, 0f);
                    return;
                }
            }
        }

        private static bool IsLooping(AnimationClip clip)
        {
            return clip != null && clip.length > 0f && (clip.isLooping || clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong);
        }

        private void Advance(float deltaTime)
        {
            AnimationClip clip = m_StateClip;
            if (clip == null)
            {
                return;
            }

            m_StateTime += deltaTime * m_Speed;
            float length = clip.length;
            int entry = m_Entries;

            if (!IsLooping(clip))
            {
                SendEvents(clip, Mathf.Min(m_StateTime, length), entry);
                return;
            }

            // A looping state sends each pass's events, then starts the next pass.
            while (m_StateTime >= length)
            {
                if (!SendEvents(clip, length, entry))
                {
                    return;
                }
                m_StateTime -= length;
                m_SentUpTo = -1f;
            }

            SendEvents(clip, m_StateTime, entry);
        }

        /// <summary>
        /// Sends the events after the last one sent up to clipTime. Returns false when a receiver entered a state
        /// (or destroyed the animator), which ends this pass.
        /// </summary>
        private bool SendEvents(AnimationClip clip, float clipTime, int entry)
        {
            AnimationEvent[] events = clip.events;
            for (int i = 0; i < events.Length; i++)
            {
                AnimationEvent evt = events[i];
                if (evt.time > m_SentUpTo && evt.time <= clipTime)
                {
                    m_SentUpTo = evt.time;
                    StandInMessages.SendWith(gameObject, evt.functionName, type => EventArgument(evt, type));
                    if (entry != m_Entries || this == null)
                    {
                        return false;
                    }
                }
            }
            m_SentUpTo = Mathf.Max(m_SentUpTo, clipTime);
            return true;
        }

        private static object EventArgument(AnimationEvent evt, Type type)
        {
            if (type == typeof(AnimationEvent))
            {
                return evt;
            }
            if (type == typeof(string))
            {
                return evt.stringParameter;
            }
            return null;
        }

        private static void StartTicking(Animator animator)
        {
            if (!s_Playing.Contains(animator))
            {
                s_Playing.Add(animator);
            }

            StandInUpdater.AddUpdate(TickAll);
            StandInUpdater.EnsureRunning();
        }

        private static void TickAll()
        {
            // Destroyed animators leave the list (by reference: destroyed objects all equal null).
            s_Playing.RemoveAll(a => a == null);
            Animator[] animators = s_Playing.ToArray();
            for (int i = 0; i < animators.Length; i++)
            {
                Animator animator = animators[i];
                if (animator == null)
                {
                    continue;
                }

                if (animator.enabled && animator.gameObject.activeInHierarchy && animator.m_Controller != null)
                {
                    animator.Advance(animator.m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
        }

        #endregion
    }
}
