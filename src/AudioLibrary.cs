/// <summary>
/// Names of the sound effects AudioManager loads, so callers don't spell them by hand.
/// </summary>
public static class AudioLibrary
{
    public static class SFX
    {
        public const string TRR_MM_MBKExplosion = "TRR_MM_MBKExplosion";
        public const string TRR_MM_MBKingTaunt_1 = "TRR_MM_MBKingTaunt_1";
        public const string TRR_MM_MBKingTaunt_2 = "TRR_MM_MBKingTaunt_2";
        public const string TRR_MM_WMActivate = "TRR_MM_WMActivate";
        public const string TRR_MM_WMExplosion = "TRR_MM_WMExplosion";
    }
}
