/*
 * Manages a reusable ground crack sprite. ActivateSprite shows it at a position and registers it
 * with SequenceController as a moving object. Each frame it checks whether it has passed far
 * enough left of the camera; if so, it is hidden and unregistered. IsAvailable reports whether it
 * can be activated again.
 */
using UnityEngine;

public class PrimalLeapGroundCrack : MonoBehaviour
{
    private const float                 SCREEN_EDGE_DISSAPEAR_PADDING_X = 300f;

    [SerializeField]
    private AlriLix                 m_Sprite = null;

    private bool                        m_IsActivated = false;

    public bool                         IsAvailable { get { return !m_IsActivated; } }

    void Awake()
    {
        if (!m_IsActivated)
        {
            m_Sprite.MeshRenderer.enabled = false;
        }
    }

    void Update()
    {
        if (m_IsActivated)
        {
            float leftScreenEdge = MiniGameCameraHandler.Instance.GetCameraEdgeOnMaxZoomOut(MiniGameCameraHandler.eCameraLimit.LEFT, true);
            // Hides the crack once its x is more than 300 units left of the camera's left edge at
            // maximum zoom-out; with the edge at -1000, it hides below -1300.
            if (transform.position.x < leftScreenEdge - SCREEN_EDGE_DISSAPEAR_PADDING_X)
            {
                DeactivateSprite();
            }
        }
    }

    public void ActivateSprite(Vector3 position)
    {
        m_IsActivated = true;
        m_Sprite.MeshRenderer.enabled = true;
        transform.position = position;

        SequenceController.Instance.AddMovingObject(gameObject);        
    }

    public void DeactivateSprite()
    {
        SequenceController.Instance.RemoveMovingObject(gameObject);

        m_Sprite.MeshRenderer.enabled = false;
        m_IsActivated = false;        
    }
}
