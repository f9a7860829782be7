// Stand-in for the DOTween tweening library (DG.Tweening): the ease curves (Penner's equations, back overshoot
// 1.70158), mapping a time fraction 0..1 to a progress fraction.
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        /// <summary>
        /// In this stub the back overshoot is fixed for every tween. DOTween instead reads it from
        /// each tween's own overshoot setting, which only defaults to this value.
        /// </summary>
        private const float OVERSHOOT = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutCubic:
                    return Pow(t - 1f, 3) + 1f;
                case Ease.InQuart:
                    return Pow(t, 4);
                case Ease.OutQuart:
                    return 1f - Pow(t - 1f, 4);
                case Ease.InQuint:
                    return Pow(t, 5);
                case Ease.InOutExpo:
                    if (t <= 0f)
                    {
                        return 0f;
                    }
                    if (t >= 1f)
                    {
                        return 1f;
                    }
                    return t < 0.5f ? 0.5f * Pow2(20f * t - 10f) : 0.5f * (2f - Pow2(-20f * t + 10f));
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InBack:
                    return t * t * ((OVERSHOOT + 1f) * t - OVERSHOOT);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((OVERSHOOT + 1f) * t + OVERSHOOT) + 1f;
                case Ease.InOutBack:
                {
                    float s = OVERSHOOT * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s + 1f) * t - s));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    // OutQuad, DOTween's default ease.
                    return -t * (t - 2f);
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static float Pow(float value, int power)
        {
            return (float)Math.Pow(value, power);
        }

        private static float Pow2(float exponent)
        {
            return (float)Math.Pow(2.0, exponent);
        }
    }
}
