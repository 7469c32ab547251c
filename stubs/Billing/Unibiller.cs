// Stand-in for the Unibill in-app purchase plugin (Unibiller, PurchasableItem, PurchaseType, UnibillDemo)
// The store answers unpaid: it sells only the products a test's own
// call marked paid (Unibiller.SetPaidForTest), so otherwise a purchase never succeeds and nothing counts as
// bought. A purchase and a restore end in the events onPurchaseComplete and onTransactionsRestored.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
    internal PurchasableItem(string id, PurchaseType type) { Id = id; PurchaseType = type; }

    public string Id { get; private set; }
    public PurchaseType PurchaseType { get; private set; }
    /// <summary>The store's receipt of the last purchase; null until bought.</summary>
    public string receipt { get; private set; }
    internal int count;

    internal void Deliver()
    {
        count++;
        receipt = "receipt " + Id + " #" + count;
    }
}

public static class Unibiller
{
    static readonly List<PurchasableItem> items = new List<PurchasableItem>();

    /// <summary>Raised when a purchase went through, with the item bought.</summary>
    public static event Action<PurchasableItem> onPurchaseComplete;
    /// <summary>Raised when a restore ends: true when the account owns a non-consumable.</summary>
    public static event Action<bool> onTransactionsRestored;

    /// <summary>The stand-in store needs no set-up, so it is ready from the start.</summary>
    public static bool Initialised { get { return true; } }

    public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }

    public static PurchasableItem GetPurchasableItemById(string id) { return items.FirstOrDefault(i => i.Id == id); }

    public static int GetPurchaseCount(PurchasableItem item) { return item.count; }

    /// <summary>Test seam, not Unibill API: only a test's own call may set it. Marks a product as paid by the
    /// player's store account: from then on initiatePurchase of it succeeds, and a restore finds it if it is a
    /// NonConsumable.</summary>
    public static void SetPaidForTest(string id, PurchaseType type = PurchaseType.Consumable)
    {
        if (GetPurchasableItemById(id) == null) items.Add(new PurchasableItem(id, type));
    }

    public static void initiatePurchase(string id, string payload)
    {
        PurchasableItem item = GetPurchasableItemById(id);
        if (item == null)
        {
            Debug.Log("Unibiller: purchase of " + id + " not paid");
            return;
        }
        item.Deliver();
        Debug.Log("Unibiller: purchase of " + id + " complete, count " + item.count);
        if (onPurchaseComplete != null) onPurchaseComplete(item);
    }

    /// <summary>Gives back the non-consumables the account owns and are not counted here yet.</summary>
    public static void restoreTransactions()
    {
        bool owned = false;
        foreach (PurchasableItem item in items.Where(i => i.PurchaseType == PurchaseType.NonConsumable))
        {
            if (item.count == 0) item.Deliver();
            owned = true;
        }
        Debug.Log("Unibiller: restore " + (owned ? "found purchases" : "found nothing"));
        if (onTransactionsRestored != null) onTransactionsRestored(owned);
    }
}

/// <summary>Unibill's sample script; the game only looks for one in the scene.</summary>
public class UnibillDemo : MonoBehaviour { }

