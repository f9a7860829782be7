using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    /// <summary>
    /// Shades of a colour for UI states; alpha is kept.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Moves the colour toward black by factor (0 keeps it, 1 or more gives black).
        /// </summary>
        public static Color Darken(this Color color, float factor)
        {
            Color result = Color.Lerp(color, Color.black, factor);
            result.a = color.a;
            return result;
        }

        /// <summary>
        /// Moves the colour toward white by factor (0 keeps it, 1 or more gives white).
        /// </summary>
        public static Color Lighten(this Color color, float factor)
        {
            Color result = Color.Lerp(color, Color.white, factor);
            result.a = color.a;
            return result;
        }
    }
}
