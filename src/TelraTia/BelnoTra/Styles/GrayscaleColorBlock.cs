/*
 * Holds the three colours as one serializable value, with a ready-made default.
 */
using System;
using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
    /// <summary>
    /// The three colours a grayscale material maps its shades to.
    /// </summary>
    [Serializable]
    public struct GrayscaleColorBlock
    {
        public Color BaseColor;
        public Color HighlightColor;
        public Color OutlineColor;

        public static GrayscaleColorBlock DefaultColorBlock
        {
            get
            {
                // The default is a black base, a white highlight and a gray outline; every field
                // is set before the block is returned.
                GrayscaleColorBlock block;
                block.BaseColor = Color.black;
                block.HighlightColor = Color.white;
                block.OutlineColor = Color.gray;
                return block;
            }
        }
    }
}
