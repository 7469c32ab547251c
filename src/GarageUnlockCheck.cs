/*
 * Periodically shows or hides four indicators for whether the player can currently unlock
 * something in the garage. Update counts down and calls FreshState every freshInterval seconds.
 * FreshState reads the user's money and the garage's current car, then sets the paint, tyre and
 * upgrade indicators only when that car is unlocked, and sets the buy-car indicator from the
 * garage's car list. A locked entry counts as available if its unlock type allows coins and the
 * money covers the cost, or if its type allows an ad, a reward ad is ready and ads are allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class GarageUnlockCheck : MonoBehaviour
{
    public bravonia.Garage targetGarage;

    public GameObject paintUnlockAvailable;
    public GameObject tyreUnlockAvailable;
    public GameObject upgradeAvailable;
    public GameObject buyCarAvailable;

    public float freshInterval = 0.2f;
    /// <summary>
    /// Defaults to 0, so the first Update refreshes at once. A negative value stops refreshing,
    /// because Update only counts down while the value is at least 0.
    /// </summary>
    public float freshLeftTime;

    public GDEUserDataData userData;
    public GDECarData preCarData;
    /// <summary>
    /// Stays -1 until the first FreshState copies in the user's money.
    /// </summary>
    public int preCoinCount = -1;

    void Start()
    {
        
    }

    void Update()
    {
        if (freshLeftTime >= 0)
        {
            freshLeftTime -= Time.deltaTime;
            if (freshLeftTime <= 0)
            {
                FreshState();
            }
        }
    }

    public void FreshState()
    {
        freshLeftTime = freshInterval;
        userData = Main.Sington().GetUserData();
        preCarData = targetGarage.GetNowCar();
        preCoinCount = userData.money;
        //paint unlock
        paintUnlockAvailable.SetActive(CheckItemUnlock(preCarData.paint_list, preCoinCount) && preCarData.isunlock);
        //tyre unlock
        tyreUnlockAvailable.SetActive(CheckItemUnlock(preCarData.wheel_list, preCoinCount) && preCarData.isunlock);
        //upgrade
        upgradeAvailable.SetActive(CheckUpgrade(preCarData,preCoinCount)&&preCarData.isunlock);
        //car list unlock
        buyCarAvailable.SetActive(CheckBuyCar(targetGarage.cars,preCoinCount));
    }
   

    public bool CheckUpgrade(GDECarData targetCar,int coinCount)
    {
        bool res = false;
        // A car is offered an upgrade only below level 5, and only if its upgradeItem can be paid
        // for with coins.
        if (targetCar.nowLevel<5 && CoinUnlockAvailable(coinCount, targetCar.upgradeItem))
        {
            res = true;
        }

        return res;
    }

    public bool CheckBuyCar(List<GDECarData> carList,int coinCount )
    {
        bool res = false;
        bool adState= SDKManager.Instance().IsRewardAdReady();
        // Does not stop at the first match. The result is true if any locked car qualifies, and an
        // empty list gives false.
        for (int i=0;i<carList.Count;i++)
        {
            if (!carList[i].isunlock)
            {
                if( CoinUnlockAvailable<GDECarData>(coinCount, carList[i]) || WatchAdUnlockAvailable(adState, carList[i].unLockItem) )
                {
                    res = true;
                }
            }
        }

        return res;
    }

    bool CheckItemUnlock(List<GDEItemData> itemList, int coinCount)
    {
        bool res = false;

        bool adState = SDKManager.Instance().IsRewardAdReady();
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!itemList[i].isunlock)
            {
                if ( CoinUnlockAvailable<GDEItemData>(coinCount, itemList[i]) || WatchAdUnlockAvailable(adState, itemList[i].unLockItem) )
                {
                    res = true;
                }
            }
        }

        return res;
    }
    
    /// <summary>
    /// Forwards to the coin check using the item's unLockItem.
    /// </summary>
    bool CoinUnlockAvailable<T>(int coinCount, T item) where T: IGDEPropertyUnLockItem
    {
        return CoinUnlockAvailable(coinCount,item.unLockItem);
    }

    bool CoinUnlockAvailable(int coinCount,GDEUnLockItemData unLockItem)
    {
        //coin
        return (UnlockTypePanel.CoinUnlockAvailable(unLockItem.unlockType) && (coinCount>=unLockItem.coin));
    }
    bool WatchAdUnlockAvailable(bool adState, GDEUnLockItemData unLockItem)
    {
       return ((UnlockTypePanel.WatchUnlockAvailable(unLockItem.unlockType)) && (adState) && AdAllowableControl.adAllowable);
    }

}
