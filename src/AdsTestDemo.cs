/*
 * A Unity test panel that passes button and toggle events on to the ad managers and shows their
 * log messages in an on-screen console. Start picks the manager, sets both toggles to the current
 * settings and subscribes Append to the manager's log event. OnDisable removes that subscription.
 */
using UnityEngine;

public class AdsTestDemo : SDKComponent
{
    public ScrollableText console;
    public IronSourceAdsManagers manager;
    public UnityEngine.UI.Toggle autoRefetch;
    public UnityEngine.UI.Toggle showHouseadWhileNoAds;
    // Use this for initialization
    void Start()
    {
        // Uses the singleton only when no manager was assigned in the inspector.
        if (manager == null)
        {
            manager = IronSourceAdsManagers.Instance();

        }
        if (autoRefetch != null)
        {
            autoRefetch.isOn = manager.autoRefetchWhileFetchFail;
        }
        if (showHouseadWhileNoAds != null )
        {
            showHouseadWhileNoAds.isOn = SDKManager.Instance().showHouseAdWhileNoInterstitialAds;
        }
        // This subscription pairs with the removal in OnDisable. Start runs only once, so
        // re-enabling the component does not subscribe again.
        manager.additionLogInfo += Append;
    }
    public void OnDisable()
    {
        manager.additionLogInfo -= Append;
    }
    public void ToggleAutoFetch(bool isOn)
    {
        manager.autoRefetchWhileFetchFail = isOn;
    }
    public void ToggleShowHouseAdsWhileNoInterstitialAd(bool isOn)
    {
        SDKManager.Instance().showHouseAdWhileNoInterstitialAds = isOn;
    }
    void Update()
    {
    }
    public void ValidateIntegration()
    {
        manager.validateIntegration();
    }

    /// <summary>
    /// Makes the same ShowBannerAd(null) call as ShowBannerAd, with no load step first.
    /// </summary>
    public void DisplayBanenrWithoutLoad()
    {
		SDKManager.Instance().ShowBannerAd(null);
    }

    public void ShowBannerAd()
    {
		SDKManager.Instance().ShowBannerAd(null);
    }

    public void LoadBannerAd(bool hide = false)
    {
		SDKManager.Instance().LoadBannerAd(null, hide);
    }

    public void HideBannerAd()
    {
		SDKManager.Instance().HideBannerAd();
    }
    public void DestoryBanner()
    {
		SDKManager.Instance().DestroyBannerAd();
    }
    public void FetchAds()
    {
        manager.FetchAds();
    }
    public void ShowInterstitialAd()
    {
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
    }
	public void ShowInterstitialHouseAd()
    {
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd, false);
    }
    public void ShowRewardVideo()
    {
		// Passes this component, whose OnRewardAdCompleted override logs the completion.
		SDKManager.Instance().WatchRewardAd(this);
    }

    public override void OnRewardAdCompleted()
    {
        Append("OnRewardAdCompleted");
    }
    public void Append(string str)
    {
        // With no console, the message is dropped.
        if (console != null)
        {
            // Prefixes each line with the number of messages already shown, so the fourth message
            // becomes "3--> text".
            int count = console.messages.Count;
            str = count + "--> " + str;
            console.Append(str);
        }
    }

}
