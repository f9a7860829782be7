// Stand-in for the DOTween tweening library (DG.Tweening): ShortcutExtensions, the DO... tweens of transforms,
// materials and cameras. Each reads its start value when it first runs.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region Transform

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return MoveVector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 0, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 1, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return MoveVector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, false);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 2, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return MoveVector(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        /// <summary>Rotates to the euler angles endValue the shortest way round each axis.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is never read, so this stub rotates the same way for every
            // RotateMode; in DOTween, modes such as FastBeyond360 and the additive modes change
            // the rotation path.
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.eulerAngles;
                    change = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z));
                },
                t => target.rotation = Quaternion.Euler(start + change * t),
                () => change.magnitude);
        }

        /// <summary>Moves along the straight segments from the current position through each waypoint, at even speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are never read, so this stub always
            // moves in straight segments; DOTween curves through the waypoints when
            // PathType.CatmullRom is given.
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0f;
            return new Tweener(target, duration,
                () =>
                {
                    points = new Vector3[path.Length + 1];
                    points[0] = target.position;
                    Array.Copy(path, 0, points, 1, path.Length);
                    lengths = new float[path.Length];
                    total = 0f;
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        lengths[i] = Vector3.Distance(points[i], points[i + 1]);
                        total += lengths[i];
                    }
                },
                t => target.position = PointOnPath(points, lengths, total, t),
                () => total);
        }

        /// <summary>Shakes around the start position, vibrato times a second, by up to strength on each axis (less and less when fadeOut), ending where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness is never read here, and each axis offset is drawn on its own; in DOTween,
            // randomness sets how far each shake's direction may turn, and 0 shakes along a single
            // direction.
            Vector3 start = Vector3.zero;
            Vector3[] offsets = null;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.localPosition;
                    int count = Math.Max(2, (int)(vibrato * duration));
                    offsets = new Vector3[count + 1];
                    for (int i = 1; i < count; i++)
                    {
                        float decay = fadeOut ? 1f - (float)i / count : 1f;
                        offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * decay;
                    }
                },
                t =>
                {
                    float position = Mathf.Clamp01(t) * (offsets.Length - 1);
                    int index = Math.Min((int)position, offsets.Length - 2);
                    Vector3 offset = Vector3.LerpUnclamped(offsets[index], offsets[index + 1], position - index);
                    target.localPosition = Snap(start + offset, snapping);
                },
                null);
        }

        /// <summary>Pushes the scale by punch and springs back vibrato times, the swing shrinking to nothing; elasticity scales the swings past the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = Vector3.zero;
            Tweener tweener = new Tweener(target, duration,
                () => start = target.localScale,
                t =>
                {
                    float wave = Mathf.Sin(t * Math.Max(1, vibrato) * Mathf.PI);
                    if (wave < 0f)
                    {
                        wave *= Mathf.Clamp01(elasticity);
                    }
                    target.localScale = start + punch * (wave * (1f - t));
                },
                null);
            tweener.m_Ease = Ease.Linear;
            return tweener;
        }

        #endregion

        #region Material

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = target.color.a,
                t =>
                {
                    Color color = target.color;
                    color.a = start + (endValue - start) * t;
                    target.color = color;
                },
                () => Mathf.Abs(endValue - start));
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration,
                () => start = target.color,
                t => target.color = Color.LerpUnclamped(start, endValue, t),
                null);
        }

        #endregion

        #region Camera

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = target.orthographicSize,
                t => target.orthographicSize = start + (endValue - start) * t,
                () => Mathf.Abs(endValue - start));
        }

        #endregion

        #region Private Methods

        private static Tweener MoveVector(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = getter(),
                t => setter(Snap(start + (endValue - start) * t, snapping)),
                () => Vector3.Distance(start, endValue));
        }

        private static Tweener Axis(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, int axis, float endValue)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = getter()[axis],
                t =>
                {
                    Vector3 value = getter();
                    value[axis] = start + (endValue - start) * t;
                    setter(value);
                },
                () => Mathf.Abs(endValue - start));
        }

        private static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
        }

        /// <summary>The point at fraction t of the total length along the segments (iTween's paths too).</summary>
        internal static Vector3 PointOnPath(Vector3[] points, float[] lengths, float total, float t)
        {
            float distance = total * t;
            for (int i = 0; i < lengths.Length; i++)
            {
                if (distance <= lengths[i] || i == lengths.Length - 1)
                {
                    float fraction = lengths[i] > 0f ? distance / lengths[i] : 1f;
                    return Vector3.LerpUnclamped(points[i], points[i + 1], fraction);
                }
                distance -= lengths[i];
            }
            return points[points.Length - 1];
        }

        #endregion
    }
}
