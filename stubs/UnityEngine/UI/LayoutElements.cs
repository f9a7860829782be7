// Stand-in for the Unity engine's UI package: UnityEngine.UI.LayoutElement (it takes part in the layout passes
// for real), ContentSizeFitter and AspectRatioFitter (the game only switches them off; nothing creates one).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        #region Members

        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredWidth = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;
        [SerializeField] private float m_FlexibleWidth = -1f;
        [SerializeField] private float m_FlexibleHeight = -1f;
        [SerializeField] private int m_LayoutPriority = 1;

        #endregion

        #region Properties

        /// <summary>
        /// Only the preferred sizes have setters in this stub, while Unity's LayoutElement lets
        /// each of these values be set and marks the layout dirty.
        /// </summary>
        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } }
        public virtual float minWidth { get { return m_MinWidth; } }
        public virtual float minHeight { get { return m_MinHeight; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; SetDirty(); } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; SetDirty(); } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } }

        #endregion

        #region Public Methods

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        #endregion

        #region Protected Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        protected void SetDirty()
        {
            if (IsActive())
            {
                LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
            }
        }

        #endregion
    }

    /// <summary>
    /// Both fitters are empty here and never resize anything, unlike Unity's, which drive their
    /// RectTransform's size.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
    }

    public class AspectRatioFitter : UIBehaviour
    {
    }
}
