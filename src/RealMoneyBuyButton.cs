/*
 * Drives a purchase button. SetButtonInfo sets the label, the product key and the success
 * callback. OnRealMoneyBuy passes the button and the key to SDKManager.BillItem. BuySucceeded runs
 * the callback and, when isRemoveAD is true, turns off banner and interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

    public class RealMoneyBuyButton : SDKComponent
    {
        public Text adStateAvailableText;
        public Action availableAction;

        public string key;
        public bool isRemoveAD = true;
        public void SetButtonInfo(string info, string key, Action succeedEvent)
        {
            this.key = key;
            this.adStateAvailableText.text = info;
            this.availableAction = succeedEvent;
        }
        public void OnRealMoneyBuy()
        {
            SDKManager.Instance().BillItem(this, key);
        }

        public override void BuySucceeded()
        {
            availableAction();
            if (isRemoveAD)
            {
                SDKManager.Instance().CloseAdMobeBannerAllTheTime();
                SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
                SDKManager.Instance().HideBannerAd();
            }
        }
    }
