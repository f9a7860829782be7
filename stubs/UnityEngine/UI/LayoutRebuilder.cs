// Stand-in for the Unity engine's UI package: UnityEngine.UI.LayoutRebuilder and LayoutUtility. A layout pass
// asks every layout element for its sizes (children first), then lets the layout controllers place and size
// children (parents first): horizontally, then vertically, as the engine's UI does.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LayoutRebuilder : ICanvasElement
    {
        #region Members

        private readonly RectTransform m_ToRebuild;

        #endregion

        private LayoutRebuilder(RectTransform controller)
        {
            m_ToRebuild = controller;
        }

        #region Properties

        public Transform transform { get { return m_ToRebuild; } }

        #endregion

        #region Public Methods

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            new LayoutRebuilder(layoutRoot).Rebuild(CanvasUpdate.Layout);
        }

        /// <summary>Queues the outermost layout group around rect (or rect itself) for the frame's layout pass.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null)
            {
                return;
            }

            RectTransform layoutRoot = rect;
            while (true)
            {
                RectTransform parent = layoutRoot.parent as RectTransform;
                if (parent == null || !HasEnabled<ILayoutGroup>(parent))
                {
                    break;
                }
                layoutRoot = parent;
            }

            if (layoutRoot == rect && !HasEnabled<ILayoutController>(layoutRoot))
            {
                return;
            }

            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(layoutRoot));
        }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.Layout || m_ToRebuild == null)
            {
                return;
            }

            Calculate(m_ToRebuild, element => element.CalculateLayoutInputHorizontal());
            Control(m_ToRebuild, controller => controller.SetLayoutHorizontal());
            Calculate(m_ToRebuild, element => element.CalculateLayoutInputVertical());
            Control(m_ToRebuild, controller => controller.SetLayoutVertical());
        }

        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        public bool IsDestroyed()
        {
            return m_ToRebuild == null;
        }

        public override bool Equals(object obj)
        {
            LayoutRebuilder other = obj as LayoutRebuilder;
            return other != null && ReferenceEquals(other.m_ToRebuild, m_ToRebuild);
        }

        public override int GetHashCode()
        {
            return m_ToRebuild != null ? m_ToRebuild.GetHashCode() : 0;
        }

        #endregion

        #region Private Methods

        private static bool HasEnabled<T>(RectTransform rect) where T : class
        {
            return Enabled<T>(rect).Count > 0;
        }

        /// <summary>The components of rect that are T, less disabled behaviours.</summary>
        internal static List<T> Enabled<T>(RectTransform rect) where T : class
        {
            List<T> result = new List<T>();
            foreach (Component component in rect.GetComponents<Component>())
            {
                T typed = component as T;
                Behaviour behaviour = component as Behaviour;
                if (typed != null && (behaviour == null || (behaviour.enabled && behaviour.gameObject.activeInHierarchy)))
                {
                    result.Add(typed);
                }
            }
            return result;
        }

        private static void Calculate(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null)
            {
                return;
            }

            List<ILayoutElement> elements = Enabled<ILayoutElement>(rect);
            // A subtree without layout elements or groups lays itself out on its own.
            if (elements.Count == 0 && !HasEnabled<ILayoutGroup>(rect))
            {
                return;
            }

            for (int i = 0; i < rect.childCount; i++)
            {
                Calculate(rect.GetChild(i) as RectTransform, action);
            }

            for (int i = 0; i < elements.Count; i++)
            {
                action(elements[i]);
            }
        }

        private static void Control(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null)
            {
                return;
            }

            List<ILayoutController> controllers = Enabled<ILayoutController>(rect);
            if (controllers.Count == 0)
            {
                return;
            }

            // Controllers run in component order here, while Unity first runs those that are
            // ILayoutSelfController, such as ContentSizeFitter, and then the rest, so an object
            // sets its own size before its children are placed.
            foreach (ILayoutController controller in controllers)
            {
                action(controller);
            }

            for (int i = 0; i < rect.childCount; i++)
            {
                Control(rect.GetChild(i) as RectTransform, action);
            }
        }

        #endregion
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
        }

        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect);
        }

        public static float GetMinWidth(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.minWidth, 0f);
        }

        /// <summary>Never less than the minimum.</summary>
        public static float GetPreferredWidth(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0f), GetLayoutProperty(rect, e => e.preferredWidth, 0f));
        }

        public static float GetFlexibleWidth(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.flexibleWidth, 0f);
        }

        public static float GetMinHeight(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.minHeight, 0f);
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0f), GetLayoutProperty(rect, e => e.preferredHeight, 0f));
        }

        public static float GetFlexibleHeight(RectTransform rect)
        {
            return GetLayoutProperty(rect, e => e.flexibleHeight, 0f);
        }

        /// <summary>
        /// The value from the enabled layout elements of rect's object with the highest priority (the largest among
        /// equals); negative values mean "not set" and are skipped.
        /// </summary>
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            if (rect == null)
            {
                return 0f;
            }

            float result = defaultValue;
            int maxPriority = int.MinValue;
            foreach (ILayoutElement element in LayoutRebuilder.Enabled<ILayoutElement>(rect))
            {
                int priority = element.layoutPriority;
                if (priority < maxPriority)
                {
                    continue;
                }

                float value = property(element);
                if (value < 0f)
                {
                    continue;
                }

                if (priority > maxPriority)
                {
                    result = value;
                    maxPriority = priority;
                }
                else if (value > result)
                {
                    result = value;
                }
            }
            return result;
        }
    }
}
