// Stand-in for the Unity engine: UnityEngine.RectTransform (anchors, pivot and size kept as plain bookkeeping).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        #region Members

        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        #endregion

        #region Properties

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { KeepPosition(() => m_Pivot = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { KeepPosition(() => m_SizeDelta = value); }
        }

        // The pivot's offset from the anchor reference point, kept in localPosition as the engine does.
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set
            {
                Vector2 p = value + AnchorReference();
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        #endregion

        #region Public Methods

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 delta = m_SizeDelta;
            delta[i] = size - ParentSize()[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = delta;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchorValue = end ? 1f : 0f;
            Vector2 min = m_AnchorMin;
            Vector2 max = m_AnchorMax;
            min[axis] = anchorValue;
            max[axis] = anchorValue;
            m_AnchorMin = min;
            m_AnchorMax = max;
            Vector2 delta = m_SizeDelta;
            delta[axis] = size;
            m_SizeDelta = delta;
            Vector2 position = anchoredPosition;
            position[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            anchoredPosition = position;
        }

        #endregion

        #region Private Methods

        // A root rect (canvas) spans the screen.
        private Vector2 ParentSize()
        {
            RectTransform parentRect = m_Parent as RectTransform;
            if (parentRect == null)
            {
                return new Vector2(Screen.width, Screen.height);
            }
            return parentRect.rect.size;
        }

        private Vector2 Size() { return m_SizeDelta + Vector2.Scale(ParentSize(), m_AnchorMax - m_AnchorMin); }

        private Vector2 AnchorReference()
        {
            RectTransform parentRect = m_Parent as RectTransform;
            if (parentRect == null)
            {
                return Vector2.zero;
            }
            Rect r = parentRect.rect;
            Vector2 anchor = Vector2.Lerp(m_AnchorMin, m_AnchorMax, 0f) + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return r.position + Vector2.Scale(r.size, anchor);
        }

        private void KeepPosition(Action change)
        {
            Vector2 anchored = anchoredPosition;
            change();
            anchoredPosition = anchored;
        }

        #endregion
    }
}
