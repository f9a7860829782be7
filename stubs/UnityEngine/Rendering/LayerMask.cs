// Stand-in for the Unity engine: UnityEngine.LayerMask (the engine's built-in layer names).
namespace UnityEngine
{
    public struct LayerMask
    {
        #region Members

        // The layers every Unity project has; a project's own layers come from its settings.
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        private int m_Mask;

        #endregion

        #region Properties

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        #endregion

        #region Public Methods

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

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

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length && s_Names[layer] != null ? s_Names[layer] : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        #endregion
    }
}
