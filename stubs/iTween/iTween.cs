// Stand-in for the iTween tweening library: iTween.MoveTo, ScaleTo, RotateTo and ValueTo with Hashtable
// arguments, Stop and StopByName. As in the library, each tween is an iTween component added to the target
// GameObject that runs in its Update over the engine loop's frames, with its ease, and calls its
// onupdate/oncomplete methods by name on their target objects (SendMessage-like).
// Argument names are matched whatever their case.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    #region Type Declarations

    public enum EaseType
    {
        easeInQuint,
        easeOutQuint,
        easeInOutQuad,
        easeInOutQuart,
        linear,
        easeOutExpo,
    }

    #endregion

    #region Members

    private static readonly List<iTween> s_Tweens = new List<iTween>();

    public string type;
    public string _name;
    public float time = 1f;
    public EaseType easeType = EaseType.easeOutExpo;
    public bool isRunning;

    private Hashtable m_Args;
    private bool m_IsLocal;
    private bool m_Stopped;
    private float m_Elapsed;

    // Start and end values, read when the tween starts.
    private Vector3 m_From;
    private Vector3 m_To;
    private float m_FromValue;
    private float m_ToValue;
    private Vector3[] m_Path;
    private float[] m_PathLengths;
    private float m_PathLength;

    #endregion

    #region Public Methods

    /// <summary>Moves to "position", along "path", or to "y" (world space, or local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move");
    }

    /// <summary>Scales to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale");
    }

    /// <summary>Rotates to the euler angles "rotation", the shortest way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate");
    }

    /// <summary>Sends "onupdate" each frame a value going from "from" to "to".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value");
    }

    /// <summary>Stops every tween on target.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    /// <summary>Stops every tween whose "name" argument is name.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            if (tween != null && tween._name == name)
            {
                tween.Dispose();
            }
        }
    }

    #endregion

    #region Unity Life Cycle

    private void Update()
    {
        if (m_Stopped || m_Args == null)
        {
            return;
        }

        if (!isRunning)
        {
            Begin();
        }

        m_Elapsed += Time.deltaTime;
        bool done = time <= 0f || m_Elapsed >= time;
        float percentage = done ? 1f : m_Elapsed / time;
        float t = done ? percentage : Ease(easeType, percentage);
        Apply(t);
        Callback("onupdate", CurrentValue(t));

        if (!done || m_Stopped)
        {
            return;
        }

        Dispose();
        Callback("oncomplete", null);
    }

    private void Awake()
    {
        Register(this);
    }

    private void OnDestroy()
    {
        s_Tweens.Remove(this);
    }

    #endregion

    #region Private Methods

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        Hashtable cleaned = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            cleaned[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }

        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.m_Args = cleaned;
        tween._name = cleaned.ContainsKey("name") ? (string)cleaned["name"] : null;
        tween.time = cleaned.ContainsKey("time") ? Convert.ToSingle(cleaned["time"]) : 1f;
        tween.m_IsLocal = cleaned.ContainsKey("islocal") && (bool)cleaned["islocal"];
        if (cleaned.ContainsKey("easetype"))
        {
            object ease = cleaned["easetype"];
            tween.easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        Register(tween);
    }

    /// <summary>Known to StopByName from creation (or cloning), even on an inactive object.</summary>
    private static void Register(iTween tween)
    {
        s_Tweens.RemoveAll(t => t == null);
        if (!s_Tweens.Contains(tween))
        {
            s_Tweens.Add(tween);
        }
    }

    /// <summary>Reads the start and end values; a move, scale or rotation replaces one of the same kind already running on the object.</summary>
    private void Begin()
    {
        isRunning = true;
        if (type != "value")
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.isRunning && !other.m_Stopped && other.type == type)
                {
                    other.Dispose();
                }
            }
        }

        switch (type)
        {
            case "move":
                m_From = m_IsLocal ? transform.localPosition : transform.position;
                if (m_Args.ContainsKey("path"))
                {
                    BuildPath(m_Args["path"]);
                }
                else
                {
                    m_To = Target("position", m_From);
                }
                break;
            case "scale":
                m_From = transform.localScale;
                m_To = Target("scale", m_From);
                break;
            case "rotate":
                m_From = m_IsLocal ? transform.localEulerAngles : transform.eulerAngles;
                Vector3 to = Target("rotation", m_From);
                m_To = new Vector3(m_From.x + Mathf.DeltaAngle(m_From.x, to.x), m_From.y + Mathf.DeltaAngle(m_From.y, to.y), m_From.z + Mathf.DeltaAngle(m_From.z, to.z));
                break;
            default:
                m_FromValue = m_Args.ContainsKey("from") ? Convert.ToSingle(m_Args["from"]) : 0f;
                m_ToValue = m_Args.ContainsKey("to") ? Convert.ToSingle(m_Args["to"]) : 0f;
                break;
        }
    }

    /// <summary>The end value from a Vector3 argument, else the start with "y" replaced.</summary>
    private Vector3 Target(string key, Vector3 start)
    {
        Vector3 result = start;
        if (m_Args.ContainsKey(key))
        {
            result = (Vector3)m_Args[key];
        }

        if (m_Args.ContainsKey("y"))
        {
            result.y = Convert.ToSingle(m_Args["y"]);
        }
        return result;
    }

    private void BuildPath(object path)
    {
        List<Vector3> points = new List<Vector3> { m_From };
        foreach (Transform t in (Transform[])path)
        {
            points.Add(m_IsLocal ? t.localPosition : t.position);
        }

        m_Path = points.ToArray();
        m_PathLengths = new float[m_Path.Length - 1];
        m_PathLength = 0f;
        for (int i = 0; i < m_PathLengths.Length; i++)
        {
            m_PathLengths[i] = Vector3.Distance(m_Path[i], m_Path[i + 1]);
            m_PathLength += m_PathLengths[i];
        }
    }

    /// <summary>Sets the transform for the eased progress t.</summary>
    private void Apply(float t)
    {
        switch (type)
        {
            case "move":
                Vector3 position = m_Path != null ? DG.Tweening.ShortcutExtensions.PointOnPath(m_Path, m_PathLengths, m_PathLength, t) : Vector3.LerpUnclamped(m_From, m_To, t);
                if (m_IsLocal)
                {
                    transform.localPosition = position;
                }
                else
                {
                    transform.position = position;
                }
                break;
            case "scale":
                transform.localScale = Vector3.LerpUnclamped(m_From, m_To, t);
                break;
            case "rotate":
                Vector3 euler = Vector3.LerpUnclamped(m_From, m_To, t);
                if (m_IsLocal)
                {
                    transform.localRotation = Quaternion.Euler(euler);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(euler);
                }
                break;
        }
    }

    private object CurrentValue(float t)
    {
        if (type != "value")
        {
            return null;
        }
        return m_FromValue + (m_ToValue - m_FromValue) * t;
    }

    /// <summary>Calls the method named by the argument on its target ("...target", else this object), with "...params" or the tween value.</summary>
    private void Callback(string key, object value)
    {
        if (!m_Args.ContainsKey(key))
        {
            return;
        }

        string method = m_Args[key] as string;
        GameObject receiver = m_Args.ContainsKey(key + "target") ? m_Args[key + "target"] as GameObject : gameObject;
        object argument = m_Args.ContainsKey(key + "params") ? m_Args[key + "params"] : value;
        if (!string.IsNullOrEmpty(method) && receiver != null)
        {
            StandInMessages.Send(receiver, method, argument);
        }
    }

    private void Dispose()
    {
        m_Stopped = true;
        isRunning = false;
        s_Tweens.Remove(this);
        Destroy(this);
    }

    /// <summary>Penner's ease equations over a percentage 0..1.</summary>
    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInQuint:
                return t * t * t * t * t;
            case EaseType.easeOutQuint:
                t -= 1f;
                return t * t * t * t * t + 1f;
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInOutQuart:
                if (t < 0.5f)
                {
                    return 8f * t * t * t * t;
                }
                t -= 1f;
                return 1f - 8f * t * t * t * t;
            default:
                return 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    #endregion
}
