// Stand-in for the DOTween tweening library (DG.Tweening): TweenExtensions (control of a tween) and
// TweenSettingsExtensions (chained settings and sequence building).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween (after going to its end and calling OnComplete when complete is true). A tween inside a sequence is left to its sequence.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.m_Owner != null)
            {
                return;
            }
            t.Kill(complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        /// <summary>loops -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        /// <summary>The duration given at creation becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            return SetSpeedBased(t, true);
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            t.m_IsSpeedBased = isSpeedBased;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            t.m_UpdateType = updateType;
            return t;
        }

        /// <summary>isIndependentUpdate: runs on unscaled time, unaffected by Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            t.m_UpdateType = updateType;
            t.m_IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            t.id = objectId;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnKill = action;
            return t;
        }

        /// <summary>Adds t at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.m_Duration, t);
            return s;
        }

        /// <summary>Adds t at the same time as the tween appended or inserted last.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Place(s.LastInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Place(atPosition, t);
            return s;
        }
    }
}
