// Stand-in for the DOTween tweening library (DG.Tweening): the DOTween entry class. Its tweens are updated by a
// hidden object of the engine loop (Update, or LateUpdate for UpdateType.Late), with scaled time, or unscaled
// time for independent-update tweens. A reset of the engine loop drops the old world's tweens.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        #region Members

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        // The pass's copy of s_Tweens, kept to spare an allocation every frame.
        private static readonly List<Tween> s_Running = new List<Tween>();
        private static bool s_Hooked;

        #endregion

        #region Public Methods

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>A tween of a plain value: setter gets the value from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null,
                t => setter(startValue + (endValue - startValue) * t),
                () => Mathf.Abs(endValue - startValue));
        }

        /// <summary>Kills the tweens of this target or id; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            int killed = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Owner == null && tween.IsActive && (tween.m_Target == targetOrId || Equals(tween.id, targetOrId)))
                {
                    tween.Kill(false);
                    killed++;
                }
            }
            return killed;
        }

        #endregion

        #region Internal Methods

        internal static void Add(Tween tween)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                StandInUpdater.AddUpdate(UpdateNormal);
                StandInUpdater.AddLateUpdate(UpdateLate);
                StandInUpdater.WorldReset += s_Tweens.Clear;
            }
            StandInUpdater.EnsureRunning();
            s_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        #endregion

        #region Private Methods

        private static void UpdateNormal()
        {
            Run(UpdateType.Normal);
        }

        private static void UpdateLate()
        {
            Run(UpdateType.Late);
        }

        private static void Run(UpdateType updateType)
        {
            // Tweens made during this pass start on the next frame.
            s_Running.Clear();
            s_Running.AddRange(s_Tweens);
            for (int i = 0; i < s_Running.Count; i++)
            {
                Tween tween = s_Running[i];
                if (tween.m_UpdateType == updateType && tween.m_Owner == null && tween.IsActive)
                {
                    tween.Update(tween.m_IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
        }

        #endregion
    }
}
