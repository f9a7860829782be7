using UnityEngine;

/// <summary>
/// What the game needs to know of the device: the screen's shape and the memory it has.
/// </summary>
public class HardwareManager
{
    #region Members

    private static HardwareManager s_Instance;

    #endregion

    #region Properties

    public static HardwareManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new HardwareManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Long side over short side: 1.33 on a 4:3 tablet, 1.5 on 3:2, 1.78 on 16:9.
    /// </summary>
    public float ScreenRatio
    {
        get
        {
            float width = Screen.width;
            float height = Screen.height;
            return Mathf.Max(width, height) / Mathf.Min(width, height);
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// True when the device has no more than the given memory, in megabytes.
    /// </summary>
    public bool IsWorstOrEqualInMemoryThen(int memoryInMegabytes)
    {
        return SystemInfo.systemMemorySize <= memoryInMegabytes;
    }

    #endregion
}
