/*
 * Turns off selected layout components once a layout pass has finished, so they stop taking part
 * in later passes. Awake finds or adds a CanvasElementEvents component on the same GameObject.
 * OnEnable subscribes FinalizeLayout to its LayoutCompleted event and OnDisable removes it, so the
 * handler is attached only while this component is enabled. FinalizeLayout tests each flag of
 * m_ComponentsMask and, for each set flag that has a branch, calls SetBehavioursEnabled with false
 * for that component type, passing along the children and self options.
 */
using TelraTia.BelnoTra.Extensions;
using TelraTia.BelnoTra.Utilities;
using TelraTia.Utilities.Attributes;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Layouts
{
	/// <summary>
	/// Disables unnecessary layout components after layout has been calculated.
	/// </summary>
	public partial class LayoutFinalizer : UIBehaviour
	{
		#region Type Declarations
		[Flags]
		public enum eComponentMask
		{
            /// <summary>
            /// Every bit except the sign bit is set, so with this value each IsFlagSet test in
            /// FinalizeLayout passes.
            /// </summary>
            Default = int.MaxValue,
			AspectRatioFitter = 1 << 0,
			CanvasScalar = 1 << 1,
			ContentSizeFitter = 1 << 2,
			LayoutElement = 1 << 3,
			LayoutGroup = 1 << 4,
		}
		#endregion // Type Declarations
		//---------------------------------------------------------------------
		#region Fields

		[SerializeField]
		[Tooltip("If true, layout components on child GameObjects will be disabled.")]
		private bool m_IncludeChildren;

		[Bitmask(typeof(eComponentMask))]
		[SerializeField]
		[Tooltip("A mask which determines which layout elements should be disabled.")]
		private eComponentMask m_ComponentsMask = eComponentMask.Default;

        [SerializeField]
		[Tooltip("If true, this layout components on this GameObject will be disabled.")]
		private bool m_IncludeSelf = true;

		private CanvasElementEvents m_CanvasElementEvents;

        #endregion // Fields
        //---------------------------------------------------------------------
        #region MonoBehaviour Implementation

        protected override void Awake()
        {
            base.Awake();
            // Unity runs Awake before the first OnEnable on an active object, so this reference is
            // ready when OnEnable subscribes.
            m_CanvasElementEvents = gameObject.GetOrAddComponent<CanvasElementEvents>();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removing the handler here pairs with the subscription in OnEnable, so repeated
            // enable and disable cycles never attach FinalizeLayout twice.
            if (m_CanvasElementEvents != null)
            {
                m_CanvasElementEvents.LayoutCompleted -= FinalizeLayout;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_CanvasElementEvents != null)
            {
                m_CanvasElementEvents.LayoutCompleted += FinalizeLayout;
            }
        }

        #endregion // MonoBehaviour Implementation
        //---------------------------------------------------------------------
        #region Private Methods

        private static bool IsFlagSet(eComponentMask mask, eComponentMask flag)
        {
            // True only when every bit of flag is also in mask. For these single-bit flags this is
            // a plain bit test: Default & LayoutGroup gives LayoutGroup, so the test passes.
            return (mask & flag) == flag;
        }

        [ContextMenu("Finalize Layout")]
		private void FinalizeLayout()
		{
			if(IsFlagSet(m_ComponentsMask, eComponentMask.AspectRatioFitter))
			{
                SetBehavioursEnabled<AspectRatioFitter>(gameObject, false, m_IncludeChildren, m_IncludeSelf);
			}

			if(IsFlagSet(m_ComponentsMask, eComponentMask.ContentSizeFitter))
			{
                SetBehavioursEnabled<ContentSizeFitter>(gameObject, false, m_IncludeChildren, m_IncludeSelf);
			}

			if(IsFlagSet(m_ComponentsMask, eComponentMask.LayoutElement))
			{
                SetBehavioursEnabled<LayoutElement>(gameObject, false, m_IncludeChildren, m_IncludeSelf);
			}

			if(IsFlagSet(m_ComponentsMask, eComponentMask.LayoutGroup))
			{
                SetBehavioursEnabled<LayoutGroup>(gameObject, false, m_IncludeChildren, m_IncludeSelf);
			}
		}

		#endregion // Private Methods
	}
}
