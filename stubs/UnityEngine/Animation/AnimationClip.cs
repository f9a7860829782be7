// Stand-in for the Unity engine: UnityEngine.AnimationClip, AnimationEvent, WrapMode, RuntimeAnimatorController
// and AnimatorOverrideController. Clips hold a length and their events; the controller's states are its clips,
// each state named after its clip.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName = string.Empty;
        public string stringParameter = string.Empty;
    }

    public class AnimationClip : Object
    {
        #region Members

        [SerializeField]
        private float m_Length;

        [SerializeField]
        private float m_FrameRate = 60f;

        [SerializeField]
        private bool m_IsLooping;

        [SerializeField]
        private WrapMode m_WrapMode;

        [SerializeField]
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        #endregion

        #region Properties

        /// <summary>Seconds. The engine reads it from the clip's curves; the stand-in's setter gives it directly (stand-in only).</summary>
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        public float frameRate
        {
            get { return m_FrameRate; }
        }

        /// <summary>The clip's loop setting. The engine takes it from the import settings; the setter is stand-in only.</summary>
        public bool isLooping
        {
            get { return m_IsLooping; }
            set { m_IsLooping = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
        }

        /// <summary>A copy of the events, in time order.</summary>
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
        }

        #endregion

        #region Public Methods

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
            SortEvents();
        }

        #endregion

        #region Private Methods

        private void SortEvents()
        {
            // A stable sort keeps events of equal time in the order they were added.
            List<AnimationEvent> sorted = new List<AnimationEvent>(m_Events);
            sorted.Sort((a, b) => a.time.CompareTo(b.time) != 0 ? a.time.CompareTo(b.time) : m_Events.IndexOf(a).CompareTo(m_Events.IndexOf(b)));
            m_Events = sorted;
        }

        #endregion
    }

    public class RuntimeAnimatorController : Object
    {
        #region Members

        [SerializeField]
        private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        #endregion

        #region Constructors

        public RuntimeAnimatorController()
        {
        }

        /// <summary>Stand-in only: a controller asset whose states are these clips, each named after its clip.</summary>
        public RuntimeAnimatorController(params AnimationClip[] animationClips)
        {
            m_AnimationClips = animationClips ?? new AnimationClip[0];
        }

        #endregion

        #region Properties

        /// <summary>The controller's own clips (an override controller reports those of the controller it overrides).</summary>
        public virtual AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_AnimationClips.Clone(); }
        }

        #endregion

        #region Internal

        /// <summary>The clip that plays in the named state (after overrides), or null if there is no such state.</summary>
        internal virtual AnimationClip GetStateClip(string stateName)
        {
            for (int i = 0; i < m_AnimationClips.Length; i++)
            {
                if (m_AnimationClips[i] != null && m_AnimationClips[i].name == stateName)
                {
                    return m_AnimationClips[i];
                }
            }
            return null;
        }

        internal virtual bool HasState(string stateName)
        {
            return GetStateClip(stateName) != null;
        }

        #endregion
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        #region Members

        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        private Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        #endregion

        #region Constructors

        public AnimatorOverrideController()
        {
        }

        #endregion

        #region Properties

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public override AnimationClip[] animationClips
        {
            get { return m_Controller != null ? m_Controller.animationClips : new AnimationClip[0]; }
        }

        /// <summary>The clip that replaces the controller's clip of that name (the original one while none does); null clears the override.</summary>
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip clip;
                if (m_Overrides.TryGetValue(name, out clip) && clip != null)
                {
                    return clip;
                }
                return m_Controller != null ? m_Controller.GetStateClip(name) : null;
            }
            set
            {
                if (value == null)
                {
                    m_Overrides.Remove(name);
                }
                else
                {
                    m_Overrides[name] = value;
                }
            }
        }

        #endregion

        #region Internal

        internal override AnimationClip GetStateClip(string stateName)
        {
            return m_Controller != null && m_Controller.HasState(stateName) ? this[stateName] : null;
        }

        internal override bool HasState(string stateName)
        {
            return m_Controller != null && m_Controller.HasState(stateName);
        }

        #endregion
    }
}
