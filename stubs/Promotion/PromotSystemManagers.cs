// Stand-in for the publisher's cross-promotion (house ads) system, namespace PromotSystem. House ads are
// ready by default and answer from their ready flags; showing or hiding one, and opening a more-games or
// market page, writes a log line. Pages open outside the game here, so no more-games page shows in it.
using System;
using UnityEngine;

namespace PromotSystem
{
    public enum PromotBannerPosition { OnTop, OnBottom }

    public enum PromotBannerType { SmartBanner, StandardBanner }

    /// <summary>How a banner item uses the house banner: Normal ones not at all, Special ones show it for themselves.</summary>
    public enum PromotBannerOptionType { Normal, Special }

    public struct PromotBannerShowOptions
    {
        public PromotBannerPosition Position;
        public PromotBannerType Size;
    }

    /// <summary>The promotion's pages: the publisher account page and this game's market page.</summary>
    [Serializable]
    public class PromotFlag
    {
        public string account_url;
        public string game_url;
    }

    public class PromotSystemManagers : MonoBehaviour
    {
        static PromotSystemManagers instance;
        static bool bannerShowing;
        /// <summary>Where and how large the house banner shows.</summary>
        public static PromotBannerShowOptions preBannerShowOptions;

        public bool enablePromot = true;
        public PromotFlag promotFlag = new PromotFlag();
        public bool bannerReady = true;
        public bool interstitialReady = true;
        public bool fullScreenInterstitialReady = true;
        public bool InShowingPromotMoregames;

        /// <summary>Created on first use on its own object, kept across scene loads.</summary>
        public static PromotSystemManagers Instance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(PromotSystemManagers).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<PromotSystemManagers>();
            }
            return instance;
        }

        public static bool IsInShowingBanner() { return bannerShowing; }

        public bool IsPromotBannerReady() { return bannerReady; }
        public bool IsPromotInterstitialReady() { return interstitialReady; }
        public bool IsPromotFullScreenInterstitialReady() { return fullScreenInterstitialReady; }

        /// <summary>Shows the house banner with preBannerShowOptions, if one is ready.</summary>
        public void ShowBannerAd()
        {
            if (bannerReady)
            {
                bannerShowing = true;
                Log("House banner shown " + preBannerShowOptions.Position + " " + preBannerShowOptions.Size);
            }
        }

        public void HideBannerAd()
        {
            if (bannerShowing)
            {
                bannerShowing = false;
                Log("House banner hidden");
            }
        }

        public void ShowInterstitialAds() { Log(interstitialReady ? "House interstitial shown" : "No house interstitial ready"); }

        public void ShowFullScreenInterstitialAds()
        {
            Log(fullScreenInterstitialReady ? "Full screen house interstitial shown" : "No full screen house interstitial ready");
        }

        public void OpenPromotMoreGames(bool publisherPage)
        {
            Log(publisherPage ? "Open publisher page " + promotFlag.account_url : "Open more games list");
        }

        public void OpenGameMarketPage() { Log("Open market page " + promotFlag.game_url); }

        static void Log(string line) { Debug.Log("PromotSystemManagers: " + line); }
    }
}
