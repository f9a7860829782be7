// Stand-in for the Unity engine: UnityEngine.Renderer and its kinds (MeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer): they keep their materials, colours and settings; nothing is drawn.
using System.Collections.Generic;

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

        public bool isVisible
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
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

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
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

        public Material[] materials
        {
            get
            {
                OwnMaterials();
                return sharedMaterials;
            }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_OwnsMaterials = true;
            }
        }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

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

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
        #region Members

        private List<Vector3> m_Positions = new List<Vector3>();

        #endregion

        #region Properties

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count > value)
                {
                    m_Positions.RemoveAt(m_Positions.Count - 1);
                }
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public bool useWorldSpace { get; set; } = true;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        #endregion

        #region Public Methods

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetPositions(Vector3[] positions) { m_Positions = new List<Vector3>(positions); }

        #endregion
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        public bool emitting { get; set; } = true;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public void Clear() { }
    }
}
