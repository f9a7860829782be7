using UnityEngine;

namespace TelraTia.BelnoTra.Layouts
{
    public partial class LayoutFinalizer
    {
        /// <summary>
        /// Enables or disables the T behaviours of root itself (when includeSelf) and of its
        /// children at any depth, inactive ones included (when includeChildren).
        /// </summary>
        public static void SetBehavioursEnabled<T>(GameObject root, bool enabled, bool includeChildren, bool includeSelf) where T : Behaviour
        {
            if (includeSelf)
            {
                foreach (T behaviour in root.GetComponents<T>())
                {
                    behaviour.enabled = enabled;
                }
            }

            if (includeChildren)
            {
                foreach (T behaviour in root.GetComponentsInChildren<T>(true))
                {
                    if (behaviour.gameObject != root)
                    {
                        behaviour.enabled = enabled;
                    }
                }
            }
        }
    }
}
