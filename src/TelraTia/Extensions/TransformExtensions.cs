using UnityEngine;

namespace TelraTia.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform back at its parent's origin, unrotated and at scale one.
        /// </summary>
        public static void ResetLocalValues(this Transform transform)
        {
            transform.Reset();
        }
    }
}
