using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    /// <summary>
    /// Base of a shared settings asset of type T (BUIStyle); nothing in the game reads one through it.
    /// </summary>
    public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T>
    {
    }
}
