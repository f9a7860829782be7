// Stand-in for the store package's LockableItem component: an item shown with a lock icon until
// the store reports its pack bought. Subclasses look up the pack and item in InitializeLock.
using UnityEngine;

public class LockableItem : MonoBehaviour
{
    #region Members

    protected string m_ItemName;
    protected string m_PackName;
    protected bool m_IsLockInititalized;
    protected GameObject m_LockIcon;
    private bool m_IsLocked;

    #endregion

    #region Properties

    public bool IsLocked
    {
        get { return m_IsLocked; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Start()
    {
        if (!m_IsLockInititalized)
        {
            InitializeLock();
        }
    }

    protected virtual void OnDestroy()
    {
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
            InAppStore.Instance.m_RestoreSucceeded -= HandleOnRestoreSucceeded;
        }
    }

    #endregion

    #region Public Methods

    public virtual void InitializeLock()
    {
        m_IsLockInititalized = true;
        UpdateLock();
    }

    /// <summary>
    /// Asks the store again and shows the lock icon only while the pack is unpaid.
    /// </summary>
    public void UpdateLock()
    {
        m_IsLocked = !string.IsNullOrEmpty(m_PackName) && !InAppStore.Instance.IsPackPurchased(m_PackName);
        if (m_LockIcon != null)
        {
            m_LockIcon.SetActive(m_IsLocked);
        }
    }

    #endregion

    #region Protected Methods

    protected void InstantiateLockIcon(Transform parent, int layer)
    {
        m_LockIcon = new GameObject("LockIcon");
        m_LockIcon.transform.SetParent(parent, false);
        m_LockIcon.layer = layer;
    }

    protected void HandleOnPurchaseSucceeded(string packName)
    {
        UpdateLock();
    }

    protected void HandleOnRestoreSucceeded()
    {
        UpdateLock();
    }

    #endregion
}
