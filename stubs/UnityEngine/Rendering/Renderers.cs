// Stand-in for the Unity engine: UnityEngine.Renderer and MeshRenderer: they keep their materials; nothing is
// drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        #region Members

        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private Material[] m_Materials = new Material[0];

        // Set once this renderer owns copies of its materials (the engine copies shared ones on first access).
        private bool m_OwnsMaterials;

        #endregion

        #region Properties

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                SetFirst(value);
                m_OwnsMaterials = false;
            }
        }

        /// <summary>This renderer's own copy of its first material, made from the shared one on first access.</summary>
        public Material material
        {
            get
            {
                OwnMaterials();
                return sharedMaterial;
            }
            set
            {
                SetFirst(value);
                m_OwnsMaterials = true;
            }
        }

        #endregion

        #region Private Methods

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            else
            {
                m_Materials = (Material[])m_Materials.Clone();
            }
            m_Materials[0] = value;
        }

        private void OwnMaterials()
        {
            if (m_OwnsMaterials)
            {
                return;
            }

            m_OwnsMaterials = true;
            Material[] copies = new Material[m_Materials.Length];
            for (int i = 0; i < copies.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    copies[i] = new Material(m_Materials[i]);
                    copies[i].name = m_Materials[i].name + " (Instance)";
                }
            }
            m_Materials = copies;
        }

        #endregion
    }

    public class MeshRenderer : Renderer
    {
    }
}
