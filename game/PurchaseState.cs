/// <summary>
/// How a purchase or restore ended. Purchased, Restored, Declined and Error are the names
/// ShopManager uses for the states StoreManager raises; a restored item is reported as
/// PurchaseSuccessfulNoAlarm with its id.
/// </summary>
public enum PurchaseState
{
    PurchaseSuccessful, PurchaseSuccessfulNoAlarm, RestoreSuccessful,
    PurchaseFailed, RestoreFailed, Validation_Failed,
    Purchased = PurchaseSuccessful,
    Restored = PurchaseSuccessfulNoAlarm,
    Declined = PurchaseFailed,
    Error = RestoreFailed
}
