// Stand-in for the Unity engine: UnityEngine.Input, Touch, TouchPhase, KeyCode (stand-in-only touch and key injection).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        /// <summary>
        /// This stub never gives a touch the Canceled phase, since a touch only passes through
        /// Began, Moved or Stationary and Ended here; Unity reports Canceled when the system stops
        /// tracking a touch.
        /// </summary>
        Canceled = 4
    }

    /// <summary>
    /// Only finger id, position, delta position and phase are kept in this stub; Unity's Touch also
    /// carries tap count, delta time, pressure, radius and type, which are absent here.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Only four of Unity's key codes exist in this stub, though these four keep the same numeric
    /// values as in Unity.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51
    }

    public static class Input
    {
        #region Members

        private sealed class FingerState
        {
            public Touch Touch;
            public Vector2 PendingPosition;
            public bool PendingMove;
            public bool PendingRelease;
            public bool Fresh = true;
        }

        private static readonly List<FingerState> s_Fingers = new List<FingerState>();
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static Touch[] s_Touches = new Touch[0];
        private static Vector3 s_LastMousePosition;

        #endregion

        #region Properties

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        // The engine emulates the mouse with the first touch on a device.
        public static Vector3 mousePosition { get { return s_Touches.Length > 0 ? (Vector3)s_Touches[0].position : s_LastMousePosition; } }

        #endregion

        #region Public Methods (stand-in only)

        // The touch begins on the next frame.
        public static void PressTouch(int fingerId, Vector2 screenPos)
        {
            FingerState finger = new FingerState();
            finger.Touch.fingerId = fingerId;
            finger.Touch.position = screenPos;
            finger.Touch.phase = TouchPhase.Began;
            s_Fingers.Add(finger);
        }

        // Moved on the next frame.
        public static void MoveTouch(int fingerId, Vector2 screenPos)
        {
            FingerState finger = Find(fingerId);
            if (finger != null)
            {
                finger.PendingPosition = screenPos;
                finger.PendingMove = true;
            }
        }

        // Ended on the next frame, gone the frame after.
        public static void ReleaseTouch(int fingerId)
        {
            FingerState finger = Find(fingerId);
            if (finger != null)
            {
                finger.PendingRelease = true;
            }
        }

        // Down for the next frame only.
        public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }

        #endregion

        #region Public Methods

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Began; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Ended; }

        #endregion

        #region Internal Methods

        internal static void NextFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();

            List<Touch> touches = new List<Touch>();
            foreach (FingerState finger in s_Fingers.ToArray())
            {
                if (finger.Fresh)
                {
                    finger.Fresh = false;
                }
                else if (finger.Touch.phase == TouchPhase.Ended || finger.Touch.phase == TouchPhase.Canceled)
                {
                    s_Fingers.Remove(finger);
                    continue;
                }
                else
                {
                    finger.Touch.deltaPosition = Vector2.zero;
                    finger.Touch.phase = TouchPhase.Stationary;
                }
                if (finger.PendingMove)
                {
                    finger.Touch.deltaPosition = finger.PendingPosition - finger.Touch.position;
                    finger.Touch.position = finger.PendingPosition;
                    if (finger.Touch.phase != TouchPhase.Began)
                    {
                        finger.Touch.phase = TouchPhase.Moved;
                    }
                    finger.PendingMove = false;
                }
                if (finger.PendingRelease && finger.Touch.phase != TouchPhase.Began)
                {
                    finger.Touch.phase = TouchPhase.Ended;
                    finger.PendingRelease = false;
                }
                touches.Add(finger.Touch);
            }
            s_Touches = touches.ToArray();
            if (s_Touches.Length > 0)
            {
                s_LastMousePosition = s_Touches[0].position;
            }
        }

        internal static void ResetState()
        {
            s_Fingers.Clear();
            s_PendingKeys.Clear();
            s_KeysDown.Clear();
            s_Touches = new Touch[0];
            s_LastMousePosition = Vector3.zero;
        }

        #endregion

        #region Private Methods

        private static FingerState Find(int fingerId)
        {
            foreach (FingerState finger in s_Fingers)
            {
                if (finger.Touch.fingerId == fingerId && !finger.PendingRelease)
                {
                    return finger;
                }
            }
            return null;
        }

        #endregion
    }
}
