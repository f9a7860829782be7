/*
 * Splits a horizontal row between a left and a right RectTransform. The left one gets m_WidthRatio
 * of the parent's width and a height from a fixed image aspect ratio, and the right one gets the
 * remaining width at the same height. Awake reads the inverse aspect ratio (height over width)
 * from m_Image's sprite, falling back to m_DefaultInverseRatio. RecalculateContainerSize caches
 * both sizes when the rect changes and before vertical input is computed, and the image height
 * then becomes the LayoutElement's preferred height. After the base layout runs on each axis,
 * UpdateTransformSizes overwrites both transforms' sizes, recomputing them when some listed
 * children are inactive.
 */
using TelraTia.BelnoTra.Layouts.Extensions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Layouts
{
	[RequireComponent(typeof(LayoutElement))]
	public class SplitLayoutGroup : HorizontalLayoutGroup
	{
        //---------------------------------------------------------------------
        #region Fields

        [SerializeField]
        [Range(0, 1)]
        private float m_WidthRatio = 0.75f;

        [SerializeField]
        private Image m_Image;

        [SerializeField]
        private RectTransform m_ParentRectTransform;

        [SerializeField]
        private RectTransform m_LeftTransform;

        [SerializeField]
        private RectTransform m_RightTransform;

        /// <summary>
        /// The active counts of these two lists decide how UpdateTransformSizes splits the width.
        /// </summary>
        [SerializeField]
        private List<RectTransform> m_LeftChildren;

        [SerializeField]
        private List<RectTransform> m_RightChildren;

		/// <summary>
		/// Height over width, used only when m_Image or its sprite is missing.
		/// </summary>
		[SerializeField]
		private float m_DefaultInverseRatio;

        private LayoutElement m_LayoutElement;

        private Vector2 m_ImageSize;

        private Vector2 m_RemainderSize;

        private float m_ImageAspectRatio;

        private float m_CurrentHeight;

        #endregion // Fields
        //---------------------------------------------------------------------
        #region MonoBehaviour Implementation

        protected override void Awake()
        {
            base.Awake();
            // The ratio is read only here, so a sprite assigned to m_Image later does not change
            // it.
            m_ImageAspectRatio = GetNativeImageInverseAspectRatio(m_Image, m_DefaultInverseRatio);
            m_LayoutElement = GetComponent<LayoutElement>();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            RecalculateContainerSize();
        }

        public override void CalculateLayoutInputVertical()
        {
            RecalculateContainerSize();
            // The image height becomes the LayoutElement's preferred height, so the row's height
            // follows the parent width through the aspect ratio.
            SetContainerPreferredHeight(m_ImageSize.y);
            base.CalculateLayoutInputVertical();
        }

        [ContextMenu("SetLayoutHorizontal")]
        public override void SetLayoutHorizontal()
        {
            // Base sizes the children first, and UpdateTransformSizes then runs after it, so the
            // sizes it gives the left and right transforms are the ones that remain.
            base.SetLayoutHorizontal();
            UpdateTransformSizes();
        }

        [ContextMenu("SetLayoutVertical")]
        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();
            UpdateTransformSizes();
        }

        #endregion // MonoBehaviour Implementation
        //---------------------------------------------------------------------
        #region Private Methods

        private static float GetNativeImageInverseAspectRatio(Image image, float defaultRatio)
        {
            float result = defaultRatio;
            if (image != null)
            {
                Sprite currentSprite = image.sprite;
                if (currentSprite != null)
                {
                    Rect textureRect = currentSprite.textureRect;
                    // A texture rect 200 wide and 100 high gives 0.5, so the image height is half
                    // its width.
                    return textureRect.height / textureRect.width;
                }
            }

            return result;
        }

        private void RecalculateContainerSize()
        {
            if (m_ParentRectTransform != null)
            {
                // For a parent 1000 wide with 20 spacing, parentWidth is 980. A 0.75 ratio then
                // gives a 735-wide image, and a 0.5 inverse ratio gives it a height of 367.5. The
                // remainder is 245 by 367.5.
                float parentWidth = m_ParentRectTransform.rect.width - spacing;
                float imageWidth = parentWidth * m_WidthRatio;
                float imageHeight = imageWidth * m_ImageAspectRatio;
                m_ImageSize = new Vector2(imageWidth, imageHeight);
                m_RemainderSize = new Vector2(parentWidth - imageWidth, imageHeight);
            }
        }

        private void SetContainerPreferredHeight(float height)
        {
            if (m_LayoutElement != null)
            {
                m_LayoutElement.preferredHeight = height;
            }
        }

        private void UpdateTransformSizes()
        {
            int leftActiveChildCount = GetActiveChildrenCount(m_LeftChildren);
            int rightActiveChildCount = GetActiveChildrenCount(m_RightChildren);

            bool isLeftEmpty = leftActiveChildCount == 0;
            bool isRightEmpty = rightActiveChildCount == 0;

            Vector2 leftImageSize = Vector2.zero;
            Vector2 rightRemainderSize = Vector2.zero;

            // If All elements are active
            if (m_LeftChildren.Count == leftActiveChildCount && m_RightChildren.Count == rightActiveChildCount)
            {
                // Sizes cached by the last RecalculateContainerSize are reused only when no listed
                // child is inactive. This also covers both lists being empty.
                leftImageSize = m_ImageSize;
                rightRemainderSize = m_RemainderSize;
            }
            else
            {
                // If both sides still have some active children, the configured ratio is kept and
                // the sizes are only recomputed from the current parent width.
                float widthRatio = m_WidthRatio;
                if (isLeftEmpty)
                {
                    // When one side has no active children, the ratio for this pass is taken
                    // from the other side's active share. For 4 right children with 2 active, this
                    // gives 0.25 * 2 / 4 = 0.125.
                    widthRatio = (1f / m_RightChildren.Count) * rightActiveChildCount / m_RightChildren.Count;
                }
                else if (isRightEmpty)
                {
                    widthRatio = (1f / m_LeftChildren.Count) * leftActiveChildCount / m_LeftChildren.Count;
                }

                float parentWidth = m_ParentRectTransform.rect.width - spacing;
                float imageWidth = parentWidth * widthRatio;
                float imageHeight = imageWidth * m_ImageAspectRatio;

                // Both sides share the height taken from the possibly reduced ratio. If both sides
                // are empty, the ratio is 0, so both sizes stay zero.
                leftImageSize.y = imageHeight;
                rightRemainderSize.y = imageHeight;

                if (!isLeftEmpty)
                {
                    // With the right side empty, the left side takes the parent's full width
                    // rather than width minus spacing, while its height still comes from the
                    // reduced ratio.
                    leftImageSize.x = isRightEmpty ? m_ParentRectTransform.rect.width : imageWidth;
                }

                if (!isRightEmpty)
                {
                    // With the left side empty, the right side likewise spans the parent's full
                    // width.
                    rightRemainderSize.x = isLeftEmpty ? m_ParentRectTransform.rect.width : parentWidth - imageWidth;
                }
            }

            // Apply Sizes
            if (m_LeftTransform != null)
            {
                m_LeftTransform.SetSize(leftImageSize);
            }

            if (m_RightTransform != null)
            {
                m_RightTransform.SetSize(rightRemainderSize);
            }
        }

        private int GetActiveChildrenCount(List<RectTransform> children)
        {
            int result = 0;

            for (int i = 0; i < children.Count; ++i)
            {
				// Only entries whose GameObject returns true from GetActivePre4 are counted.
				// UpdateTransformSizes compares these counts against the list totals.
				if (children[i].gameObject.GetActivePre4())
                    ++result;
            }

            return result;
        }

        #endregion // Private Methods
    }
}
