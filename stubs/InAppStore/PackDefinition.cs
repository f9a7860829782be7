// Stand-in for the app store's catalogue of packs: which pack sells which item. No catalogue can be
// had here, so every item is sold in its own pack named "<ITEM>_PACK" and nothing is free.

public class PackDefinition
{
    #region Members

    private const string PACK_SUFFIX = "_PACK";

    private static PackDefinition s_Instance;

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
    /// The pack name (a string) selling the item.
    /// </summary>
    public object GetPackForItem(string itemName)
    {
        return itemName + PACK_SUFFIX;
    }

    #endregion
}
