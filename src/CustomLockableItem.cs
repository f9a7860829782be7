/*
 * Sets up an item's lock: subscribes to store purchase and restore events, adds a lock icon on the
 * object's layer, and derives pack and item names from the GameObject name before updating the
 * lock.
 */
using TelraTia.Extensions;

public class CustomLockableItem : LockableItem
{
    public override void InitializeLock()
    {
        InAppStore.Instance.m_PurchaseSucceeded += HandleOnPurchaseSucceeded;
        InAppStore.Instance.m_RestoreSucceeded += HandleOnRestoreSucceeded;

        InstantiateLockIcon(gameObject.transform, gameObject.layer);

        m_PackName = (string)PackDefinition.Instance.GetPackForItem(gameObject.name.AssetNameToEnum());
        m_ItemName = gameObject.name.AssetNameToEnum();
        UpdateLock();
        m_IsLockInititalized = true;
    }
}
