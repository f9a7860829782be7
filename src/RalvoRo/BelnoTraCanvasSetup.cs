using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// Sets up the rendering of UI objects for the Landano framework.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class BelnoTraCanvasSetup : MonoBehaviour
    {
        /// <summary>
        /// The camera to attach the object to.
        /// </summary>
        [SerializeField]
        eCameraTypes m_CameraToAttachTo;

        /// <summary>
        /// Starts the rendering.
        /// </summary>
        public void OnEnable()
        {
            // RequireComponent guarantees a Canvas here, so this never returns null.
            Canvas canvas = GetComponent<Canvas>();
            // Screen-space camera mode is forced so the assigned worldCamera actually renders the
            // canvas.
            canvas.renderMode = RenderMode.ScreenSpaceCamera;

            // Any other enum value leaves worldCamera unchanged.
            if (m_CameraToAttachTo == eCameraTypes.MAIN)
            {
                // The camera manager instance must already exist when this object is enabled.
                canvas.worldCamera = CameraManager.Instance.MainCamera;
            }
            else if (m_CameraToAttachTo == eCameraTypes.GUI)
            {
                canvas.worldCamera = CameraManager.Instance.GUICamera;
            }
        }
    }
}
