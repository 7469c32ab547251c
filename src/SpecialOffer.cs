/*
 * Sells a one-off bundle through SDKManager. ClickBuy bills the product key with this component as
 * the callback target. BuySucceeded grants AddCoin, switches off the ads if removeAd is set, then
 * removes the offer.
 */
using UnityEngine;

public class SpecialOffer : SDKComponent
{
    public string key;
    public int AddCoin;
    public bool removeAd;
    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this, key);
    }
    public override void BuySucceeded()
    {
        // Coins are added to the record directly, so no "Buy" sound plays.
        Main.Sington().GetUserData().money += AddCoin;
        Debug.Log("BuyOK");
        if (removeAd)
        {
            SDKManager.Instance().CloseAdMobeBannerAllTheTime();
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
            SDKManager.Instance().HideBannerAd();
        }
        Destroy(gameObject);
    }
}
