// Ads, billing and the SDK front.
using System.Linq;
using PromotSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SdkTests : GameTest
{
    /// <summary>A scene object that buys and watches through SDKManager; counts the answers it gets.</summary>
    class Buyer : SDKComponent
    {
        /// <summary>
        /// Counters start at zero and each override adds one, so a test can tell which instance got
        /// which callback. In the paid-purchase test the billed Buyer ends at bought 1 while the
        /// other stays at 0, yet both reach refreshed 1.
        /// </summary>
        public int bought, rewarded, refreshed;
        public override void BuySucceeded() { bought++; }
        public override void OnRewardAdCompleted() { rewarded++; }
        /// <summary>
        /// The paid-purchase test expects this refresh on every Buyer in the scene after 0.6 s of
        /// running, not only on the one that bought.
        /// </summary>
        public override void FreashData() { refreshed++; }
    }

    /// <summary>A scene object that asks the player through the message window; notes the answers it is sent.</summary>
    class Asker : MonoBehaviour
    {
        /// <summary>
        /// Each handler appends its word and a space, so the string records the order of answers.
        /// OK followed by the finished ad gives "yes watched ", and a later Cancel adds "no ".
        /// </summary>
        public string got = "";
        /// <summary>
        /// Nothing in this class calls these private handlers. The A5 test passes their names as
        /// the strings "Yes", "Watched" and "No" to AddWatchADInfo and expects them to run.
        /// </summary>
        void Yes() { got += "yes "; }
        void Watched() { got += "watched "; }
        void No() { got += "no "; }
    }

    /// <summary>
    /// string.Contains is ordinal and case-sensitive. So Lines("Interstitial shown") counts a line
    /// ending "Interstitial shown" but not "Full screen house interstitial shown", whose i is lower
    /// case.
    /// </summary>
    static int Lines(string text) { return EngineHost.Log.Count(l => l.Contains(text)); }

    /// <summary>
    /// Unity defers Awake and OnEnable on an inactive object. The caller can therefore set fields
    /// first and then activate the object, so the component wakes with them in place.
    /// </summary>
    static T Inactive<T>(string name = null) where T : Component
    {
        // The name defaults to the type name, for example "CheckExitGame". The banner test passes
        // "Offer" instead. The RectTransform lets UI components sit on the object.
        GameObject go = new GameObject(name ?? typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds a coin pack sold under the store key and granting that many coins. The remove-ads
    /// test uses "pack" for 100 coins.
    /// </summary>
    static BuyCashButton CoinPack(string key, int coins)
    {
        BuyCashButton pack = Place<BuyCashButton>();
        pack.key = key;
        pack.AddCoin = coins;
        return pack;
    }

    // ---- one test a job ----

    [Fact]
    public void A1_sdk_start_creates_one_manager_reads_the_ad_switches_and_creates_the_services()
    {
        // The banner switch is saved as 0 before the first Instance call, so the manager starts
        // with the banner closed. The interstitial and house-ad switches are expected to default
        // to open.
        PlayerPrefs.SetInt("IsBannerOpen", 0);
        SDKManager sdk = SDKManager.Instance();
        Assert.Same(sdk, SDKManager.Instance());
        Assert.Equal("SDKManager", sdk.name);
        Assert.False(sdk.isAdmobBannerOpen);
        Assert.True(sdk.isAdmobInterstitialOpen && sdk.isHouseadOpen);
        Assert.NotNull(Object.FindObjectOfType<IronSourceAdsManagers>());
        Assert.NotNull(Object.FindObjectOfType<PromotSystemManagers>());

        // A second SDKManager is expected to remove itself. Unity's overloaded == makes a
        // destroyed component compare equal to null, which is why the test writes second == null
        // rather than Assert.Null.
        SDKManager second = Place<SDKManager>();
        Assert.True(second == null);
        Assert.Single(Object.FindObjectsOfType<SDKManager>());
        // After 0.6 s exactly one "Check Ad State" line must appear, so the removed duplicate must
        // log nothing.
        EngineHost.RunFor(0.6f);
        Assert.Equal(1, Lines("Check Ad State"));
    }

    [Fact]
    public void A2_ad_switches_closed_and_opened_are_kept_across_a_restart()
    {
        SDKManager sdk = SDKManager.Instance();
        // Restart sits between closing the switches and reading them, so the values must survive
        // it. The manager is fetched again after each Restart rather than reusing the old
        // reference.
        sdk.CloseAdMobeBannerAllTheTime();
        sdk.CloseAdMobeInterstitialAllTheTime();
        sdk.CloseHouseAdAllTheTime();
        Restart();
        sdk = SDKManager.Instance();
        Assert.False(sdk.isAdmobBannerOpen || sdk.isAdmobInterstitialOpen || sdk.isHouseadOpen);

        sdk.OpenAdMobeBannerAllTheTime();
        sdk.OpenAdMobeInterstitialAllTheTime();
        sdk.OpenHouseAdAllTheTime();
        Restart();
        sdk = SDKManager.Instance();
        Assert.True(sdk.isAdmobBannerOpen && sdk.isAdmobInterstitialOpen && sdk.isHouseadOpen);
    }

    [Fact]
    public void A3_a_checked_interstitial_waits_for_the_cooldown_then_shows_and_restarts_it()
    {
        SDKManager sdk = SDKManager.Instance();
        // Passing true asks for the cooldown check. While the cooldown is still running, no
        // "Interstitial shown" line may appear.
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, true);
        Assert.Equal(0, Lines("Interstitial shown"));

        // Worked case: 0.5 s is left and 0.6 s runs, so the cooldown has expired. The next checked
        // show succeeds and resets the remaining time to 240.
        sdk.interstitialAdIntervalLimitLeft = 0.5f;
        EngineHost.RunFor(0.6f);
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, true);
        Assert.Equal(1, Lines("IronSourceAdsManagers: Interstitial shown"));
        Assert.Equal(240f, sdk.interstitialAdIntervalLimitLeft);
    }

    [Fact]
    public void A4_the_house_banner_stands_in_while_the_banner_loads_and_banners_hide_and_go()
    {
        SDKManager sdk = SDKManager.Instance();
        // On the frame after LoadBannerAd the house banner is expected to stand in. One frame
        // later the real banner is ready and the house banner is hidden.
        sdk.LoadBannerAd(null);
        EngineHost.Frame();
        Assert.True(PromotSystemManagers.IsInShowingBanner());
        EngineHost.Frame();
        Assert.False(PromotSystemManagers.IsInShowingBanner());
        Assert.True(sdk.IsBannerAdReady() && IronSourceAdsManagers.IsWantShowShowBanner());

        // Hide and Show only flip whether the banner is wanted. DestroyBannerAd is what makes it
        // no longer ready.
        sdk.HideBannerAd();
        Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());
        sdk.ShowBannerAd();
        Assert.True(IronSourceAdsManagers.IsWantShowShowBanner());
        sdk.DestroyBannerAd();
        Assert.False(sdk.IsBannerAdReady());
    }

    [Fact]
    public void A5_a_watched_reward_ad_calls_back_the_component_that_asked_once()
    {
        Buyer buyer = Place<Buyer>();
        Assert.True(SDKManager.Instance().IsRewardAdReady());
        SDKManager.Instance().WatchRewardAd(buyer);
        // Three frames are run, and the reward must have reached the Buyer exactly once by then.
        EngineHost.Frames(3);
        Assert.Equal(1, buyer.rewarded);
    }

    [Fact]
    public void A5_the_watch_ad_question_shows_the_ad_on_ok_then_answers_and_cancel_answers_at_once()
    {
        SDKManager.Instance();
        Asker asker = Place<Asker>();
        // The three trailing strings name methods on asker's object. OK is expected to call "Yes"
        // at once and "Watched" once the ad ends. Cancel calls "No" with no ad.
        InfoWindowsCtrl.AddWatchADInfo(asker.gameObject, "Watch a film to get 1000?", "", "Yes", "Watched", "No");
        InfoWindowsCtrl window = Object.FindObjectOfType<InfoWindowsCtrl>();
        // The click is made by calling the button's pointer handler directly, with no event data.
        window.transform.Find("OK").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("yes ", asker.got);
        EngineHost.Frames(3);
        Assert.Equal("yes watched ", asker.got);
        // Unity's null comparison checks that the window destroyed itself once the ad answer came
        // back.
        Assert.True(window == null);

        InfoWindowsCtrl.AddWatchADInfo(asker.gameObject, "Watch a film to get 1000?", "", "Yes", "Watched", "No");
        Object.FindObjectOfType<InfoWindowsCtrl>().transform.Find("Cancel").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("yes watched no ", asker.got);
    }

    [Fact]
    public void A6_a_coin_pack_is_not_granted_while_unpaid_and_granted_once_when_paid()
    {
        Main main = Main.Sington();
        eeGames.Widget.WidgetManager.Instance.Push(eeGames.Widget.WidgetName.ShopPanle, true, false, false);
        // The path only resolves after the ShopPanle widget has been pushed just above.
        Button pack = GameObject.Find("ShopPanle/Coins1000").GetComponent<Button>();
        pack.OnPointerClick(null);
        EngineHost.Frames(2);
        // The player starts with 500 coins. An unpaid press must leave them at 500 and log
        // "coins_1000 not paid". After SetPaidForTest, one press adds 1000, giving 1500.
        Assert.Equal(500, main.nowCoins);
        Assert.Contains(EngineHost.Log, l => l.Contains("coins_1000 not paid"));

        Unibiller.SetPaidForTest("coins_1000");
        pack.OnPointerClick(null);
        EngineHost.Frames(2);
        Assert.Equal(1500, main.nowCoins);
    }

    [Fact]
    public void A7_restore_finds_the_owned_item_and_the_flag_is_kept_across_a_restart()
    {
        // The item is marked as a non-consumable. The test expects restore to find it, set
        // canRestoreFlag, show the success message, and keep the flag through Restart.
        Unibiller.SetPaidForTest("noads", PurchaseType.NonConsumable);
        SDKManager.Instance().RestoreTransactions();
        Assert.True(SDKManager.Instance().canRestoreFlag);
        Assert.Contains("MessageBox: Restore Purchase success! [OK]", EngineHost.Log);

        Restart();
        Assert.True(SDKManager.Instance().canRestoreFlag);
    }

    [Fact]
    public void A8_more_games_publisher_social_and_rate_pages_open_and_log_their_event()
    {
        SDKManager sdk = SDKManager.Instance();
        sdk.OpenMoreGames(false, "Menu");
        sdk.OpenMoreGames(true);
        sdk.OpenTwitter();
        sdk.OpenFacebook();
        sdk.ShowGameRatePage();
        // These log lines must match exactly, including the double space in "OpenMoreGames
        // Button". The first call passes false and "Menu", and both values appear in the event
        // text.
        foreach (string line in new[] { "AnalyticsEvent: Menu Click OpenMoreGames  Button --> Publish Page ? False",
            "PromotSystemManagers: Open more games list", "PublisherInfos: open publisher page",
            "AnalyticsEvent: OpenTwitterWebsite", "PublisherInfos: open Twitter page",
            "AnalyticsEvent: OpenFacebookWebsite", "PublisherInfos: open Facebook page",
            "AnalyticsEvent: ShowGameRatePage", "AppInfos: open rate page" })
            Assert.Contains(line, EngineHost.Log);
        // Opening the rate page is expected to disable rate-me, and ResetRateme turns it back on.
        Assert.True(sdk.IsRatemeDisabled());
        sdk.ResetRateme();
        Assert.False(sdk.IsRatemeDisabled());

        Place<RateShowScrpit>().OnPointerUp(null);
        Assert.Contains("MasterAudio: play sound \"Menu_Click01\"", EngineHost.Log);
        Assert.Contains("RatemeButton: open rate page", EngineHost.Log);
    }

    [Fact]
    public void A10_back_key_shows_an_interstitial_then_one_exit_dialog()
    {
        // The object starts inactive so that exitGamePrefab is set before the component wakes. The
        // first Escape is expected to show one interstitial and the second to leave exactly one
        // object named "ExitGame", not "ExitDialog".
        CheckExitGame check = Inactive<CheckExitGame>();
        check.exitGamePrefab = new GameObject("ExitDialog");
        check.gameObject.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frames(2);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "ExitGame");
        Assert.Equal(1, Lines("IronSourceAdsManagers: Interstitial shown"));

        // Object.Destroy takes effect at the end of the frame. The Frames(2) that follow let the
        // old dialog go before the test checks that the "Loading" scene gets no new one.
        Object.Destroy(GameObject.Find("ExitGame"));
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("Loading");
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frames(2);
        Assert.Null(GameObject.Find("ExitGame"));
    }

    [Fact]
    public void A9_remove_ads_button_resumes_time_and_opens_its_purchase_panel_until_the_ads_are_off()
    {
        SDKManager.Instance();
        // A scale of 0 stands for a paused game. The press must set it back to 1 and push exactly
        // one widget, the purchase panel.
        TimeManager.scale = 0f;
        RemoveAdButton button = PlaceUI<RemoveAdButton>();
        button.gameObject.AddComponent<Image>();
        // A frame is run so the button's Start has happened before it is pressed.
        EngineHost.Frame();
        button.OnPointerUp(null);
        Assert.Equal(1f, TimeManager.scale);
        Assert.Equal(1, eeGames.Widget.WidgetManager.Instance.nowStackSize);
        // Marking "noads" as paid and pressing the panel's RemoveAd button must turn the
        // interstitial switch off.
        Unibiller.SetPaidForTest("noads");
        GameObject.Find("PurchaseRemoveAdPanel/RemoveAd").GetComponent<Button>().OnPointerClick(null);
        EngineHost.Frames(2);
        Assert.False(SDKManager.Instance().isAdmobInterstitialOpen);

        // A button placed after the ads are off is expected to turn grey (0.5, 0.5, 0.5). Pressing
        // it pushes nothing, so the stack size stays 1.
        RemoveAdButton greyed = PlaceUI<RemoveAdButton>();
        greyed.gameObject.AddComponent<Image>();
        EngineHost.Frame();
        greyed.OnPointerUp(null);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), greyed.GetComponent<Image>().color);
        Assert.Equal(1, eeGames.Widget.WidgetManager.Instance.nowStackSize);
    }

    [Fact]
    public void A11_unlock_dialog_buys_with_coins_after_a_reward_ad_or_with_real_money_once_paid()
    {
        NewUnlockItem dialog = PlaceUI<NewUnlockItem>();
        dialog.MoneyText = PlaceUI<Text>();
        dialog.watchbutton = PlaceUI<RewardWatchAdButton>();
        dialog.realmoneybutton = PlaceUI<RealMoneyBuyButton>();
        dialog.realmoneybutton.adStateAvailableText = PlaceUI<Text>();
        int coins = 0, watched = 0, real = 0;
        // SetMoneyButton shows the price and takes the coin and watch callbacks. BuyItem followed
        // by a watched ad must call each callback once within two frames.
        dialog.SetMoneyButton("300", () => coins++, () => watched++);
        Assert.Equal("300", dialog.MoneyText.text);
        dialog.BuyItem();
        dialog.watchbutton.OnWatchAd();
        EngineHost.Frames(2);
        Assert.Equal(1, coins);
        Assert.Equal(1, watched);

        dialog.SetRealMoneyButton("300", "car2_real", "$0.99", () => coins++, () => real++);
        Assert.Equal("$0.99", dialog.realmoneybutton.adStateAvailableText.text);
        // An unpaid real-money press must not call the callback. Once "car2_real" is paid, one
        // press calls it once and also turns the interstitial switch off.
        dialog.realmoneybutton.OnRealMoneyBuy();
        Assert.Equal(0, real);
        Unibiller.SetPaidForTest("car2_real", PurchaseType.NonConsumable);
        dialog.realmoneybutton.OnRealMoneyBuy();
        EngineHost.Frames(2);
        Assert.Equal(1, real);
        Assert.False(SDKManager.Instance().isAdmobInterstitialOpen);
    }

    [Fact]
    public void A12_sdk_demo_scene_and_ad_test_panel_buttons_reach_the_services()
    {
        // The loaded scene is named to match gameScenName. On waking, the demo is expected to show
        // one house interstitial and log a scene change with Count 0.
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("Game");
        SDKDemoScene demo = Inactive<SDKDemoScene>();
        demo.gameScenName = "Game";
        demo.timeScaleText = PlaceUI<Text>();
        demo.levelIndexInputField = PlaceUI<InputField>();
        demo.levelInputField = PlaceUI<InputField>();
        demo.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(1, Lines("Full screen house interstitial shown"));
        Assert.Contains("AnalyticsEvent: Change Scene Game  Count: 0", EngineHost.Log);
        demo.levelIndexInputField.text = "1";
        demo.LevelIndexChange();
        demo.ShowAd();
        Assert.Equal(1, Lines("IronSourceAdsManagers: Interstitial shown"));
        demo.levelInputField.text = "3";
        demo.TriggerComplete();
        Assert.Contains("PromotSystemManagers: Open more games list", EngineHost.Log);
        demo.SetTimeScaleFreeze();
        EngineHost.Frame();
        // Freeze must show "0" in the time text one frame later. SetTimeScaleNormal then follows.
        Assert.Equal("0", demo.timeScaleText.text);
        demo.SetTimeScaleNormal();

        AdsTestDemo panel = Inactive<AdsTestDemo>();
        panel.console = PlaceUI<ScrollableText>();
        panel.gameObject.SetActive(true);
        EngineHost.Frame();
        // LoadBannerAd(true) is expected to load the banner but keep it hidden: it is ready but
        // not wanted. The console must end with the banner and reward answers.
        panel.LoadBannerAd(true);
        panel.ShowRewardVideo();
        EngineHost.Frames(2);
        Assert.True(SDKManager.Instance().IsBannerAdReady());
        Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());
        Assert.Contains(panel.console.messages, m => m.EndsWith("--> Banner load, hidden"));
        Assert.Contains(panel.console.messages, m => m.EndsWith("--> OnRewardAdCompleted"));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void Interstitial_falls_back_to_what_is_ready_and_a_show_of_nothing_keeps_the_cooldown()
    {
        SDKManager sdk = SDKManager.Instance();
        // With both interstitial sources not ready and the house fallback on, a plain interstitial
        // request must show the full-screen house ad instead.
        sdk.showHouseAdWhileNoInterstitialAds = true;
        IronSourceAdsManagers.Instance().interstitialReady = false;
        PromotSystemManagers.Instance().interstitialReady = false;
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        Assert.Equal(1, Lines("Full screen house interstitial shown"));

        PromotSystemManagers.Instance().fullScreenInterstitialReady = false;
        // When nothing at all is ready, the request shows nothing, so the cooldown must stay at 0
        // rather than restart at 240.
        sdk.interstitialAdIntervalLimitLeft = 0f;
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        Assert.Equal(0f, sdk.interstitialAdIntervalLimitLeft);

        IronSourceAdsManagers.Instance().interstitialReady = true;
        PromotSystemManagers.Instance().interstitialReady = true;
        sdk.CloseHouseAdAllTheTime();
        // With house ads switched off, a house-ad request falls through to the interstitial.
        // Lines("House interstitial shown") is case-sensitive, so the earlier "Full screen house
        // interstitial shown" line does not spoil the expected 0.
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        Assert.Equal(1, Lines("IronSourceAdsManagers: Interstitial shown"));
        Assert.Equal(0, Lines("House interstitial shown"));
    }

    [Fact]
    public void Interstitial_is_refused_when_ads_are_not_allowed_or_switched_off()
    {
        SDKManager sdk = SDKManager.Instance();
        // Turning off ads globally is also expected to make the reward ad report not ready.
        AdAllowableControl.adAllowable = false;
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        Assert.False(sdk.IsRewardAdReady());
        AdAllowableControl.adAllowable = true;
        sdk.CloseAdMobeInterstitialAllTheTime();
        sdk.ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        // The count covers both requests, so 0 means neither the disallowed one nor the
        // switched-off one showed.
        Assert.Equal(0, Lines("Interstitial shown"));
    }

    [Fact]
    public void A_special_banner_item_holds_the_house_banner_while_it_is_active_unless_house_ads_are_off()
    {
        SDKManager sdk = SDKManager.Instance();
        // The banner is shown and given two frames so it is already up before the special item
        // appears.
        sdk.ShowBannerAd();
        EngineHost.Frames(2);
        SDKBannerAdComponent item = Inactive<SDKBannerAdComponent>("Offer");
        item.promotBannerOption = PromotBannerOptionType.Special;
        item.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.True(PromotSystemManagers.IsInShowingBanner());
        // While the item is active it holds the house banner and a waiting lock. Deactivating it
        // must release both.
        Assert.True(IronSourceAdsManagers.IsWaitingBySpecialItem(item.gameObject));

        item.gameObject.SetActive(false);
        EngineHost.Frame();
        Assert.False(PromotSystemManagers.IsInShowingBanner());
        Assert.False(IronSourceAdsManagers.HasLockByItems());

        sdk.CloseHouseAdAllTheTime();
        item.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.False(PromotSystemManagers.IsInShowingBanner());
    }

    [Fact]
    public void A_paid_purchase_turns_the_ads_off_and_refreshes_every_sdk_component()
    {
        // Two Buyers are placed, but only the one passed to BillItem must get BuySucceeded. Both
        // are refreshed after 0.6 s, and the purchase closes all three ad switches and the banner
        // wish.
        Buyer buyer = Place<Buyer>(), other = Place<Buyer>();
        Unibiller.SetPaidForTest("pack");
        SDKManager sdk = SDKManager.Instance();
        sdk.LoadBannerAd(null);
        sdk.BillItem(buyer, "pack");
        Assert.Equal(1, buyer.bought);
        Assert.Equal(0, other.bought);
        Assert.False(sdk.isAdmobBannerOpen || sdk.isAdmobInterstitialOpen || sdk.isHouseadOpen);
        Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());
        EngineHost.RunFor(0.6f);
        Assert.Equal(1, buyer.refreshed);
        Assert.Equal(1, other.refreshed);
    }

    [Fact]
    public void A_remove_ads_product_turns_the_ads_off_even_when_purchases_keep_them()
    {
        SDKManager sdk = SDKManager.Instance();
        // With this flag off, an ordinary paid pack leaves the interstitial on. Only the offer
        // with removeAd set turns the ads off, and it then destroys itself within a frame.
        sdk.alwayCloseAllAdsAfterPurchaseSuccess = false;
        BuyCashButton pack = CoinPack("pack", 100);
        SpecialOffer offer = Place<SpecialOffer>();
        offer.key = "offer";
        offer.AddCoin = 300;
        Unibiller.SetPaidForTest("pack");
        Unibiller.SetPaidForTest("offer");
        pack.ClickBuy();
        Assert.True(sdk.isAdmobInterstitialOpen);

        offer.removeAd = true;
        offer.ClickBuy();
        EngineHost.Frame();
        Assert.False(sdk.isAdmobBannerOpen || sdk.isAdmobInterstitialOpen);
        Assert.True(offer == null);
        // Coins are expected to add up to 900, from the starting 500 plus the pack's 100 and the
        // offer's 300.
        Assert.Equal(900, Main.Sington().nowCoins);
    }

    [Fact]
    public void Restore_with_nothing_owned_fails_and_an_owned_item_is_then_granted_without_the_store()
    {
        // With nothing owned, restore must fail, leave the flag false and log the failure.
        SDKManager.Instance().RestoreTransactions();
        Assert.False(SDKManager.Instance().canRestoreFlag);
        Assert.Contains("Restore Transactions Fail", EngineHost.Log);

        Unibiller.SetPaidForTest("noads", PurchaseType.NonConsumable);
        SDKManager.Instance().RestoreTransactions();
        Buyer buyer = Place<Buyer>();
        // Billing the restored "noads" must grant it to the Buyer, while its purchase count stays
        // 1, so no second purchase is recorded.
        SDKManager.Instance().BillItem(buyer, "noads");
        Assert.Equal(1, buyer.bought);
        Assert.Equal(1, Unibiller.GetPurchaseCount(Unibiller.GetPurchasableItemById("noads")));
    }
}
