using UnityEngine;

namespace TelraTia.Voiceovers
{
    /// <summary>
    /// Names the shape of the device screen, so layouts can be tuned for tablets (4:3), older
    /// phones (3:2) and wide phones.
    /// </summary>
    public static class ScaleToDevice
    {
        public enum eScreenRatio
        {
            iPad_4_3,
            iPhone_3_2,
            Wide_16_9
        }

        /// <summary>
        /// Read from the screen each time, so a resized window is taken into account.
        /// </summary>
        public static eScreenRatio ScreenRatio
        {
            get
            {
                float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));

                // Halfway points between 4:3 (1.33), 3:2 (1.5) and 16:9 (1.78).
                if (ratio < 1.415f)
                {
                    return eScreenRatio.iPad_4_3;
                }
                if (ratio < 1.64f)
                {
                    return eScreenRatio.iPhone_3_2;
                }
                return eScreenRatio.Wide_16_9;
            }
        }
    }
}
