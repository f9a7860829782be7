using UnityEngine;

namespace TelraTia.BelnoTra.Layouts.Extensions
{
    public static class LayoutExtensions
    {
        /// <summary>
        /// Gives the rect this width and height, keeping its anchors and pivot.
        /// </summary>
        public static void SetSize(this RectTransform rectTransform, Vector2 size)
        {
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }

        /// <summary>
        /// The object's own active flag, as GameObject.active read before Unity 4: a child of an
        /// inactive parent still counts as active.
        /// </summary>
        public static bool GetActivePre4(this GameObject gameObject)
        {
            return gameObject.activeSelf;
        }
    }
}
