/*
 * Drives a Unity Animator by setting triggers named after clips. On the first enable it wraps the
 * Animator's controller in an AnimatorOverrideController, so clips added at runtime can fill slots
 * named "Custom###". Play either starts a clip at once or appends it to a queue. Animation events
 * call OnAnimationClipStart and OnAnimationClipEnd, and those two methods handle wrap modes,
 * per-clip end callbacks, queue advancement and falling back to the default clips. Speed is
 * mirrored into an Animator float parameter. Observers of the Subject base receive play, ended and
 * destroyed notifications. Most members rely on Initialize, which OnEnable runs, having set
 * m_Animator and the override controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.BudgeAnimations
{
    [RequireComponent(typeof(Animator))]
    public class BudgeAnimator : Subject
    {
        /// <summary>
        /// Keys for the Hashtable parameters of Play and PlayAnimation. Each value is cast to a
        /// fixed type: bool for CROSSFADE, QUEUE and CLEAR_QUEUE; float for CROSSFADE_DURATION and
        /// SPEED; WrapMode; Action&lt;string&gt;; and string. A value of another type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public enum eAnimationParameters
        {
            /// <summary>
            /// A bool. When true, PlayAnimation also crossfades into the state by name, in addition
            /// to setting the trigger.
            /// </summary>
            CROSSFADE,

            /// <summary>
            /// Duration of the crossfade transition.
            /// </summary>
            CROSSFADE_DURATION,

            /// <summary>
            /// Queue this animation instead of overriding the currently playing animation clip.
            /// </summary>
            QUEUE,

            /// <summary>
            /// Speed of the animation clip.
            /// </summary>
            SPEED,

            /// <summary>
            /// The wrap mode of the animation clip.
            /// </summary>
            WRAP_MODE,

            /// <summary>
            /// Optional. Clear the queue before playing incoming animation. Default is TRUE.
            /// </summary>
            CLEAR_QUEUE,

            /// <summary>
            /// Callback when the animation has ended. This callback should accept the animation clip name as a string parameter. ex. void OnAnimatonEnded(string clipName)
            /// </summary>
            CLIP_ENDED_CALLBACK,

            /// <summary>
            /// A string that Play fills with the name that was current before the call.
            /// PlayAnimation uses it to choose the name sent in the ended notification.
            /// </summary>
            LAST_ANIMATION_NAME,
        }

        /// Takes itself as sender and the animation name as argument.
        public const string ON_PLAY_ANIMATION = "ON_PLAY_ANIMATION";

        /// Uses a game object as sender and animation name as argument
        public const string ON_ANIMATION_ENDED = "ON_ANIMATION_ENDED";

        /// Uses a game object as sender and animation name as argument
        public const string ON_ANIMATION_DESTROYED = "ON_ANIMATION_DESTROYED";
        /// <summary>
        /// Formats a slot index as "Custom" followed by three digits; for example, slot 7 becomes
        /// "Custom007". That slot name is also the trigger and state name used to play the runtime
        /// clip placed in it.
        /// </summary>
        public static readonly string RUNTIME_CLIP_NAME_FORMAT = "Custom" + "{0:D3}";
        /// <summary>
        /// GetMaxRuntimeAnimationClipCount counts the controller clips whose names contain this
        /// text, and that count caps the number of runtime clips.
        /// </summary>
        private const string RUNTIME_CLIP_NAME_PREFIX = "Custom";
        public const string IDLE_STATE_ID = "__Idle__";
        /// <summary>
        /// Name of the Animator float parameter that SetSpeed writes and GetSpeed reads back.
        /// </summary>
        public const string SPEED_PARAMETER_ID = "__Speed__";
        /// <summary>
        /// Method names that animation events call on this component; AddEventsToAnimationClip
        /// inserts events with these names.
        /// </summary>
        public const string ON_ANIMATION_END_CALLBACK_NAME = "OnAnimationClipEnd";
        public const string ON_ANIMATION_START_CALLBACK_NAME = "OnAnimationClipStart";

        [Tooltip("Runs these whenever there is nothing else to play. Ex. Idle")]
        [SerializeField]
        private AnimationClip[] m_DefaultAnimations;

        [Tooltip("If not random, it will play them in a looping order")]
        [SerializeField]
        private bool m_PlayDefaultAtRandom;

        /// <summary>
        /// Used as the crossfade time, in seconds, when CROSSFADE is true and no CROSSFADE_DURATION
        /// is given.
        /// </summary>
        [Range(-1f,1f)]
        [SerializeField]
        private float m_CrossFadeDuration = 0.1f;
        
        [SerializeField]
        private bool m_PlayAutomatically = true;
        
        /// <summary>
        /// Last speed set or read back. Initialize copies it into m_InitialSpeed, which
        /// ResetParameters restores before each play.
        /// </summary>
        [Range(-10f, 10f)]
        [SerializeField]
        private float m_Speed = 1f;
        
        /// <summary>
        /// Decides what OnAnimationClipEnd does: Once, Clamp, ClampForever and Default end
        /// playback; Loop replays the clip; PingPong reverses the speed. It is reset to
        /// m_InitialWrapMode before each play.
        /// </summary>
        [SerializeField]
        private WrapMode m_WrapMode;

        /// <summary>
        /// When set, this clip plays on enable instead of the default clips.
        /// </summary>
        [SerializeField]
        private AnimationClip m_OnEnabledAnimation;
        
        private Animator m_Animator;
        
        /// <summary>
        /// Created in Initialize and linked to the Animator's own controller. AddAnimationClip
        /// writes runtime clips into its "Custom###" slots.
        /// </summary>
        private AnimatorOverrideController m_AnimatorOverrideController;

        private Dictionary<string, AnimationClip> m_RuntimeOverrideAnimationClips = new Dictionary<string, AnimationClip>();

        /// <summary>
        /// Maps a runtime clip's name to the slot name it occupies. For runtime clips, triggers,
        /// end callbacks and m_LastAnimationName all use the slot name rather than the clip name.
        /// </summary>
        private Dictionary<string,string> m_RuntimeOverrideTriggers = new Dictionary<string, string>();

        /// <summary>
        /// Pending plays, each paired with the parameters it was queued with. PlayNextAnimation
        /// takes them in order, one per clip end.
        /// </summary>
        private Queue<KeyValuePair<string, Hashtable>> m_AnimationQueue = new Queue<KeyValuePair<string, Hashtable>>();
        
        /// <summary>
        /// Parameters of the last PlayAnimation call. A looping restart reuses them, and
        /// OnAnimationClipStart reads SPEED from them.
        /// </summary>
        private Hashtable m_LastAnimationParameters;
        private float m_InitialSpeed = 1f;
        private WrapMode m_InitialWrapMode;

        /// <summary>
        /// Name last passed to SetTrigger, which is the slot name for runtime clips. Play clears it
        /// before starting a clip, and OnAnimationClipEnd clears it when nothing plays next.
        /// </summary>
        private string m_LastAnimationName;
        
        /// <summary>
        /// Set by a successful PlayAnimation. Cleared by Stop, by a clip ending in a non-looping
        /// mode, or by an empty queue while PlayAutomatically is off.
        /// </summary>
        private bool m_IsPlaying;
        
        /// <summary>
        /// Next position in m_DefaultAnimationNames when defaults play in order; it wraps around
        /// with modulo.
        /// </summary>
        private int m_DefaultAnimationIndex;
        
        /// <summary>
        /// Names used to play defaults, rebuilt from m_DefaultAnimations. A null clip leaves a null
        /// entry, which Play ignores, so that turn plays nothing.
        /// </summary>
        private string[] m_DefaultAnimationNames;

        /// <summary>
        /// Set once by Initialize; Stop returns early until then.
        /// </summary>
        private bool m_IsInitialized;

        /// <summary>
        /// Callbacks from CLIP_ENDED_CALLBACK, keyed by trigger name. Each is removed before it
        /// runs, so it fires once: at the clip's end, or when Play interrupts the clip.
        /// </summary>
        private Dictionary<string, Action<string>> m_OnClipEnded = new Dictionary<string, Action<string>>();

        public AnimationClip[] DefaultAnimations
        {
            get { return m_DefaultAnimations; }
            set
            {
                m_DefaultAnimations = value;
                UpdateDefaultAnimationNames();
            }
        }

        public bool PlayAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        public float Speed
        {
            get
            {
                return GetSpeed();
            }
            set
            {
                SetSpeed(value);
            }
        }

        /// <summary>
        /// Returns the trigger name, which is the slot name for runtime clips. It is empty after a
        /// clip ends with nothing following it.
        /// </summary>
        public string CurrentAnimation
        {
            get { return m_LastAnimationName; }
        }

        /// <summary>
        /// Initialize does its work only on the first enable; later enables only restart playback.
        /// </summary>
        private void OnEnable()
        {
            Initialize();

            if(m_OnEnabledAnimation != null)
            {
                PlayOnEnableAnimation();
            }
            else if (m_PlayAutomatically)
            {
                PlayDefaultAnimation();
            }
        }

        /// <summary>
        /// Observers hear that the current clip ended, then Stop clears the queue and drops pending
        /// end callbacks without calling them.
        /// </summary>
        private void OnDisable()
        {
            if (!String.IsNullOrEmpty(m_LastAnimationName))
                NotifyObservers(new sNotification(ON_ANIMATION_ENDED, gameObject, m_LastAnimationName));

            Stop();
        }

        /// <summary>
        /// The override controller was created with new in Initialize, so it is destroyed together
        /// with this component.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (m_AnimatorOverrideController)
                Destroy(m_AnimatorOverrideController);

            if (!String.IsNullOrEmpty(m_LastAnimationName))
                NotifyObservers(new sNotification(ON_ANIMATION_DESTROYED, gameObject, m_LastAnimationName));
        }

        /// <summary>
        /// Adds the animation clip to be selectable under its name
        /// </summary>
        /// <param name="animationClip"></param>
        public void AddAnimationClip(AnimationClip animationClip)
        {
            if (animationClip == null)
                return;
            // Capacity equals the number of "Custom" slot clips in the controller. For example,
            // Custom000 through Custom004 allow five runtime clips.
            int maxCustomClipCount = GetMaxRuntimeAnimationClipCount();
            if (m_RuntimeOverrideAnimationClips.Keys.Count >= maxCustomClipCount)
            {
                Debug.LogWarningFormat(gameObject, "All runtime AnimationClip slots are full (>= {0}). Please remove some unused runtime AnimationClips (or reimport with a larger \"Custom Animation Count\" value).", maxCustomClipCount);
                return;
            }

            // The slot index is the lowest index whose slot name no other clip holds.
            int slotIndex = 0;
            while (m_RuntimeOverrideTriggers.ContainsValue(string.Format(RUNTIME_CLIP_NAME_FORMAT, slotIndex)))
                ++slotIndex;
            // Free slots are reused. For example, if Custom000 and Custom002 are taken, the loop
            // stops at 1 and the clip goes into Custom001.
            string dummyAnimName = string.Format(RUNTIME_CLIP_NAME_FORMAT, slotIndex);

            // Dictionary.Add throws ArgumentException if a clip with this name was already added.
            // That happens before the trigger map changes, so the two maps stay in step and clip
            // names must be unique.
            m_RuntimeOverrideAnimationClips.Add(animationClip.name, animationClip);
            m_RuntimeOverrideTriggers.Add(animationClip.name, dummyAnimName);
            // AddEvent changes the clip object itself. Its added start and end events make
            // OnAnimationClipStart and OnAnimationClipEnd fire for this clip.
            AddEventsToAnimationClip(animationClip);

            // Replaces a stand-in for the specified slot in AnimatorOverrideController with the specified AnimationClip(animationClip). 
            m_AnimatorOverrideController[dummyAnimName] = animationClip;

            // Repopulate Animator with updated AnimatorController. Animator will pick up the override changes automatically. 
            m_Animator.Rebind();
        }
        
        public void RemoveAnimationClip (string animationClipName) 
        {
            if(String.IsNullOrEmpty(animationClipName))
                return;

            // The indexer throws KeyNotFoundException for a name that was never added. Removing
            // the entry frees the slot index for the next AddAnimationClip.
            string dummyAnimName = m_RuntimeOverrideTriggers[animationClipName];
            m_RuntimeOverrideAnimationClips.Remove(animationClipName);
            m_RuntimeOverrideTriggers.Remove(animationClipName);
            m_AnimatorOverrideController[dummyAnimName] = null;
            m_Animator.Rebind();
        }

        /// <summary>
        /// Searches runtime clips and then controller clips on this animator only, not on children.
        /// </summary>
        public bool HasAnimation(string animationName)
        {
            AnimationClip animationClip = GetAnimationClip(animationName);
            return animationClip != null;
        }

        public bool HasAnimationClip(AnimationClip animationClip)
        {
            return animationClip != null && GetAnimationClip(animationClip.name) != null;
        }

        /// <summary>
        /// Calls PlayAnimation directly, so this path skips the queue handling, CLEAR_QUEUE, the
        /// interrupted-clip callback and LAST_ANIMATION_NAME that Play applies.
        /// </summary>
        public void PlayAnimationClip(AnimationClip animationClip, Hashtable parameters = null, bool autoAddMissingClips = true)
        {
            if(animationClip == null)
                return;

            if(!HasAnimationClip(animationClip) && autoAddMissingClips)
                AddAnimationClip(animationClip);

            // The second check fails when AddAnimationClip refused the clip because all slots were
            // full, and then nothing plays.
            if(HasAnimationClip(animationClip))
                PlayAnimation(animationClip.name, parameters);
        }

        public AnimationClip GetAnimationClip(string animationClipName, bool inChildren = false)
        {

            RuntimeAnimatorController animatorController = m_Animator.runtimeAnimatorController;
            if (animatorController == null)
            {
                Debug.LogError("RuntimeAnimatorController is null.", gameObject);
                return null;
            }

            // A runtime clip takes precedence over a controller clip with the same name.
            if(m_RuntimeOverrideAnimationClips != null && m_RuntimeOverrideAnimationClips.Count > 0 && m_RuntimeOverrideAnimationClips.ContainsKey(animationClipName))
            {
                AnimationClip animationClip = (AnimationClip)m_RuntimeOverrideAnimationClips[animationClipName];
                return animationClip;
            }

            foreach (AnimationClip currentAnimationClip in animatorController.animationClips)
            {
                if (currentAnimationClip != null && currentAnimationClip.name == animationClipName)
                    return currentAnimationClip;
            }

            // Each other BudgeAnimator below this one is searched only in its own runtime clips
            // and controller, not in its own children.
            if (inChildren)
            {
                BudgeAnimator[] animators = m_Animator.GetComponentsInChildren<BudgeAnimator>();

                foreach(BudgeAnimator animator in animators)
                {
                    if(animator != this)
                    {
                        AnimationClip animationClip = animator.GetAnimationClip(animationClipName);
                        if (animationClip != null)
                            return animationClip;
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// Can run before Initialize, because it looks up the Animator on this GameObject itself.
        /// It returns null, not an empty array, when the controller has no clips.
        /// </summary>
        public AnimationClip[] GetAnimationClips()
        {
            RuntimeAnimatorController animatorController = null;

            if (m_Animator == null)
                m_Animator = GetComponent<Animator>();

            animatorController = m_Animator.runtimeAnimatorController;
            if (animatorController == null)
            {
                Debug.LogError("RuntimeAnimatorController is null.", gameObject);
                return null;
            }

            AnimationClip[] currentClips = animatorController.animationClips;

            if(currentClips.Length > 0)
                return currentClips;

            return null;
        }

        public bool IsPlaying()
        {
            return m_IsPlaying;
        }

        /// <summary>
        /// Matches the state name on every layer. For runtime clips, pass the slot name, since that
        /// is the name the code plays them by.
        /// </summary>
        public bool IsPlaying(string animationName) 
        {
            for(int i = 0; i < m_Animator.layerCount; i++)
            {
                if(m_Animator.GetCurrentAnimatorStateInfo(i).IsName(animationName))
                    return true;
            }
            return false;
        }

        public void Play(string animationName, Hashtable parameters = null)
        {
            if(String.IsNullOrEmpty(animationName))
                return;
            
            if(parameters != null && parameters.ContainsKey(eAnimationParameters.QUEUE) && (bool)parameters[eAnimationParameters.QUEUE]) 
            {
                // The item joins the back of the queue, so if earlier items are waiting,
                // PlayNextAnimation starts the oldest one, not this one.
                QueueAnimation(animationName, parameters);

                bool shouldPlayNext = false;
                shouldPlayNext |= !IsPlaying(); // Queue an animation if something is IsPlaying. If the Idle animations are the only animations IsPlaying (and if play defaults is on), skip queuing.
                // Plays at once when idle or when a default idle is playing; while any other clip
                // is playing the item waits for that clip's end event.
                shouldPlayNext |= m_PlayAutomatically && IsPlayingDefaultAnimation();
                if(shouldPlayNext)
                {
                    PlayNextAnimation();
                }
            } 
            else
            {
                // CLEAR_QUEUE defaults to true, so a direct play drops pending items unless the
                // caller passes false.
                bool clearFullQueue = true;
                string previousAnimationName = m_LastAnimationName;
                // With the current name cleared, PlayAnimation always sees a change and sends
                // ON_PLAY_ANIMATION, even when the same name is replayed. The old name travels
                // through LAST_ANIMATION_NAME instead.
                m_LastAnimationName = string.Empty;

                if(parameters != null && parameters.ContainsKey(eAnimationParameters.CLEAR_QUEUE)) 
                {
                    clearFullQueue = (bool)parameters[eAnimationParameters.CLEAR_QUEUE];
                }
                
                if(clearFullQueue) 
                {
                    m_AnimationQueue.Clear();
                }

                // The interrupted clip's end callback receives the old name. It is removed first,
                // so OnAnimationClipEnd cannot call it again.
                if(IsPlaying() && 
                    m_OnClipEnded.ContainsKey(previousAnimationName) && 
                    m_OnClipEnded[previousAnimationName] != null)
                {
                    Action<string> interruptedAction = m_OnClipEnded[previousAnimationName];
                    m_OnClipEnded.Remove(previousAnimationName);
                    interruptedAction(previousAnimationName);
                }

                // A Hashtable supplied by the caller is modified in place: LAST_ANIMATION_NAME is
                // written into it.
                if(parameters == null)
                {
                    parameters = new Hashtable();
                }

                if(parameters.ContainsKey(eAnimationParameters.LAST_ANIMATION_NAME))
                {
                    parameters[eAnimationParameters.LAST_ANIMATION_NAME] = previousAnimationName;
                }
                else
                {
                    parameters.Add(eAnimationParameters.LAST_ANIMATION_NAME, previousAnimationName);
                }

                PlayAnimation(animationName, parameters);
            }
        }



        public void SetIdleAnimations(AnimationClip[] animations, Hashtable parameters = null)
        {
            m_DefaultAnimations = animations;
            UpdateDefaultAnimationNames();
        }

        /// <summary>
        /// Sets the names directly and leaves m_DefaultAnimations as it is, so a later
        /// DefaultAnimations assignment rebuilds and replaces these names.
        /// </summary>
        public void SetIdleAnimations(string[] animations, Hashtable parameters = null)
        {
            m_DefaultAnimationNames = animations;
        }

        /// <summary>
        /// With CLEAR_QUEUE false, pending items and end callbacks survive. Otherwise both are
        /// cleared, and no callback is invoked.
        /// </summary>
        public void Stop(Hashtable parameters = null)
        {
            if(!m_IsInitialized)
                return;

            m_IsPlaying = false;
            bool bClearQueue = true;
            
            if((parameters != null && parameters.ContainsKey(eAnimationParameters.CLEAR_QUEUE))) 
            {
                bClearQueue = (bool)parameters[eAnimationParameters.CLEAR_QUEUE];
            }
            
            if(bClearQueue) 
            {
                m_AnimationQueue.Clear();
                m_OnClipEnded.Clear();
            }

            if (m_Animator != null)
                m_Animator.StopPlayback();
            m_IsPlaying = false;
        }

        /// <summary>
        /// Searches only controller clips, by exact name. It returns 0 when nothing matches, so 0
        /// can also mean the name was not found.
        /// </summary>
        public float GetAnimationClipLength(string animationName)
        {
            if (m_Animator == null)
                m_Animator = GetComponent<Animator>();
            RuntimeAnimatorController animatorController = m_Animator.runtimeAnimatorController;
            AnimationClip[] currentClips = animatorController.animationClips;

            for (int i = 0; i < currentClips.Length; i++)
            {
                if (currentClips[i].name.Equals(animationName))
                    return currentClips[i].length;
            }

            return 0f;
        }

        /// <summary>
        /// Parameters come after ResetParameters, so SPEED holds the initial speed and WRAP_MODE
        /// the initial wrap mode. QUEUE makes Play start the default at once only when nothing else
        /// plays or another default is playing.
        /// </summary>
        public void PlayDefaultAnimation()
        {
            if(m_DefaultAnimationNames != null && m_DefaultAnimationNames.Length > 0)
            {
                ResetParameters();
                ResetTriggers();

                var parameters = new Hashtable();
                parameters.Add(eAnimationParameters.QUEUE, true);
                parameters.Add(eAnimationParameters.SPEED, Speed);
                parameters.Add(eAnimationParameters.WRAP_MODE, m_WrapMode);

                if(!m_PlayDefaultAtRandom)
                {
                    Play(m_DefaultAnimationNames[m_DefaultAnimationIndex], parameters);
                    // The index advances even if Play started nothing. With three names, the order
                    // is 0, 1, 2, 0 and so on.
                    m_DefaultAnimationIndex = (m_DefaultAnimationIndex + 1) % m_DefaultAnimationNames.Length;
                }
                else
                {
                    // The integer Random.Range excludes its upper bound, so any index from 0 to
                    // Length - 1 can come up, including the same one twice in a row.
                    Play(m_DefaultAnimationNames[UnityEngine.Random.Range(0, m_DefaultAnimationNames.Length)], parameters);
                }

            }
        }

        public void PlayOnEnableAnimation()
        {
            if(m_OnEnabledAnimation)
            {
                ResetParameters();
                ResetTriggers();

                // Play without parameters takes the direct path, so the clip starts at once and
                // the queue is cleared.
                Play(m_OnEnabledAnimation.name);
            }
        }

        public void PauseAnimation()
        {
            // The Animator stops updating until ResumeAnimation enables it again.
            m_Animator.enabled = false;
        }

        public void ResumeAnimation()
        {
            m_Animator.enabled = true;
        }

        /// <summary>
        /// Adds a start event at time 0 and an end event at the clip's length, each only if an
        /// event with that function name is not already present. A second call on the same clip
        /// therefore adds nothing.
        /// </summary>
        private void AddEventsToAnimationClip(AnimationClip animationClip)
        {
            AnimationEvent[] originalAnimationEvents = animationClip.events;
            bool functionExists = false;
            bool functionExists2 = false;

            for(int i = 0; i < originalAnimationEvents.Length; i++)
            {                
                AnimationEvent originalEvent = originalAnimationEvents[i];
                functionExists |= originalEvent.functionName == ON_ANIMATION_START_CALLBACK_NAME;
                functionExists2 |= originalEvent.functionName == ON_ANIMATION_END_CALLBACK_NAME;
            }

            if(!functionExists)
            {
                AnimationEvent startEvent = new AnimationEvent();
                startEvent.functionName = ON_ANIMATION_START_CALLBACK_NAME;
                startEvent.time = 0f;
                animationClip.AddEvent(startEvent);
            }

            if(!functionExists2)
            {
                AnimationEvent endEvent = new AnimationEvent();
                endEvent.functionName = ON_ANIMATION_END_CALLBACK_NAME;
                endEvent.time = animationClip.length;
                animationClip.AddEvent(endEvent);
            }
        }
        
        /// <summary>
        /// Checks controller clip names first, then runtime clip names; a null name is false.
        /// </summary>
        private bool AnimationExists(string animationName)
        {
            if(animationName == null)
            {
                return false;
            }
            
            RuntimeAnimatorController rc = m_Animator.runtimeAnimatorController;
            for(int i = 0; i < rc.animationClips.Length; i++) 
            {
                AnimationClip animationClip = (AnimationClip) rc.animationClips[i];

                if(animationClip.name == animationName) 
                {
                    return true;
                }
            }

            return m_RuntimeOverrideAnimationClips.ContainsKey(animationName);
        }

        private int GetMaxRuntimeAnimationClipCount()
        {
            RuntimeAnimatorController rc = m_Animator.runtimeAnimatorController;
            AnimationClip[] animationClips = rc.animationClips;
            int result = 0;

            for (int i = 0; i < animationClips.Length; i++)
            {
                AnimationClip animationClip = (AnimationClip)animationClips[i];

                var name = animationClip.name;
                // Uses Contains, not StartsWith, so a controller clip with "Custom" anywhere in
                // its name also counts as a slot.
                if (name.Contains(RUNTIME_CLIP_NAME_PREFIX))
                {
                    ++result;
                }
            }
            return result;
        }

        /// <summary>
        /// Once the Animator is initialized, the value is read back from the Animator parameter and
        /// cached. Before that, the cached m_Speed is returned.
        /// </summary>
        private float GetSpeed()
        {
            if(m_Animator != null && m_Animator.isInitialized)
            {
                m_Speed = m_Animator.GetFloat(SPEED_PARAMETER_ID);
            }

            return m_Speed;
        }

        /// <summary>
        /// Order matters here: the Animator must be linked before the speed is written, and the
        /// initial speed and wrap mode must be captured before any play calls ResetParameters.
        /// </summary>
        private void Initialize()
        {
            if(m_IsInitialized)
                return;
            m_IsInitialized = true;

            m_AnimatorOverrideController = new AnimatorOverrideController();

            m_Animator = InitializeAnimator(m_AnimatorOverrideController);

            UpdateDefaultAnimationNames();

            m_InitialSpeed = m_Speed;
            m_InitialWrapMode = m_WrapMode;

            // Pushes the serialized speed into the Animator parameter, if the Animator is already
            // initialized.
            Speed = m_Speed;
        }

        private void UpdateDefaultAnimationNames()
        {
            if (m_DefaultAnimations != null)
            {
                var length = m_DefaultAnimations.Length;
                m_DefaultAnimationNames = new string[length];

                for (int i = 0; i < length; i++)
                {
                    AnimationClip defaultAnimation = m_DefaultAnimations[i];
                    if (defaultAnimation != null)
                    {
                        m_DefaultAnimationNames[i] = defaultAnimation.name;
                    }
                }
            }
        }

        private Animator InitializeAnimator(AnimatorOverrideController animatorOverrideController = null)
        {
            // GetComponentsInChildren includes this GameObject itself and inactive children, and
            // the first element is used.
            Animator animator = GetComponentsInChildren < Animator>(true)[0];

            bool success = animator != null && animator.runtimeAnimatorController != null;
            if (!success)
            {
                Debug.LogWarning("There are no AnimationControllers on " + gameObject.name);
            }

            // This is just to know what defaults were originally used, so we can reset to them after we change parameters on the fly.
            if (animatorOverrideController != null && success && !(animator.runtimeAnimatorController is AnimatorOverrideController))
            {
                animatorOverrideController.name = animator.runtimeAnimatorController.name;
                // Link them up
                animatorOverrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
                if (Application.isPlaying)
                {
                    // Don't set Animator controllers in edit mode
                    animator.runtimeAnimatorController = animatorOverrideController;
                }
                else
                {
                    Debug.LogWarning("You cannot call InitializeAnimator outside of play mode. Returning the non-overriden AnimatorController.");
                }
            }
            return animator;
        }

        /// <summary>
        /// Expects m_DefaultAnimationNames to be set, which UpdateDefaultAnimationNames does when
        /// m_DefaultAnimations is not null. Empty entries are skipped.
        /// </summary>
        private bool IsPlayingDefaultAnimation() 
        {
            for(int i = 0; i < m_DefaultAnimationNames.Length; i++)
            {
                var defaultAnimationName = m_DefaultAnimationNames[i];
                
                if(!string.IsNullOrEmpty(defaultAnimationName)) 
                {
                    if (IsPlaying(defaultAnimationName))
                        return true;
                }
            }
            
            return false;
        }

        private void PlayAnimation(string animationName, Hashtable parameters = null) 
        {
            // Cleared first, so an unknown name or an uninitialized Animator leaves nothing marked
            // as playing.
            m_IsPlaying = false;

            // Does not exist?
            if(!AnimationExists(animationName)) 
            {
                return;
            }

            if(m_Animator != null && m_Animator.isInitialized && !String.IsNullOrEmpty(animationName)) 
            {
                m_IsPlaying = true;

                // Speed and wrap mode go back to their initial values before this call's
                // parameters apply, so values from an earlier clip do not carry over. Resetting
                // the triggers stops stale ones from firing extra transitions.
                ResetParameters();
                ResetTriggers();

                if(m_RuntimeOverrideAnimationClips.ContainsKey(animationName))
                {
                    // From here on a runtime clip is addressed by its slot name. For example, clip
                    // "Wave" in Custom001 sets the trigger "Custom001".
                    animationName = m_RuntimeOverrideTriggers[animationName];
                }

                if(parameters != null) 
                {
                    if(parameters.ContainsKey(eAnimationParameters.SPEED)) 
                    {
                        // Overrides the speed
                        Speed = (float)parameters[eAnimationParameters.SPEED];
                    }

                    if(parameters.ContainsKey(eAnimationParameters.CLIP_ENDED_CALLBACK))
                    {
                        // Replaces any callback already stored under this trigger name.
                        m_OnClipEnded[animationName] = (Action<string>)parameters[eAnimationParameters.CLIP_ENDED_CALLBACK];
                    }

                    if(parameters.ContainsKey(eAnimationParameters.WRAP_MODE))
                    {
                        m_WrapMode = (WrapMode)parameters[eAnimationParameters.WRAP_MODE];
                    }
                    
                    if(parameters.ContainsKey(eAnimationParameters.CROSSFADE) && (bool)parameters[eAnimationParameters.CROSSFADE])
                    {
                        // Set up crossfade duration
                        float crossFadeDuration = m_CrossFadeDuration;
                        
                        // Check for crossfade duration override
                        if(parameters.ContainsKey(eAnimationParameters.CROSSFADE_DURATION)) 
                        {
                            crossFadeDuration = (float)parameters[eAnimationParameters.CROSSFADE_DURATION];
                        }
                        
                        // Under Loop, a different name is appended to the queue with these
                        // parameters instead of being crossfaded now. The trigger below is still
                        // set.
                        if(m_WrapMode == WrapMode.Loop && animationName != m_LastAnimationName)
                        {
                            QueueAnimation(animationName, parameters);
                        }
                        else
                        {
                            m_Animator.CrossFadeInFixedTime(animationName, crossFadeDuration);
                        }
                    }
                }

                // Notifications are sent only on a name change. For example, Play("Run") while
                // "Walk" is current passes "Walk", so observers get ENDED "Walk" and then PLAY
                // "Run". A Loop restart of the same name sends nothing.
                if(m_LastAnimationName != animationName)
                {
                    string lastAnimationName = m_LastAnimationName;
                    if (parameters != null
                        && parameters.ContainsKey(eAnimationParameters.LAST_ANIMATION_NAME)
                        && !String.IsNullOrEmpty((string)parameters[eAnimationParameters.LAST_ANIMATION_NAME]))
                        lastAnimationName = (string)parameters[eAnimationParameters.LAST_ANIMATION_NAME];

                    if(!string.IsNullOrEmpty(lastAnimationName))
                    {
                        NotifyObservers(new sNotification(ON_ANIMATION_ENDED, gameObject, lastAnimationName));
                    }

                    NotifyObservers(new sNotification(ON_PLAY_ANIMATION, gameObject, animationName));
                }

                m_Animator.SetTrigger(animationName); // Also trigger animation state in Animator
                m_LastAnimationName = animationName;
                // The table is stored by reference; a Loop restart and the next start event read
                // it again.
                m_LastAnimationParameters = parameters;
            } // endif (m_Animator != null && m_Animator.isInitialized && !string.IsNullOrEmpty(animationName))
        } // endfunc

        private void PlayNextAnimation()
        {
            // Takes one item per call. With an empty queue, it falls back to the defaults, or
            // marks playback finished when PlayAutomatically is off.
            if(m_AnimationQueue.Count > 0)
            {
                KeyValuePair<string, Hashtable> animationKeyPair = m_AnimationQueue.Dequeue();
                PlayAnimation(animationKeyPair.Key, animationKeyPair.Value);
            }
            else
            {
                if(m_PlayAutomatically)
                {
                    PlayDefaultAnimation();
                }
                else
                {
                    m_IsPlaying = false;
                }
            }
        }

        private void OnAnimationClipStart()
        {
            // Under PingPong, a negative speed at the start event means the reversed pass reached
            // the beginning. The speed turns positive and the state restarts at normalized time 0,
            // with the layer chosen by Unity.
            if (m_WrapMode == WrapMode.PingPong && Speed < 0)
            {
                Speed = -Speed;
                m_Animator.Play(m_LastAnimationName, -1, 0f);
            }

            // This assignment replaces any flipped value with the SPEED parameter of the last
            // play, or with the initial speed.
            if (m_LastAnimationParameters != null && m_LastAnimationParameters.ContainsKey(eAnimationParameters.SPEED))
            {
                Speed = (float)m_LastAnimationParameters[eAnimationParameters.SPEED];
            }
            else
            {
                Speed = m_InitialSpeed;
            }
        }

        private void OnAnimationClipEnd()
        {
            // Kept because PlayNextAnimation below can change m_LastAnimationName before the ended
            // notification is sent.
            string prevAnimationName = m_LastAnimationName;

            // Check the wrap mode
            if (m_WrapMode == WrapMode.Once || m_WrapMode == WrapMode.ClampForever || m_WrapMode == WrapMode.Default || m_WrapMode == WrapMode.Clamp)
            {
                // These modes end playback here; the block below may start the next clip.
                m_IsPlaying = false;
            }
            else if (m_AnimationQueue.Count == 0 && m_WrapMode == WrapMode.PingPong && Speed > 0)
            {
                // Reversing the speed plays the clip back toward its start, where
                // OnAnimationClipStart handles the turn.
                Speed = -Speed;
            }
            else if (m_AnimationQueue.Count == 0 && m_WrapMode == WrapMode.Loop)
            {
                // Maps the slot name back to the runtime clip name, because PlayAnimation converts
                // clip names to slot names. For example, "Custom001" becomes "Wave" and then the
                // trigger "Custom001" again.
                string loopAnimationName = m_LastAnimationName;
                foreach (KeyValuePair<string, string> runtimeTrigger in m_RuntimeOverrideTriggers)
                {
                    if (runtimeTrigger.Value == m_LastAnimationName)
                        loopAnimationName = runtimeTrigger.Key;
                }
                PlayAnimation(loopAnimationName, m_LastAnimationParameters);
            }
            
            // Non-looping modes always call the end callback and advance. Loop and PingPong do so
            // only when something is queued, so a looping clip repeats until an item waits and
            // then yields at its next end. ClampForever calls the callback but does not advance.
            if ((m_WrapMode != WrapMode.Loop && m_WrapMode != WrapMode.PingPong && !string.IsNullOrEmpty(m_LastAnimationName))
                || ((m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong)
                    && m_AnimationQueue.Count > 0
                    && !string.IsNullOrEmpty(m_LastAnimationName)))
            {
                if (m_OnClipEnded.ContainsKey(m_LastAnimationName) && m_OnClipEnded[m_LastAnimationName] != null)
                {
                    Action<string> EndedAction = m_OnClipEnded[m_LastAnimationName];
                    m_OnClipEnded.Remove(m_LastAnimationName);
                    EndedAction(m_LastAnimationName);
                }

                if (m_WrapMode != WrapMode.ClampForever)
                {
                    PlayNextAnimation();
                }
            }

            // If PlayNextAnimation started something, PlayAnimation already sent ENDED for this
            // name. Otherwise the current name is cleared, and ENDED is sent here, for example
            // after a Once clip with an empty queue and PlayAutomatically off.
            if (!m_IsPlaying)
            {
                if (!string.IsNullOrEmpty(prevAnimationName))
                {
                    m_LastAnimationName = string.Empty;
                    NotifyObservers(new sNotification(ON_ANIMATION_ENDED, gameObject, prevAnimationName));
                }
            }
        }

        private void QueueAnimation(string animationName, Hashtable parameters = null) 
        {
            // Only empty names are rejected here. An unknown name is queued and later skipped by
            // PlayAnimation, which leaves m_IsPlaying false for that turn.
            if(String.IsNullOrEmpty(animationName)) 
            {
                Debug.LogWarningFormat(gameObject, "\"{0}\" does not exist in the AnimatorController.", animationName);
                
                return;
            }
            
            KeyValuePair<string, Hashtable> animationKeyPair = new KeyValuePair<string, Hashtable>(animationName, parameters);
            m_AnimationQueue.Enqueue(animationKeyPair);
        }
        
        private void ResetParameters() 
        {
            // Restores the speed and wrap mode captured in Initialize.
            Speed = m_InitialSpeed;
            m_WrapMode = m_InitialWrapMode;
        }

        private void ResetTriggers()
        {
            // Resets one trigger per controller clip, named after the clip. If that name belongs
            // to a runtime clip, its slot trigger is reset instead.
            var originalClips = m_Animator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < originalClips.Length; ++i)
            {
                AnimationClip clipData = (AnimationClip)originalClips[i];
                if (m_RuntimeOverrideAnimationClips.ContainsKey(clipData.name))
                {
                    m_Animator.ResetTrigger(m_RuntimeOverrideTriggers[clipData.name]);
                }
                else
                {
                    m_Animator.ResetTrigger(clipData.name);
                }
            }
        }

        /// <summary>
        /// The speed is always stored locally but reaches the Animator only once the Animator is
        /// initialized; Initialize pushes the stored value later.
        /// </summary>
        private void SetSpeed(float speed)
        {
            m_Speed = speed;

            if (m_Animator != null && m_Animator.isInitialized)
            {
                m_Animator.SetFloat(SPEED_PARAMETER_ID, speed);
            }
        }
    }
}
