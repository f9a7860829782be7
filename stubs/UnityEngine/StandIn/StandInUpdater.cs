// Stand-in only (no Unity counterpart): a hidden object whose Update and LateUpdate drive the stand-ins' own
// per-frame work (animators, tweens) from the engine loop, as the engine and the tween libraries' own hidden
// objects do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class StandInUpdater : MonoBehaviour
    {
        #region Members

        private static StandInUpdater s_Instance;
        private static bool s_Created;
        private static readonly List<Action> s_OnUpdate = new List<Action>();
        private static readonly List<Action> s_OnLateUpdate = new List<Action>();

        #endregion

        #region Properties

        /// <summary>Raised when the hidden object is found gone (EngineLoop.Reset destroyed it): the old world's work is dropped.</summary>
        internal static event Action WorldReset;

        #endregion

        #region Public Methods

        internal static void AddUpdate(Action action)
        {
            if (!s_OnUpdate.Contains(action))
            {
                s_OnUpdate.Add(action);
            }
        }

        internal static void AddLateUpdate(Action action)
        {
            if (!s_OnLateUpdate.Contains(action))
            {
                s_OnLateUpdate.Add(action);
            }
        }

        /// <summary>Creates the hidden object if it does not exist in the current world.</summary>
        internal static void EnsureRunning()
        {
            if (s_Instance != null)
            {
                return;
            }

            if (s_Created && WorldReset != null)
            {
                WorldReset();
            }

            s_Created = true;
            GameObject host = new GameObject("[StandInUpdater]");
            DontDestroyOnLoad(host);
            s_Instance = host.AddComponent<StandInUpdater>();
        }

        #endregion

        #region Unity Life Cycle

        private void Update()
        {
            for (int i = 0; i < s_OnUpdate.Count; i++)
            {
                s_OnUpdate[i]();
            }
        }

        private void LateUpdate()
        {
            for (int i = 0; i < s_OnLateUpdate.Count; i++)
            {
                s_OnLateUpdate[i]();
            }
        }

        #endregion
    }
}
