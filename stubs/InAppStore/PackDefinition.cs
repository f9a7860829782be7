// Stand-in for the app store's catalogue of packs: which pack sells which item. A local table: the
// first hero (the one every fallback in the game picks) is free, every other bot is sold in its own
// pack named "<ITEM>_PACK".
using System.Collections.Generic;

public class PackDefinition
{
    #region Members

    private const string PACK_SUFFIX = "_PACK";

    private static PackDefinition s_Instance;

    private readonly HashSet<string> m_FreeItems = new HashSet<string> { "HEATWAVE" };

    #endregion

    #region Properties

    public static PackDefinition Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new PackDefinition();
            }
            return s_Instance;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The pack name (a string) selling the item, or null for a free item.
    /// </summary>
    public object GetPackForItem(string itemName)
    {
        if (m_FreeItems.Contains(itemName))
        {
            return null;
        }
        return itemName + PACK_SUFFIX;
    }

    #endregion
}
