// Stand-in for the Unity engine: UnityEngine.Canvas and RenderMode (it keeps its settings; nothing is
// drawn).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
    }

    public class Canvas : Behaviour
    {
        [SerializeField]
        private RenderMode m_RenderMode;

        [SerializeField]
        private Camera m_Camera;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }
    }
}
