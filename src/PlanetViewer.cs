/*
 * Shows the planet on a projection surface. Show creates the Planet prefab as a child if there is
 * none yet, gives the projection renderer a fresh material copy and a new 1024x512 render texture,
 * and points the planet's camera at that texture. It then passes the material to the main menu
 * projector. When the planet reports that its beam animation is done, the viewer unsubscribes,
 * forwards to its own callback and deactivates itself.
 */
using System;
using UnityEngine;

public class PlanetViewer : MonoBehaviour
{
    protected const string PLANET_PREFAB_PATH = "Prefabs/Planet/Planet";

    // Public variables
    public Action m_OnPlanetBeamAnimationDone;

    // Protected variables
    [SerializeField]
    protected Renderer m_ProjectionRenderer;
    protected Planet m_Planet;
    private RenderTexture m_RenderTexture;

    protected void Awake()
    {
        // Starts inactive; Show is what activates it.
        gameObject.SetActive(false);
    }

    protected void OnDestroy()
    {
        m_OnPlanetBeamAnimationDone = null;
        ReleaseRenderTexture();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (m_Planet == null)
        {
            LoadPlanet();
        }

        Material previousMaterial = m_ProjectionRenderer.material;
        m_ProjectionRenderer.material = new Material(previousMaterial);
        // The copy replaces the renderer's material and the old one is destroyed, so repeated Show
        // calls do not pile up material instances.
        Destroy(previousMaterial);
        ReleaseRenderTexture();
        m_RenderTexture = new RenderTexture(1024, 512, 24, RenderTextureFormat.ARGB32);
        m_ProjectionRenderer.material.mainTexture = m_RenderTexture;
        m_Planet.RenderCamera.targetTexture = m_RenderTexture;

        // Remove-then-add keeps a single subscription across repeated Show calls.
        m_Planet.m_OnPlanetBeamAnimationDone -= OnPlanetBeamAnimationDone;
        m_Planet.m_OnPlanetBeamAnimationDone += OnPlanetBeamAnimationDone;

        m_Planet.Show();
        InitProjection();
    }

    /// <summary>
    /// Frees the render texture of the last Show, if any.
    /// </summary>
    protected void ReleaseRenderTexture()
    {
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
            Destroy(m_RenderTexture);
        }
    }

    protected void LoadPlanet()
    {
        // If no Planet exists at the resource path, Resources.Load returns null and Instantiate
        // throws.
        m_Planet = Instantiate(Resources.Load<Planet>(PLANET_PREFAB_PATH));
        m_Planet.transform.parent = transform;
        m_Planet.transform.Reset();
        // Stretches the planet by 10% along X only.
        m_Planet.transform.localScale = new Vector3(1.1f, 1, 1);
    }

    protected void InitProjection()
    {
        MainMenuContext.Instance.SetProjectorDisasterScreenObjectMaterial(m_ProjectionRenderer.material);
    }

    protected void OnPlanetBeamAnimationDone()
    {
        // One-shot handler: it removes itself, and the next Show subscribes again.
        m_Planet.m_OnPlanetBeamAnimationDone -= OnPlanetBeamAnimationDone;
        if (m_OnPlanetBeamAnimationDone != null)
        {
            m_OnPlanetBeamAnimationDone();
        }

        gameObject.SetActive(false);
    }
}
