// Stand-in for the Unity engine: UnityEngine.Gradient and its keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>
    /// In this stub, keys can only come from serialized fields, because there are no colorKeys,
    /// alphaKeys or SetKeys members, and blending is always linear; Unity's Gradient also offers a
    /// mode for fixed steps.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color color = EvaluateColor(time);
            color.a = EvaluateAlpha(time);
            return color;
        }

        private Color EvaluateColor(float time)
        {
            GradientColorKey[] keys = (GradientColorKey[])m_ColorKeys.Clone();
            Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
            if (keys.Length == 0)
            {
                return Color.white;
            }
            if (time <= keys[0].time)
            {
                return keys[0].color;
            }
            for (int i = 0; i < keys.Length - 1; i++)
            {
                if (time <= keys[i + 1].time)
                {
                    float t = Mathf.InverseLerp(keys[i].time, keys[i + 1].time, time);
                    return Color.Lerp(keys[i].color, keys[i + 1].color, t);
                }
            }
            return keys[keys.Length - 1].color;
        }

        private float EvaluateAlpha(float time)
        {
            GradientAlphaKey[] keys = (GradientAlphaKey[])m_AlphaKeys.Clone();
            Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
            if (keys.Length == 0)
            {
                return 1f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].alpha;
            }
            for (int i = 0; i < keys.Length - 1; i++)
            {
                if (time <= keys[i + 1].time)
                {
                    float t = Mathf.InverseLerp(keys[i].time, keys[i + 1].time, time);
                    return Mathf.Lerp(keys[i].alpha, keys[i + 1].alpha, t);
                }
            }
            return keys[keys.Length - 1].alpha;
        }
    }
}
