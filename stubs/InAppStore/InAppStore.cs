// Stand-in for the app store (in-app purchases). No store can be reached here: every pack answers
// unpaid, purchases and restores report that nothing was bought or restored, and only a test's own
// call to SetPurchased (stand-in only) marks a pack bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppStore
{
    #region Members

    private static InAppStore s_Instance;

    public Action<string> m_PurchaseSucceeded;
    public Action m_RestoreSucceeded;

    private readonly HashSet<string> m_PurchasedPacks = new HashSet<string>();

    #endregion

    #region Properties

    public static InAppStore Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new InAppStore();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull
    {
        get { return s_Instance == null; }
    }

    #endregion

    #region Public Methods

    public bool IsPackPurchased(string packName)
    {
        return m_PurchasedPacks.Contains(packName);
    }

    /// <summary>
    /// An item is locked when the catalogue sells it in a pack that has not been bought.
    /// </summary>
    public bool IsItemLocked(string itemName)
    {
        string packName = PackDefinition.Instance.GetPackForItem(itemName) as string;
        return !string.IsNullOrEmpty(packName) && !IsPackPurchased(packName);
    }

    /// <summary>
    /// There is no store to pay: nothing is bought and no success is reported.
    /// </summary>
    public bool Purchase(string packName)
    {
        Debug.Log(string.Format("InAppStore: no store here, '{0}' was not bought", packName));
        return false;
    }

    /// <summary>
    /// Restores what the store holds (only packs a test marked) and reports the restore as done.
    /// </summary>
    public int RestorePurchases()
    {
        Debug.Log(string.Format("InAppStore: restore done, {0} pack(s) restored", m_PurchasedPacks.Count));
        if (m_RestoreSucceeded != null)
        {
            m_RestoreSucceeded();
        }
        return m_PurchasedPacks.Count;
    }

    #endregion

    #region Stand-in Only

    /// <summary>
    /// Marks a pack bought as the store would after a paid purchase. For tests only.
    /// </summary>
    public void SetPurchased(string packName)
    {
        m_PurchasedPacks.Add(packName);
        if (m_PurchaseSucceeded != null)
        {
            m_PurchaseSucceeded(packName);
        }
    }

    /// <summary>
    /// Forgets every purchase and listener (between tests).
    /// </summary>
    public static void Reset()
    {
        s_Instance = null;
    }

    #endregion
}
