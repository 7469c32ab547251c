using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using eeGames.Widget;

/// <summary>
/// The garage's unlock panel: the ways one unlock item (a car, an upgrade, a paint or a wheel) can
/// be paid, as its unlockType flags allow (1 coins, 2 a rewarded ad, 4 real money, the item's key
/// being the store's product id). A way that went through sells the item and runs the success action.
/// Also the static helpers that switch objects on and off.
/// </summary>
public class UnlockTypePanel : SDKComponent
{
    public Text coinText;
    public GameObject coinButton;
    public GameObject watchAdButton;
    public GameObject realMoneyButton;

    GDEUnLockItemData unlockItem;
    Action unlockSuccess;
    string analyticsItem;

    public static bool CoinUnlockAvailable(int unlockType)
    {
        return (unlockType & 1) != 0;
    }

    public static bool WatchUnlockAvailable(int unlockType)
    {
        return (unlockType & 2) != 0;
    }

    public static bool RealMoneyUnlockAvailable(int unlockType)
    {
        return (unlockType & 4) != 0;
    }

    /// <summary>The car's unlock; the panel shows only while the car is locked.</summary>
    public void SetUnlockData(GDECarData car, Action success)
    {
        SetUnlockType(car.unLockItem, success, !car.isunlock);
    }

    public void SetUnlockType(GDEUnLockItemData item, Action success, bool available)
    {
        unlockItem = item;
        unlockSuccess = success;
        analyticsItem = item.Key;
        coinText.text = item.coin.ToString();
        ToggleOjectActive(coinButton, CoinUnlockAvailable(item.unlockType));
        ToggleOjectActive(watchAdButton, WatchUnlockAvailable(item.unlockType));
        ToggleOjectActive(realMoneyButton, RealMoneyUnlockAvailable(item.unlockType));
        SetAvailable(available);
    }

    public void SetAvailable(bool available)
    {
        gameObject.SetActive(available);
    }

    /// <summary>The item's name in the analytics event of an unlock (by default its unlock item's key).</summary>
    public void SetUnlockAnalyticsAction(string item)
    {
        analyticsItem = item;
    }

    /// <summary>Without enough coins the shop opens and nothing is paid.</summary>
    public void OnCoinUnlock()
    {
        if (Main.PayMoeny(unlockItem, false))
            Unlocked("ByCoins");
        else
            WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false);
    }

    public void OnWatchAdUnlock()
    {
        SDKManager.Instance().WatchRewardAd(this);
    }

    public void OnRealMoneyUnlock()
    {
        SDKManager.Instance().BillItem(this, unlockItem.Key);
    }

    public override void OnRewardAdCompleted()
    {
        Unlocked("ByWatch Ad");
    }

    public override void BuySucceeded()
    {
        Unlocked("ByDollar");
    }

    void Unlocked(string way)
    {
        Main.SellUnlockItems(unlockItem);
        AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsItem, way);
        unlockSuccess();
    }

    public static void ToggleOjectActive(GameObject obj, bool active)
    {
        if (obj != null)
            obj.SetActive(active);
    }

    public static void ToggleOjectActive(List<GameObject> objs, bool active)
    {
        foreach (GameObject obj in objs)
            ToggleOjectActive(obj, active);
    }

    public static void ToggleOjectActive<T>(T component, bool active) where T : Component
    {
        if (component != null)
            ToggleOjectActive(component.gameObject, active);
    }
}
