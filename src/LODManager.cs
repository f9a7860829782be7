using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// LOD manager.
/// </summary>
public class LODManager : SingletonComponent<LODManager>
{   
    /// <summary>
    /// LOW_END is a constant that should not change.
    /// </summary>
    public const string LOW_END = "LOW_END";
    /// <summary>
    /// MID_END is a constant that should not change.
    /// </summary>
    public const string MID_END = "MID_END";
    /// <summary>
    /// HIGH_END is a constant that should not change.
    /// </summary>
    public const string HIGH_END = "HIGH_END";

    /// <summary>
    /// 1GB in MB
    /// </summary>
    private const int ANDROID_LOW_END_MEMORY = 1024;

    /// <summary>
    /// The info.
    /// </summary>
    JSONFile m_Information;
    /// <summary>
    /// The level.
    /// </summary>
    string m_Level;

    /// <summary>
    /// LOD device list key.
    /// </summary>
    string LOD_DEVICE_LIST = "LODDeviceList";

    /// <summary>
    /// Gets the level.
    /// This value may change depending on the device performance.
    /// </summary>
    /// <value>The level.</value>
    public string Level
    {
        get
        {
            return m_Level;
        }
    }

    public virtual void ResetLevel()
    {
        // Runs the full Initialize again, including base.Initialize, and rechecks the hardware.
        Initialize();
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        
        // Defaults to LOW_END before any hardware check.
        m_Level = LODManager.LOW_END;

        // Devices at or below 1024 MB of memory always stay LOW_END, whatever their graphics tier.
        if (HardwareManager.Instance.IsWorstOrEqualInMemoryThen(ANDROID_LOW_END_MEMORY) == false)
        {
            switch (Graphics.activeTier)
            {
                case GraphicsTier.Tier3:
                    m_Level = LODManager.HIGH_END;
                    break;

                case GraphicsTier.Tier2:
                    m_Level = LODManager.MID_END;
                    break;

                case GraphicsTier.Tier1:
                // Tier1 and any tier not listed fall back to LOW_END.
                default:
                    m_Level = LODManager.LOW_END;
                    break;
            }
        }
        else
                m_Level = LODManager.LOW_END;
    }
}
