using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Layouts
{
	/// <summary>
	/// A layout group that lays out children in rows, wrapping to new rows when the width is exceeded.
	/// Provides more fine-grained control over spacing and alignment than Unity's built in layout groups.
	/// </summary>
	[AddComponentMenu("Layout/BelnoTra/Flow Layout Group")]
	public class FlowLayoutGroup : LayoutGroup
	{
		//---------------------------------------------------------------------
		#region FIELDS

		/// <summary>
		/// The spacing between elements on the same row.
		/// </summary>
		[SerializeField]
		private Vector2 m_Spacing;

		/// <summary>
		/// If expanding horizontal spacing is applied (used for Justified layouts).
		/// </summary>
		[SerializeField]
		private bool m_ExpandHorizontalSpacing;

		/// <summary>
		/// Whether the childen should be force expanded depending on their flex.
		/// </summary>
		[SerializeField]
		private bool m_ChildForceExpandWidth;

		/// <summary>
		/// Whether the childen should be force expanded depending on their flex.
		/// </summary>
		[SerializeField]
		private bool m_ChildForceExpandHeight;

		/// <summary>
		/// The cached height of the layout as calculated in CalculateLayoutHorizontal.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private float m_LayoutHeight;

		/// <summary>
		/// The rows used by the layout.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private List<RectTransform> m_RowList = new List<RectTransform>();

		#endregion // FIELDS
		//---------------------------------------------------------------------
		#region PROPERTIES

		private bool IsCenterAligned
		{
			get
			{
				return childAlignment == TextAnchor.LowerCenter ||
					childAlignment == TextAnchor.MiddleCenter ||
					childAlignment == TextAnchor.UpperCenter;
			}
		}

		private bool IsLowerAligned
		{
			get
			{
				return childAlignment == TextAnchor.LowerCenter ||
					childAlignment == TextAnchor.LowerLeft ||
					childAlignment == TextAnchor.LowerRight;
			}
		}

		private bool IsMiddleAligned
		{
			get
			{
				return childAlignment == TextAnchor.MiddleCenter ||
					childAlignment == TextAnchor.MiddleLeft ||
					childAlignment == TextAnchor.MiddleRight;
			}
		}

		private bool IsRightAligned
		{
			get
			{
				return childAlignment == TextAnchor.LowerRight ||
					childAlignment == TextAnchor.MiddleRight ||
					childAlignment == TextAnchor.UpperRight;
			}
		}

		#endregion // PROPERTIES
		//---------------------------------------------------------------------
		#region METHODS

		/// <summary>
		/// Overriden to calculate the layout input horizontal.
		/// </summary>
		public override void CalculateLayoutInputHorizontal()
		{
			base.CalculateLayoutInputHorizontal();

			// The minimum width is the widest child's minimum plus horizontal padding, so the
			// narrowest allowed group still fits any single child on its own row. Preferred and
			// flexible width are passed as -1.
			float minWidth = GetMaxMinChildWidth() + padding.left + padding.right;
			SetLayoutInputForAxis(minWidth, -1, -1, 0);
		}

		/// <summary>
		/// Overriden to calculate the layout input vertical.
		/// </summary>
		public override void CalculateLayoutInputVertical()
		{
			RectTransform.Axis axis = RectTransform.Axis.Vertical;
			var rect = rectTransform.rect;
			float width = rect.width;
			// This measuring pass places nothing. It caches the total height in m_LayoutHeight,
			// which CalculateRowVerticalOffset reads for middle alignment, so it must run before
			// SetLayoutVertical.
			m_LayoutHeight = SetLayout(width, axis, true);
		}

		/// <summary>
		/// Overriden to set the horizontal layout.
		/// </summary>
		public override void SetLayoutHorizontal()
		{
			RectTransform.Axis axis = RectTransform.Axis.Horizontal;
			var rect = rectTransform.rect;
			float width = rect.width;
			SetLayout(width, axis, false);
		}

		/// <summary>
		/// Overriden to set the vertical layout.
		/// </summary>
		public override void SetLayoutVertical()
		{
			RectTransform.Axis axis = RectTransform.Axis.Vertical;
			var rect = rectTransform.rect;
			float width = rect.width;
			SetLayout(width, axis, false);
		}

		/// <summary>
		/// Lower alignment counts rows up from the bottom, so the offset is flipped: group 500,
		/// offset 10, row 40 gives 450. Middle alignment shifts every row by half the unused
		/// height: group 500, layout 300 gives +100.
		/// </summary>
		private float CalculateRowVerticalOffset(float groupHeight, float yOffset, float currentRowHeight)
		{
			float newYOffset = yOffset;
			if (IsLowerAligned)
			{
				newYOffset = groupHeight - yOffset - currentRowHeight;
			}
			else if (IsMiddleAligned)
			{
				newYOffset += (groupHeight * 0.5f) - (m_LayoutHeight * 0.5f);
			}

			return newYOffset;
		}

		private float GetMaxMinChildWidth()
		{
			float result = 0;
			for (int i = 0; i < rectChildren.Count; i++)
			{
				RectTransform child = rectChildren[i];
				float min = LayoutUtility.GetMinWidth(child);
				result = Mathf.Max(result, min);
			}

			return result;
		}

		private void LayoutRow(IList<RectTransform> contents, float rowWidth, float rowHeight, float maxWidth, float xOffset, float yOffset, RectTransform.Axis axis)
		{
			float currentXOffset = xOffset;

			// Flex changes where things should be anchored.
			if (!m_ChildForceExpandWidth && IsCenterAligned)
			{
				// Centring starts the row at half the spare width: max 300, row 200 starts 50 in.
				currentXOffset += (maxWidth - rowWidth) * 0.5f;
			}
			else if (!m_ChildForceExpandWidth && IsRightAligned)
			{
				currentXOffset += maxWidth - rowWidth;
			}

			float extraWidth = 0;
			float expandedHorizontalSpacing = 0;
			if (m_ChildForceExpandWidth)
			{
				// Force-expand shares the spare width evenly, so 100 spare across 4 children adds
				// 25 to each.
				extraWidth = (maxWidth - rowWidth) / m_RowList.Count;
			}
			else if (m_ExpandHorizontalSpacing) // Justified
			{
				// Justified rows put the spare width into the gaps between children: 100 spare
				// across 3 children gives 50 per gap.
				expandedHorizontalSpacing = (maxWidth - rowWidth) / (m_RowList.Count - 1);
				if (m_RowList.Count > 1)
				{
					if (IsCenterAligned)
					{
						// We initially called LayoutRow with the SetChildAlongAxis call,
						// but since we didn't know about the remaining elements in the row,
						// we were misaligned when Aligning Justified. We now account for that.
						currentXOffset -= (expandedHorizontalSpacing * 0.5f) * (m_RowList.Count - 1);
					}
					else if (IsRightAligned)
					{
						// Right alignment has already added the whole spare width, so the gap
						// expansion is pulled back here.
						currentXOffset -= expandedHorizontalSpacing * (m_RowList.Count - 1);
					}
				}
			}

			for (int i = 0; i < m_RowList.Count; i++)
			{
				// Lower-aligned rows were collected from the last child backwards, so reversing
				// again keeps children left to right within a row.
				int originalIndex = (IsLowerAligned) ?
					(m_RowList.Count - 1 - i) :
					(i);

				RectTransform rect = m_RowList[originalIndex];
				float rowChildWidth = LayoutUtility.GetPreferredSize(rect, 0) + extraWidth;
				float rowChildHeight = LayoutUtility.GetPreferredSize(rect, 1);

				if (m_ChildForceExpandHeight)
				{
					rowChildHeight = rowHeight;
				}

				// A child is never wider than the row it is placed in.
				rowChildWidth = Mathf.Min(rowChildWidth, maxWidth);
				float yOffsetDiff = yOffset;

				if (IsMiddleAligned)
				{
					yOffsetDiff += (rowHeight - rowChildHeight) * 0.5f;
				}
				else if (IsLowerAligned)
				{
					yOffsetDiff += rowHeight - rowChildHeight;
				}

				if (m_ExpandHorizontalSpacing && i > 0)
				{
					currentXOffset += expandedHorizontalSpacing;
				}
				switch (axis)
				{
					case RectTransform.Axis.Horizontal:
					{
						SetChildAlongAxis(rect, (int)axis, currentXOffset, rowChildWidth);
						break;
					}

					// Vertical
					case RectTransform.Axis.Vertical:
					{
						SetChildAlongAxis(rect, (int)axis, yOffsetDiff, rowChildHeight);
						break;
					}
				}

				// Spacing goes only between children, never after the last one.
				if (i < m_RowList.Count - 1)
				{
					currentXOffset += rowChildWidth + m_Spacing.x;
				}
			}
		}

		/// <summary>
		/// Breaks children into rows greedily and returns the total height including padding. When
		/// layoutInput is true, it only measures and positions nothing.
		/// </summary>
		private float SetLayout(float width, RectTransform.Axis axis, bool layoutInput)
		{
			float rowWidth = 0;
			float rowHeight = 0;

			float groupHeight2 = rectTransform.rect.height;
			float groupWidth = rectTransform.rect.width - padding.left - padding.right;

			float yOffset = (IsLowerAligned) ? padding.bottom : padding.top;
			for (int i = 0; i < rectChildren.Count; i++)
			{
				// Lower alignment walks the children from the last one, so the final child ends up
				// in the bottom row.
				int originalIndex = (IsLowerAligned) ?
					(rectChildren.Count - 1 - i) :
					(i);

				RectTransform child = rectChildren[originalIndex];
				float childWidth = LayoutUtility.GetPreferredSize(child, 0);
				float childHeight = LayoutUtility.GetPreferredSize(child, 1);

				// A child wider than the group is clamped to the group width, so it takes a row by
				// itself.
				childWidth = Mathf.Min(childWidth, groupWidth);
				if (rowWidth + childWidth > groupWidth)
				{
					// Removes the trailing spacing added after the previous child before the full
					// row is laid out.
					rowWidth -= m_Spacing.x;
					if (!layoutInput)
					{
						// Get new offset depending on group alignment and current height.
						var yOffset2 = CalculateRowVerticalOffset(groupHeight2, yOffset, rowHeight);
						LayoutRow(m_RowList, rowWidth, rowHeight, groupWidth, padding.left, yOffset2, axis);
					}

					// m_RowList is a shared buffer that LayoutRow reads. It must be emptied after
					// each row or children would be placed twice.
					m_RowList.Clear();
					yOffset += rowHeight;
					yOffset += m_Spacing.y;
					rowHeight = 0;
					rowWidth = 0;
				}

				rowWidth += childWidth;
				m_RowList.Add(child);
				if (childHeight > rowHeight)
				{
					rowHeight = childHeight;
				}

				// No spacing follows the last child.
				if (i < rectChildren.Count - 1)
				{
					rowWidth += m_Spacing.x;
				}
			}

			// Add any remaining children.
			if (!layoutInput)
			{
				// Recalculate the offset now that we have the final row height.
				var yOffset2 = CalculateRowVerticalOffset(groupHeight2, yOffset, rowHeight);
				rowWidth -= m_Spacing.x;
				// The last row is laid out against the group width less one horizontal spacing
				// when it holds more than one child.
				float remainingGroupWidth = groupWidth - (m_RowList.Count > 1 ? m_Spacing.x : 0);
				LayoutRow(m_RowList, rowWidth, rowHeight, remainingGroupWidth, padding.left, yOffset2, axis);
			}

			m_RowList.Clear();
			yOffset += rowHeight;
			// The closing padding is the edge opposite the one the offset started from.
			yOffset += (IsLowerAligned) ? padding.top : padding.bottom;
			if (layoutInput && axis == RectTransform.Axis.Vertical)
			{
				// Only the measuring vertical pass reports height. Minimum and preferred are both
				// the total height.
				SetLayoutInputForAxis(yOffset, yOffset, -1, (int)axis);
			}

			return yOffset;
		}

		#endregion // METHODS
	}
}
