/*
 * Exposes the loading prefab's inspector-assigned parts through read-only properties. These are
 * separate animators and animation data controllers for the portal and the glow, the middle piece,
 * and the background filler with its renderer. The loading screen reads them right after
 * instantiating the prefab.
 */
using UnityEngine;

/// <summary>
/// The required components are added to this object, but the serialized references may point to
/// components on other objects.
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AnimationDataController))]
public class TransformersLoadingAnimation : MonoBehaviour
{
    [SerializeField]
    protected Animator m_PortalAnimator;

    [SerializeField]
    protected Animator m_GlowAnimator;

    [SerializeField]
    protected AnimationDataController m_PortalAnimDataController;

    [SerializeField]
    protected AnimationDataController m_GlowAnimDataController;
    
    [SerializeField]
    protected GameObject m_MiddleGreen;

    [SerializeField]
    protected GameObject m_BackgroundFiller;

    [SerializeField]
    protected Renderer m_BgFillerRenderer;

    public Animator PortalAnimator { get { return m_PortalAnimator; } }
    public Animator GlowAnimator { get { return m_GlowAnimator; } }
    public AnimationDataController PortalAnimDataController { get { return m_PortalAnimDataController; } }
    public AnimationDataController GlowAnimDataController { get { return m_GlowAnimDataController; } }
    public GameObject MiddleGreen { get { return m_MiddleGreen; } }
    public GameObject BackgroundFiller { get { return m_BackgroundFiller; } }
    public Renderer BgFillerRenderer { get { return m_BgFillerRenderer; } }
}
