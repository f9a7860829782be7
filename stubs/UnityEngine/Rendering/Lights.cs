// Stand-in for the Unity engine: UnityEngine.Light and UnityEngine.LensFlare (they keep their settings; nothing
// is lit or drawn).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;

        public float range { get; set; } = 10f;
    }

    public class LensFlare : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float brightness { get; set; } = 1f;
    }
}
