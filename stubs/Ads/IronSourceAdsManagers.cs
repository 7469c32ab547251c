// Stand-in for the publisher's ironSource ads wrapper (IronSourceAdsManagers, BannerShowOptions) and the
// ironSource banner position and size. Ads are ready: an interstitial shows as a log line, a shown rewarded
// video completes on the next frame and calls its completion callback, a banner loads on the next frame and
// keeps its loaded and shown state; items may hold a lock on the banner.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum IronSourceBannerPosition { TOP, BOTTOM }

public enum IronSourceBannerSize { BANNER, SMART_BANNER }

/// <summary>Options of a banner request; the game passes none.</summary>
public class BannerShowOptions { }

public class IronSourceAdsManagers : MonoBehaviour
{
    static IronSourceAdsManagers instance;
    public static IronSourceBannerPosition preBannerPosition = IronSourceBannerPosition.BOTTOM;
    public static IronSourceBannerSize preBannerSize = IronSourceBannerSize.BANNER;

    public bool interstitialReady = true;
    public bool rewardVideoReady = true;
    public bool autoRefetchWhileFetchFail;
    /// <summary>Gets every line the manager logs.</summary>
    public event Action<string> additionLogInfo;

    bool bannerWanted, bannerLoading, bannerLoaded;
    Action rewardCompleted;
    readonly List<GameObject> lockItems = new List<GameObject>();

    /// <summary>Created on first use on its own object, kept across scene loads.</summary>
    public static IronSourceAdsManagers Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject(typeof(IronSourceAdsManagers).Name);
            DontDestroyOnLoad(go);
            instance = go.AddComponent<IronSourceAdsManagers>();
        }
        return instance;
    }

    public static bool IsInterstitialAdReady() { return Instance().interstitialReady; }
    public static bool IsRewardAdReady() { return Instance().rewardVideoReady; }
    public static bool IsBannerAdReady() { return Instance().bannerLoaded; }
    public static bool IsBannerAdReady(BannerShowOptions options) { return IsBannerAdReady(); }
    public static bool IsWantShowShowBanner() { return Instance().bannerWanted; }
    public static bool IsWaitingLoadingBanner() { return Instance().bannerWanted && !Instance().bannerLoaded; }

    public static bool HasLockByItems() { return Instance().lockItems.Count > 0; }
    public static bool IsWaitingBySpecialItem(GameObject item) { return Instance().lockItems.Contains(item); }

    public static void LockBanner(GameObject item)
    {
        IronSourceAdsManagers manager = Instance();
        if (!manager.lockItems.Contains(item))
        {
            manager.lockItems.Add(item);
            manager.Log("Banner locked by " + item.name);
        }
    }

    public static void UnLockBanner(GameObject item)
    {
        IronSourceAdsManagers manager = Instance();
        if (manager.lockItems.Remove(item))
        {
            manager.Log("Banner unlocked by " + item.name);
        }
    }

    public void validateIntegration() { Log("Integration validated"); }

    public void FetchAds()
    {
        interstitialReady = rewardVideoReady = true;
        Log("Ads fetched");
    }

    public void ShowInterstitialAds() { Log(interstitialReady ? "Interstitial shown" : "No interstitial ready"); }

    /// <summary>The video plays to its end: onCompleted is called on the next frame.</summary>
    public void ShowRewardAd(Action onCompleted)
    {
        if (!rewardVideoReady)
        {
            Log("No rewarded video ready");
            return;
        }
        rewardCompleted = onCompleted;
        Log("Rewarded video shown");
    }

    /// <summary>Loads the banner (done on the next frame) and shows it unless hide is set.</summary>
    public void LoadBanner(BannerShowOptions options, bool hide)
    {
        bannerWanted = !hide;
        bannerLoading = !bannerLoaded;
        Log("Banner load" + (hide ? ", hidden" : ""));
    }

    public void ShowBannerAd(BannerShowOptions options)
    {
        bannerWanted = true;
        bannerLoading = !bannerLoaded;
        Log("Banner shown");
    }

    public void HideBannerAd()
    {
        bannerWanted = false;
        Log("Banner hidden");
    }

    public void DestroyBannerAd()
    {
        bannerWanted = bannerLoading = bannerLoaded = false;
        Log("Banner destroyed");
    }

    void Update()
    {
        if (bannerLoading)
        {
            bannerLoading = false;
            bannerLoaded = true;
            Log("Banner loaded");
        }
        if (rewardCompleted != null)
        {
            Action done = rewardCompleted;
            rewardCompleted = null;
            Log("Rewarded video completed");
            done();
        }
    }

    void Log(string line)
    {
        Debug.Log("IronSourceAdsManagers: " + line);
        if (additionLogInfo != null) additionLogInfo(line);
    }
}
