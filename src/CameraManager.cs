using UnityEngine;

/// <summary>
/// Which of the game's two cameras a canvas renders with.
/// </summary>
public enum eCameraTypes
{
    MAIN,
    GUI
}

/// <summary>
/// Gives access to the scene's main (world) camera and GUI camera. Unset cameras are looked up in
/// the scene: the GUI camera is the one carrying GUICamera, the main camera any other.
/// </summary>
public class CameraManager : SingletonComponent<CameraManager>
{
    #region Members

    [SerializeField]
    private Camera m_MainCamera;
    [SerializeField]
    private Camera m_GUICamera;

    #endregion

    #region Properties

    public Camera MainCamera
    {
        get
        {
            if (m_MainCamera == null)
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                for (int i = 0; i < cameras.Length; i++)
                {
                    if (cameras[i].GetComponent<GUICamera>() == null)
                    {
                        m_MainCamera = cameras[i];
                        break;
                    }
                }
            }
            return m_MainCamera;
        }
    }

    public Camera GUICamera
    {
        get
        {
            if (m_GUICamera == null)
            {
                global::GUICamera guiCamera = FindObjectOfType<global::GUICamera>();
                if (guiCamera != null)
                {
                    m_GUICamera = guiCamera.GetComponent<Camera>();
                }
            }
            return m_GUICamera;
        }
    }

    #endregion
}
