// Stand-in for the Unity engine: UnityEngine.LayerMask (the engine's built-in layer names).
namespace UnityEngine
{
    public struct LayerMask
    {
        #region Members

        // The layers every Unity project has; a project's own layers come from its settings.
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        #endregion

        #region Public Methods

        /// <summary>The layer index of a layer name, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
