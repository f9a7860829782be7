// Stand-in for the Unity engine: UnityEngine.AnimationCurve, Keyframe, Gradient and their keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys.AddRange(keys);
            Sort();
        }

        public AnimationCurve()
        {
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value);
                Sort();
            }
        }

        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public WrapMode preWrapMode { get; set; } = WrapMode.Clamp;
        public WrapMode postWrapMode { get; set; } = WrapMode.Clamp;

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            m_Keys.Add(key);
            Sort();
            return m_Keys.IndexOf(key);
        }

        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

        public void MoveKey(int index, Keyframe key)
        {
            m_Keys[index] = key;
            Sort();
        }

        // Hermite between keys with their tangents; clamped (or looped) outside.
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0)
            {
                return 0f;
            }
            Keyframe first = m_Keys[0];
            Keyframe last = m_Keys[m_Keys.Count - 1];
            float span = last.time - first.time;
            if (span > 0f)
            {
                if (time > last.time && (postWrapMode == WrapMode.Loop || postWrapMode == WrapMode.PingPong))
                {
                    time = postWrapMode == WrapMode.Loop ? first.time + Mathf.Repeat(time - first.time, span) : first.time + Mathf.PingPong(time - first.time, span);
                }
                else if (time < first.time && (preWrapMode == WrapMode.Loop || preWrapMode == WrapMode.PingPong))
                {
                    time = preWrapMode == WrapMode.Loop ? first.time + Mathf.Repeat(time - first.time, span) : first.time + Mathf.PingPong(time - first.time, span);
                }
            }
            if (time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            for (int i = 0; i < m_Keys.Count - 1; i++)
            {
                Keyframe a = m_Keys[i];
                Keyframe b = m_Keys[i + 1];
                if (time > b.time)
                {
                    continue;
                }
                float dt = b.time - a.time;
                if (dt <= 0f)
                {
                    return b.value;
                }
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
                {
                    return a.value;
                }
                float t = (time - a.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f;
                float h10 = t3 - 2f * t2 + t;
                float h01 = -2f * t3 + 3f * t2;
                float h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        private void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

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

    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return m_ColorKeys; }
            set { m_ColorKeys = value; }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return m_AlphaKeys; }
            set { m_AlphaKeys = value; }
        }

        public GradientMode mode { get; set; }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys;
            m_AlphaKeys = alphaKeys;
        }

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
                    if (mode == GradientMode.Fixed)
                    {
                        return keys[i + 1].color;
                    }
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
                    if (mode == GradientMode.Fixed)
                    {
                        return keys[i + 1].alpha;
                    }
                    float t = Mathf.InverseLerp(keys[i].time, keys[i + 1].time, time);
                    return Mathf.Lerp(keys[i].alpha, keys[i + 1].alpha, t);
                }
            }
            return keys[keys.Length - 1].alpha;
        }
    }
}
