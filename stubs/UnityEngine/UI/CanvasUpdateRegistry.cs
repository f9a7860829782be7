// Stand-in for the Unity engine's UI package: UnityEngine.UI.ICanvasElement, CanvasUpdate and
// CanvasUpdateRegistry. Once a frame, after LateUpdate (where the engine would render canvases), the queued
// layouts are rebuilt, parents first, and then every queued element is told that layout is complete.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Queues UI elements and, once a frame after LateUpdate, rebuilds their layout parents first,
    /// then calls LayoutComplete; unlike Unity, it has no graphic rebuild pass and never calls
    /// GraphicUpdateComplete.
    /// </summary>
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
    }

    public interface ICanvasElement
    {
        Transform transform { get; }

        void Rebuild(CanvasUpdate executing);

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        #region Members

        private static readonly List<ICanvasElement> s_LayoutQueue = new List<ICanvasElement>();
        private static bool s_Hooked;

        #endregion

        #region Public Methods

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            TryRegisterCanvasElementForLayoutRebuild(element);
        }

        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (element == null)
            {
                return false;
            }

            if (!s_Hooked)
            {
                s_Hooked = true;
                StandInUpdater.AddLateUpdate(PerformUpdate);
                StandInUpdater.WorldReset += s_LayoutQueue.Clear;
            }
            // First, since finding the world reset drops the old world's queue.
            StandInUpdater.EnsureRunning();

            if (s_LayoutQueue.Contains(element))
            {
                return false;
            }
            // Unlike Unity, which logs an error and refuses registration while a layout pass runs,
            // this queues the element for the next frame.
            s_LayoutQueue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            s_LayoutQueue.Remove(element);
        }

        #endregion

        #region Private Methods

        private static void PerformUpdate()
        {
            if (s_LayoutQueue.Count == 0)
            {
                return;
            }

            List<ICanvasElement> queue = new List<ICanvasElement>(s_LayoutQueue);
            s_LayoutQueue.Clear();
            queue.RemoveAll(element => element.IsDestroyed() || element.transform == null);
            // Parents before children, since children lay out inside their parents' sizes.
            queue.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));

            for (int update = (int)CanvasUpdate.Prelayout; update <= (int)CanvasUpdate.PostLayout; update++)
            {
                for (int i = 0; i < queue.Count; i++)
                {
                    if (!queue[i].IsDestroyed())
                    {
                        queue[i].Rebuild((CanvasUpdate)update);
                    }
                }
            }

            for (int i = 0; i < queue.Count; i++)
            {
                if (!queue[i].IsDestroyed())
                {
                    queue[i].LayoutComplete();
                }
            }
        }

        private static int Depth(Transform t)
        {
            int depth = 0;
            for (Transform parent = t.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            return depth;
        }

        #endregion
    }
}
