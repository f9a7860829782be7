/*
 * Places a camera 120 units back on z from a target so it renders into a panel's texture; Init
 * keeps an existing target texture and assigns one only if none is set, while UpdatePosition only
 * moves it.
 */
using UnityEngine;

public class IntroViewer : MonoBehaviour
{
    [SerializeField]
    protected Camera m_Camera;

    #region Public Methods
    public virtual void Init(RenderTexture renderTexture, Vector3 position)
    {
        if (m_Camera.targetTexture == null)
        {
            m_Camera.targetTexture = renderTexture;
        }

        transform.position = position + new Vector3(0, 0, -120);     
    }

    public virtual void UpdatePosition(Vector3 position)
    {
         transform.position = position + new Vector3(0, 0, -120);   
    }
    #endregion
}
