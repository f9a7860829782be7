/*
 * Remembers, for each renderer under a root that has a shared material, the name that material had
 * at registration. It later swaps those renderers to the lane variant that LaneColoringController
 * keeps under that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaneColoringComponent : MonoBehaviour
{
    [System.Serializable]
    public class RendererData
    {
        [SerializeField] protected Renderer m_Renderer;
        /// <summary>
        /// Keeps the name from before any swap. After SetLaneMaterial the renderer holds a renamed
        /// clone, whose name would no longer match a controller key.
        /// </summary>
        [SerializeField] protected string m_InitialMaterialName = string.Empty;

        public RendererData(string materialName, Renderer renderer)
        {
            m_InitialMaterialName = materialName;
            m_Renderer = renderer;
        }

        public Renderer Renderer
        {
            get { return m_Renderer; }
        }
        public string MaterialName
        {
            get { return m_InitialMaterialName; }
        }
    }

    [SerializeField] [ReadOnly] protected List<RendererData> m_RendererData = new List<RendererData>();
    protected List<Renderer> m_Renderers = new List<Renderer>();

    public List<Renderer> Renderers
    {
        get { return m_Renderers; }
    }

    public void Initialize(Transform root)
    {
        // Includes inactive children. Renderers with no shared material go into Renderers but get
        // no RendererData.
        root.GetComponentsInChildren<Renderer>(true, m_Renderers);
        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            Material material = m_Renderers[i].sharedMaterial;
            if (material != null)
            {
                m_RendererData.Add(new RendererData(material.name, m_Renderers[i]));
            }
        }
    }

    public void SetLaneMaterial(GameEnums.eLane lane)
    {
        for (int i = 0; i < m_RendererData.Count; ++i)
        {
            // A name the controller never registered returns null, and that null is assigned as
            // is.
            Material newMaterial = LaneColoringController.Instance.GetMaterial(m_RendererData[i].MaterialName, lane);
            m_RendererData[i].Renderer.sharedMaterial = newMaterial;
        }
    }
}
