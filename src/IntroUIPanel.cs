/*
 * A UIPanel that gives its renderer a private material and shows a freshly created render texture
 * on it, which an intro viewer camera draws into.
 */
using UnityEngine;

public class IntroUIPanel : UIPanel
{
    [SerializeField]
    protected Renderer m_Renderer;
    protected RenderTexture m_RenderTexture;

    #region Properties
    public RenderTexture RenderTexture
    {
        get
        {
            return m_RenderTexture;
        }
    }
    #endregion

    #region Public Methods
    public void Init()
    {
        Material previousMaterial = m_Renderer.material;
        // The old material is copied and then destroyed, and any earlier texture is released, so
        // repeated Init calls do not pile up instances.
        m_Renderer.material = new Material(previousMaterial);
        Object.Destroy(previousMaterial);

        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
            Object.Destroy(m_RenderTexture);
        }
        // 1024 by 1024 with a 24-bit depth buffer.
        m_RenderTexture = new RenderTexture(1024, 1024, 24, RenderTextureFormat.RGB565);
        m_RenderTexture.Create();
        m_Renderer.material.mainTexture = m_RenderTexture;

        m_IsInitialized = false;
        Initialize();
    }
    #endregion
}
