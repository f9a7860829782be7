// Stand-in for the DOTween tweening library (DG.Tweening): Tween, Tweener and Sequence. A tween runs over the
// engine loop's frames (DOTween's own hidden updater), after its delay, for its loops (Restart or Yoyo), and
// calls OnUpdate, OnComplete and OnKill as DOTween does. It is killed on completion, at once if its target
// object has been destroyed, and after an error in one of its callbacks (safe mode).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        #region Members

        internal object m_Target;
        internal float m_Delay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal UpdateType m_UpdateType = UpdateType.Normal;
        internal bool m_IsIndependentUpdate;
        internal bool m_IsSpeedBased;
        internal TweenCallback m_OnUpdate;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnKill;
        internal Sequence m_Owner;

        private bool m_Active = true;
        private bool m_StartupDone;
        private bool m_Completed;
        private float m_DelayElapsed;
        private float m_Elapsed;

        #endregion

        #region Properties

        public object id;

        internal bool IsActive
        {
            get { return m_Active; }
        }

        /// <summary>Duration of all loops; infinite loops count once.</summary>
        internal float FullDuration
        {
            get { return m_Duration * Math.Max(1, m_Loops); }
        }

        #endregion

        #region Internal Methods

        /// <summary>A frame of the updater for a tween that is not inside a sequence.</summary>
        internal void Update(float deltaTime)
        {
            if (!m_Active)
            {
                return;
            }

            if (TargetGone())
            {
                Kill(false);
                return;
            }

            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += deltaTime;
                if (m_DelayElapsed < m_Delay)
                {
                    return;
                }
                deltaTime = m_DelayElapsed - m_Delay;
            }

            Goto(m_Elapsed + deltaTime);
        }

        /// <summary>Moves the tween to elapsed seconds after its delay, applying values and calling callbacks.</summary>
        internal void Goto(float elapsed)
        {
            if (!m_Active)
            {
                return;
            }

            if (!m_StartupDone)
            {
                m_StartupDone = true;
                Startup();
            }

            m_Elapsed = elapsed;
            bool complete = m_Loops >= 0 && (m_Duration <= 0f || elapsed >= FullDuration);
            int loop;
            float local;
            if (m_Duration <= 0f)
            {
                loop = 0;
                local = 0f;
            }
            else if (complete)
            {
                loop = Math.Max(1, m_Loops) - 1;
                local = m_Duration;
            }
            else
            {
                loop = (int)(elapsed / m_Duration);
                local = elapsed - loop * m_Duration;
            }

            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = m_Duration - local;
            }

            Evaluate(local);

            if (m_OnUpdate != null && !SafeCall(m_OnUpdate))
            {
                Kill(false);
                return;
            }

            if (complete && !m_Completed)
            {
                m_Completed = true;
                if ((m_OnComplete != null && !SafeCall(m_OnComplete)) || m_Owner == null)
                {
                    Kill(false);
                }
            }
        }

        /// <summary>Stops the tween for good (going to its end first if complete) and calls OnKill.</summary>
        internal void Kill(bool complete)
        {
            if (!m_Active)
            {
                return;
            }

            if (complete && !m_Completed)
            {
                Goto(m_Loops >= 0 ? FullDuration : m_Duration);
                if (!m_Completed)
                {
                    m_Completed = true;
                    if (m_OnComplete != null)
                    {
                        SafeCall(m_OnComplete);
                    }
                }
            }

            if (!m_Active)
            {
                return;
            }

            m_Active = false;
            DOTween.Remove(this);
            OnKilled();
            if (m_OnKill != null)
            {
                SafeCall(m_OnKill);
            }
        }

        /// <summary>Whether the tween has had its first frame (read its start values).</summary>
        internal bool HasStarted
        {
            get { return m_StartupDone; }
        }

        /// <summary>
        /// DOTween's safe mode (on by default): an error inside a callback is logged as a warning,
        /// not thrown, and the caller kills the tween.
        /// </summary>
        private static bool SafeCall(TweenCallback callback)
        {
            try
            {
                callback();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e.TargetSite + ") ► " + e.Message + "\n\n" + e.StackTrace);
                return false;
            }
        }

        internal virtual bool TargetGone()
        {
            UnityEngine.Object unityTarget = m_Target as UnityEngine.Object;
            return !ReferenceEquals(unityTarget, null) && unityTarget == null;
        }

        /// <summary>Reads the start values when the tween first runs.</summary>
        internal abstract void Startup();

        /// <summary>Applies the values at local seconds into one loop.</summary>
        internal abstract void Evaluate(float local);

        internal virtual void OnKilled()
        {
        }

        #endregion
    }

    public class Tweener : Tween
    {
        #region Members

        private readonly Action m_Startup;
        private readonly Action<float> m_Apply;
        private readonly Func<float> m_Distance;

        #endregion

        /// <summary>startup reads the start values; apply sets the values for an eased progress 0..1; distance serves speed-based tweens.</summary>
        internal Tweener(object target, float duration, Action startup, Action<float> apply, Func<float> distance)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
            m_Apply = apply;
            m_Distance = distance;
            DOTween.Add(this);
        }

        #region Internal Methods

        internal override void Startup()
        {
            if (m_Startup != null)
            {
                m_Startup();
            }

            // A speed-based tween's duration is its distance over the speed given as duration.
            if (m_IsSpeedBased && m_Distance != null && m_Duration > 0f)
            {
                m_Duration = m_Distance() / m_Duration;
            }
        }

        internal override void Evaluate(float local)
        {
            float t = m_Duration > 0f ? Math.Min(1f, Math.Max(0f, local / m_Duration)) : 1f;
            m_Apply(Easing.Evaluate(m_Ease, t));
        }

        #endregion
    }

    public sealed class Sequence : Tween
    {
        #region Members

        private readonly List<Tween> m_Children = new List<Tween>();
        private readonly List<float> m_Starts = new List<float>();
        private float m_LastInsertTime;

        #endregion

        internal Sequence()
        {
            DOTween.Add(this);
        }

        #region Internal Methods

        /// <summary>Places t at the given time: it stops running on its own and runs as part of this sequence.</summary>
        internal void Place(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.m_Owner = this;
            m_Children.Add(t);
            m_Starts.Add(atPosition);
            m_LastInsertTime = atPosition;
            m_Duration = Math.Max(m_Duration, atPosition + t.FullDuration);
        }

        internal float LastInsertTime
        {
            get { return m_LastInsertTime; }
        }

        internal override void Startup()
        {
        }

        /// <summary>Each child goes to its own time inside the sequence; a child is left alone until the sequence first reaches it.</summary>
        internal override void Evaluate(float local)
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                Tween child = m_Children[i];
                if (!child.IsActive || child.TargetGone())
                {
                    continue;
                }

                float childTime = local - m_Starts[i];
                if (childTime < 0f)
                {
                    if (child.HasStarted)
                    {
                        child.Goto(0f);
                    }
                    continue;
                }

                child.Goto(Math.Min(childTime, child.FullDuration));
            }
        }

        internal override void OnKilled()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                m_Children[i].m_Owner = null;
                m_Children[i].Kill(false);
            }
        }

        #endregion
    }
}
