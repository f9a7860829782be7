using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Destroys the object in a way that works both in play mode (deferred Destroy) and in the
        /// editor (DestroyImmediate, since Destroy is not allowed there).
        /// </summary>
        public static void SafeDestroy(this Object obj)
        {
            if (obj == null)
            {
                return;
            }

            if (Application.isPlaying)
            {
                Object.Destroy(obj);
            }
            else
            {
                Object.DestroyImmediate(obj);
            }
        }
    }
}
