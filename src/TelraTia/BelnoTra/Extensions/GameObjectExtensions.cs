using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The object's component of type T, added first if it has none.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
