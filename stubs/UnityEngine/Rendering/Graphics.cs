// Stand-in for the Unity engine: UnityEngine.Graphics (the device's graphics tier) and
// UnityEngine.Rendering.GraphicsTier.
namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1 = 0,
        Tier2 = 1,
        Tier3 = 2,
    }
}

namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>The engine picks the tier from the device; the stand-in reports the highest, as on a desktop.</summary>
        public static Rendering.GraphicsTier activeTier { get; set; } = Rendering.GraphicsTier.Tier3;
    }
}
