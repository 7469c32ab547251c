/*
 * Sells a coin pack through SDKManager: ClickBuy bills the item by key, and BuySucceeded credits
 * AddCoin and, for removeAd packs, closes banner and interstitial ads. FillInfo, also runnable
 * from the inspector context menu, writes the coin count and price to the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCashButton : SDKComponent
{
    public string key;
    public int AddCoin;
    public float price;
    public bool removeAd;
    public Text coinText;
    public Text priceText;
    public string priceTextHead="$";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    [ContextMenu("FillInfo")]
    public void FillInfo()
    {
        coinText.text = AddCoin.ToString();
        priceText.text = priceTextHead+price.ToString("f2");
    }
    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this,key);
    }
    public override void BuySucceeded()
    {
        Main.EarnMoney(AddCoin, true);
        Debug.Log("BuyOK");
        if (removeAd)
        {
            SDKManager.Instance().CloseAdMobeBannerAllTheTime();
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
            SDKManager.Instance().HideBannerAd();
        }
    }
}
