using System;

/// <summary>
/// Start values of a particle system set in the inspector, as min-max ranges, that a power
/// blends between.
/// </summary>
[Serializable]
public class ParticleSystemInfo
{
    [Serializable]
    public struct Range
    {
        public float Min;
        public float Max;
    }

    public Range StartLifetime;
    public Range StartRotation;
}
