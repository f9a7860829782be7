using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Utilities
{
    /// <summary>
    /// Reports the canvas update steps of its object as events: LayoutCompleted is raised once the
    /// canvas has finished the layout pass that follows this component's enabling or a change of
    /// its rect's size.
    /// </summary>
    public class CanvasElementEvents : UIBehaviour, ICanvasElement
    {
        #region Members

        public event Action LayoutCompleted;

        #endregion

        #region Unity Life Cycle

        protected override void OnEnable()
        {
            base.OnEnable();
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
        }

        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (IsActive())
            {
                CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
            }
        }

        #endregion

        #region ICanvasElement

        public void Rebuild(CanvasUpdate executing)
        {
        }

        public void LayoutComplete()
        {
            LayoutCompleted.SafeInvoke();
        }

        public void GraphicUpdateComplete()
        {
        }

        #endregion
    }
}
