/*
 * Planet display that plays a looping animation and, on first Show, parents the earth, atmosphere,
 * clouds and cloud-shadow objects under named anchor children of the animated rig. Show then
 * subscribes to every planet beam and shows it. A beam's completion reaches OnBeamAnimationDone,
 * which stops all beams, clears their handlers and forwards to m_OnPlanetBeamAnimationDone, so the
 * first beam to finish ends the sequence for all of them. The render camera is exposed so a viewer
 * can point it at a texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoroutineUtils;

public class Planet : MonoBehaviour
{
    protected const string EARTH_ANCHOR_NAME = "Earth_Anchor_child";
    protected const string ATMOSPHERE_ANCHOR_NAME = "Earth_Atmosfere_Anchor_child"; 
    protected const string CLOUDS_ANCHOR_NAME = "Cloud_Anchor_child"; 
    protected const string CLOUDS_SHADOW_ANCHOR_NAME = "Cloud_Shadow_Anchor_child";
    
    // Properties
    public Camera RenderCamera
    {
        get { return m_RenderCamera; }
    }

    // Public variables
    public Action m_OnPlanetBeamAnimationDone;

    // Protected variables
    [SerializeField]
    protected AnimationDataController m_Animation;    
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_LoopAnimationData;
    [SerializeField]
    protected GameObject m_EarthGameObject;
    [SerializeField]
    protected GameObject m_AtmosphereGameObject;
    [SerializeField]
    protected GameObject m_CloudsGameObject;
    [SerializeField]
    protected GameObject m_CloudsShadowGameObject;
    [SerializeField]
    protected List<PlanetBeam> m_PlanetBeams = new List<PlanetBeam>();
    protected bool m_PlanetBuilt;

    // Serialized variables
    [SerializeField]
    private Camera m_RenderCamera;

    protected void OnDestroy()
    {
        // Clearing the callback on destroy drops the references this object holds to its
        // subscribers.
        m_OnPlanetBeamAnimationDone = null;
    }

    public void Show()
    {
        // BuildPlanet runs once per instance, because it sets m_PlanetBuilt as its first step.
        if (!m_PlanetBuilt)
        {
            BuildPlanet();
        }

        m_Animation.PlayAnimation(m_LoopAnimationData, null, true);
        // Each Show removes the handler before adding it, so a beam shown twice holds it only once.
        for (int i = 0; i < m_PlanetBeams.Count; i++)
        {
            m_PlanetBeams[i].m_OnAnimationDone -= OnBeamAnimationDone;
            m_PlanetBeams[i].m_OnAnimationDone += OnBeamAnimationDone;
            m_PlanetBeams[i].Show();
        }
    }

    protected void BuildPlanet()
    {
        m_PlanetBuilt = true;

        List<Transform> anchorList = new List<Transform>();

        // Each lookup fills anchorList from the animation transform and uses element 0; if nothing
        // is added, indexing [0] throws ArgumentOutOfRangeException.
        GenericFunctions.FindChildByName(m_Animation.transform, ref anchorList, EARTH_ANCHOR_NAME);
        m_EarthGameObject.transform.parent = anchorList[0];
        m_EarthGameObject.transform.Reset();
        // Clearing between lookups makes index 0 the match for the next name rather than the
        // previous one.
        anchorList.Clear();

        GenericFunctions.FindChildByName(m_Animation.transform, ref anchorList, ATMOSPHERE_ANCHOR_NAME);
        m_AtmosphereGameObject.transform.parent = anchorList[0];
        m_AtmosphereGameObject.transform.Reset();
        anchorList.Clear();

        GenericFunctions.FindChildByName(m_Animation.transform, ref anchorList, CLOUDS_ANCHOR_NAME);
        m_CloudsGameObject.transform.parent = anchorList[0];
        m_CloudsGameObject.transform.Reset();
        anchorList.Clear();

        GenericFunctions.FindChildByName(m_Animation.transform, ref anchorList, CLOUDS_SHADOW_ANCHOR_NAME);
        m_CloudsShadowGameObject.transform.parent = anchorList[0];
        m_CloudsShadowGameObject.transform.Reset();
    }

    protected void OnBeamAnimationDone()
    {
        for (int i = 0; i < m_PlanetBeams.Count; i++)
        {
            // Handlers are set to null rather than unsubscribed, so a later completion from any
            // other beam no longer reaches this method; the next Show adds them again.
            m_PlanetBeams[i].m_OnAnimationDone = null;
            m_PlanetBeams[i].Stop();
        }

        m_OnPlanetBeamAnimationDone.SafeInvoke();
    }
}
