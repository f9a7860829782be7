// Stand-in for the Unity engine: UnityEngine.LensFlare (it keeps its colour; nothing is drawn).
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
