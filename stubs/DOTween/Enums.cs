// Stand-in for the DOTween tweening library (DG.Tweening): its enums and callback delegates.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub declares only part of DOTween's eases, each at DOTween's own number. The other
    /// enums here are cut down the same way.
    /// </summary>
    public enum Ease
    {
        Linear = 1,
        InQuad = 5,
        OutQuad = 6,
        InOutQuad = 7,
        OutCubic = 9,
        InQuart = 11,
        OutQuart = 12,
        InQuint = 14,
        InOutExpo = 19,
        InCirc = 20,
        OutCirc = 21,
        InBack = 26,
        OutBack = 27,
        InOutBack = 28,
        InBounce = 29,
        OutBounce = 30,
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1,
    }

    public enum UpdateType
    {
        Normal = 0,
        Late = 1,
    }

    public enum RotateMode
    {
        Fast = 0,
    }

    public enum PathType
    {
        Linear = 0,
    }

    public enum PathMode
    {
        Full3D = 1,
    }
}

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
