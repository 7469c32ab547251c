using GameDataEditor;

/// <summary>
/// The first-purchase offer: the data table's item "first_purchase", sold once, by itself or with the
/// one car whose unlock item links it (firstPurchaseUnlock, see Main.SellUnlockItems).
/// </summary>
public class FirstPurchaseSingleton
{
    public static FirstPurchaseSingleton instance = new FirstPurchaseSingleton();
    public string itemKey = "first_purchase";

    /// <summary>True while the offer's button shows: the item is not sold yet.</summary>
    public bool CheckButtonState()
    {
        GDEUnLockItemData item;
        GDEDataExtensions.TryGetCustom(itemKey, out item);
        return Main.CheckUnlockItemsAvailable(item);
    }
}
