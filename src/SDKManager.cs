/*
 * Acts as one persistent hub for ads, in-app purchases, house promotion and publisher links,
 * wrapping IronSourceAdsManagers, PromotSystemManagers, Unibiller and the PublisherInfos/AppInfos
 * objects. Awake keeps only the first instance, loads the persisted ad on/off flags, hooks
 * Unibiller events and makes sure the ad, purchase and promotion managers exist. Every frame,
 * Update counts down the interstitial cooldown and decides whether the house banner should stand
 * in for the IronSource banner. A purchase goes through BillItem, then the Unibiller completion
 * event, then OnBuy, which may switch off all ads, tells the waiting SDKComponent and later
 * refreshes every SDKComponent. An interstitial request must pass the cooldown, the allowable and
 * the enable checks, and it may be swapped for another ready ad type.
 */
using System;
using DG.Tweening;
using PromotSystem;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Passed as autoDetectAdStateAndChangeType by the shorter ShowInterstitialAds overload; when
    /// true, DetectTargetAdType may replace the requested type with one that is ready.
    /// </summary>
    public bool showHouseAdWhileNoInterstitialAds = false;
    public PublisherInfos publisherInfos;
	public AppInfos appInfos;    
    /// <summary>
    /// Set by Awake or lazily by Instance(); Awake destroys any later copy so this stays the single
    /// live manager.
    /// </summary>
    static SDKManager instance;

    /// <summary>
    /// Read by CheckAdState: when true and TotalPurchaseCount() is above zero, all three ad kinds
    /// are switched off persistently and the banner is hidden.
    /// </summary>
    public bool alwayCloseAllAdsAfterPurchaseSuccess = true;
	/// <summary>
	/// These three defaults act only as fallbacks; InitAd replaces them with the PlayerPrefs values
	/// when the keys exist.
	/// </summary>
	public bool isAdmobBannerOpen = true;
	public bool isAdmobInterstitialOpen = true;
    public bool isHouseadOpen = true;

    /// <summary>
    /// Minimum gap between interstitials, enforced only when a caller passes checkIntervalLimit; a
    /// shown ad resets the countdown below to this value.
    /// </summary>
    public float interstitialAdIntervalLimit = 240f;     //Seconds
    /// <summary>
    /// A positive value blocks gated interstitials. Update stops lowering it once it drops below
    /// -interstitialAdIntervalLimit, so with 240 it comes to rest just under -240 instead of
    /// falling forever.
    /// </summary>
    public float interstitialAdIntervalLimitLeft = 240f;    //Seconds
    public enum InterstitialAdsType
    {
        InterstitialHouseAd,
        InterstitialAd,
        FullScreenInterstitialHouseAd
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it gives the object
    /// the same name that Instance() gives to a created manager.
    /// </summary>
    public void Reset()
    {
        gameObject.name = typeof(SDKManager).ToString();
    }
    void Awake()
    {
        // A duplicate is destroyed and returns before any init, so the Unibiller event handlers
        // are never subscribed twice.
        if (instance != null && instance != this)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);   

        // The ad flags are loaded first, so every later reader sees the persisted values rather
        // than the inspector defaults.
        InitAd();
        InitGoogleAnalytics();
        InitBill();  
        CheckRequireItems();


    }

    void Start()
    {
        // CheckAdState runs half a second after Start. Invoke looks the method up by its string
        // name, so renaming it breaks this call without a compile error.
        Invoke("CheckAdState", 0.5f);
    }

    void Update()
    {
        // Unscaled time keeps the cooldown running while timeScale is zero. Example: after a show,
        // Left is 240, it reaches 0 after 240 real seconds and then keeps falling to about -240.
        if (interstitialAdIntervalLimitLeft >= -interstitialAdIntervalLimit)
        {
            interstitialAdIntervalLimitLeft -= Time.unscaledDeltaTime;
        }

        // Runs every frame with the current special banner object, which may be null.
        CheckPromotBannerState(specialPromotBannerOptionBanenr);
    }

    /// <summary>
    /// Decides whether the house (promo) banner should show. This needs banners and house ads
    /// enabled and IronSource wanting a banner. While IronSource is still loading, the promo banner
    /// fills the slot. Otherwise, with a special item and a ready promo banner, it claims the lock
    /// if nobody holds it, or shows only if the lock is waiting on this item; a promo banner that
    /// is not ready releases the item's lock. With no special item and nothing loading, the promo
    /// banner is hidden.
    /// </summary>
    private static void CheckPromotBannerState(GameObject specialitem)
    {
        bool isWantShowBannerFlag = false;
        if (Instance().isAdmobBannerOpen && Instance().isHouseadOpen && IronSourceAdsManagers.IsWantShowShowBanner())
        {
            if (IronSourceAdsManagers.IsWaitingLoadingBanner())
            {
                isWantShowBannerFlag = true;
            }
            else if (specialitem != null)
            {
                if (PromotSystemManagers.Instance().IsPromotBannerReady())
                {
                    bool isHasSpecifyPromotBannerItemsFlag = IronSourceAdsManagers.HasLockByItems();

                    if (!isHasSpecifyPromotBannerItemsFlag || (isHasSpecifyPromotBannerItemsFlag && IronSourceAdsManagers.IsWaitingBySpecialItem(specialitem)))
                    {
                        if (!isHasSpecifyPromotBannerItemsFlag)
                        {
                            LockBanner(specialitem);
                        }

                        isWantShowBannerFlag = true;
                    }
                }
                else
                {
                    UnLockBanner(specialitem);
                }
            }
        }

        if (isWantShowBannerFlag)
        {
            // CheckBannerOptions runs first and updates the shared preBannerShowOptions in place.
            // ShowBannerAd is called again only when the options changed or nothing is showing,
            // which avoids re-showing on every frame.
            if (!CheckBannerOptions(IronSourceAdsManagers.preBannerPosition, IronSourceAdsManagers.preBannerSize,
                    ref PromotSystemManagers.preBannerShowOptions) || !PromotSystemManagers.IsInShowingBanner())
            {
                PromotSystemManagers.Instance().ShowBannerAd();
            }
        }
        else
        {
            if (PromotSystemManagers.IsInShowingBanner())
            {
                PromotSystemManagers.Instance().HideBannerAd();
            }
        }
    }

    /// <summary>
    /// Maps IronSource TOP to OnTop and any other position to OnBottom, and SMART_BANNER to
    /// SmartBanner and any other size to StandardBanner. Each mismatch is written back through ref
    /// and makes the result false. Example: stored OnTop/SmartBanner against BOTTOM/BANNER
    /// overwrites both fields and returns false.
    /// </summary>
    static bool CheckBannerOptions(IronSourceBannerPosition ironSourceBannnerPosition,
        IronSourceBannerSize ironSourceBannerSize, ref PromotBannerShowOptions promotBannerOption)
    {
        bool resultFlag = true;
        PromotBannerPosition promotBannerPosition = ironSourceBannnerPosition == IronSourceBannerPosition.TOP
            ? PromotBannerPosition.OnTop
            : PromotBannerPosition.OnBottom;
        if (promotBannerOption.Position != promotBannerPosition)
        {
            promotBannerOption.Position = promotBannerPosition;
            resultFlag = false;
        }

        PromotBannerType promotBannerType = ironSourceBannerSize == IronSourceBannerSize.SMART_BANNER
            ? PromotBannerType.SmartBanner
            : PromotBannerType.StandardBanner;
        if (promotBannerOption.Size != promotBannerType)
        {
            promotBannerOption.Size = promotBannerType;
            resultFlag = false;
        }

        return resultFlag;
    }


	/// <summary>
	/// Called from Start and from OnBuy, so a purchase made in any session keeps ads off whenever
	/// the flag is on.
	/// </summary>
	void CheckAdState()
	{
		Debug.Log("Check Ad State : "  + alwayCloseAllAdsAfterPurchaseSuccess + " --> " + Time.time);
		if (alwayCloseAllAdsAfterPurchaseSuccess && TotalPurchaseCount() > 0)
		{
			CloseAdMobeBannerAllTheTime();
			CloseAdMobeInterstitialAllTheTime();
			CloseHouseAdAllTheTime();
			HideBannerAd();
		}
	}
		
	void InitGoogleAnalytics()
	{
		
	}
	/// <summary>
	/// The cached restore flag is loaded before the handlers are attached. Every completed
	/// purchase, whatever the item, runs OnBuy.
	/// </summary>
	void InitBill()
	{		
		InitCanRestoreFlag();
		Unibiller.onPurchaseComplete += item => OnBuy();
		Unibiller.onTransactionsRestored += onTransactionsRestoredEvent;
	}

    /// <summary>
    /// The target is stored before purchasing so OnBuy can report back. A non-consumable that is
    /// already owned skips the store and succeeds at once through OnBuy.
    /// </summary>
    public  void BillItem(SDKComponent target, string id)
    {
        purchaseResultMessTarget = target;
        
        if (!CheckRestoreItem(id))
        {
            Unibiller.initiatePurchase(id, "");
        }
        else
        {
            OnBuy();
        }
    }

    /// <summary>
    /// Returns true only when restore is allowed (the persisted flag, or any editor run), the item
    /// exists, it is NonConsumable and its purchase count is above zero. Consumables always give
    /// false, and restoreAction runs only on a true result.
    /// </summary>
    public bool CheckRestoreItem(string id, Action<string> restoreAction = null)
    {
        bool checkResultFlag = false;
        if (canRestoreFlag || Application.isEditor)
        {
            PurchasableItem info = Unibiller.GetPurchasableItemById(id);
            if (info != null && info.PurchaseType == PurchaseType.NonConsumable)
            {
                if (Unibiller.GetPurchaseCount(info) > 0)
                {
                    Debug.LogError(id + " has purchse before. receipt:" + info.receipt + " --> canRestoreFlag:" +
                                   canRestoreFlag + " --> Time " + Time.realtimeSinceStartup);
                    checkResultFlag = true;
                }
            }
        }

        

        if (checkResultFlag && restoreAction != null)
        {
            restoreAction(id);
        }
        
        return checkResultFlag;
    }

    /// <summary>
    /// Holds the caller of the latest BillItem only; a newer call overwrites it, and a completion
    /// with no target logs an error.
    /// </summary>
    SDKComponent purchaseResultMessTarget;
	/// <summary>
	/// CheckAdState runs first so ads are already off when the component reacts. The refresh is
	/// delayed 0.5 s with ignoreTimeScale true, so it still fires while the game is paused.
	/// </summary>
	public void  OnBuy()
	{
        CheckAdState();
        if (purchaseResultMessTarget != null)
        {
            purchaseResultMessTarget.BuySucceeded();
        }
        else
        {
            Debug.LogError("Null Error purchaseResultMessTarget" + Time.time);
        }
        DOVirtual.DelayedCall(0.5f, () => FreashSDKComponents(), true);
	}

    private bool _canRestore = false;
    /// <summary>
    /// The setter writes PlayerPrefs only when the value changes. InitCanRestoreFlag sets the
    /// backing field directly, so loading never writes back.
    /// </summary>
    public bool canRestoreFlag
    {
        get
        {
            return _canRestore;
        }
        private set
        {
            if (_canRestore != value)
            {
                _canRestore = value;
                PlayerPrefs.SetInt("CanRestorePurchaseItem", _canRestore ? 1 : 0);
            }
        }
    }

    public void InitCanRestoreFlag()
    {
        _canRestore = PlayerPrefs.GetInt("CanRestorePurchaseItem", 0) == 1 ? true : false;
    }

    #region TEST除錯用Function


    /// <summary>
    /// Sums Unibiller.GetPurchaseCount over all items and logs one line per item with the total in
    /// front. Example: two items bought once and zero times give 1.
    /// </summary>
    public int TotalPurchaseCount()
    {

        PurchasableItem[] items = Unibiller.AllPurchasableItems;
        int nCount = 0;
        int nSingleCount = 0;
        string myLog = "";
        for (int i = 0; i < items.Length; i++)
        {
            nSingleCount = Unibiller.GetPurchaseCount(items[i]);
            nCount += nSingleCount;
            myLog += "id : " + items[i].Id + ", Count : " + nSingleCount + " \n";


        }

        myLog = "Total Purchase Count : " + nCount + "\n" + myLog;
        Debug.Log(myLog);
        return nCount;
    }


    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    /// <summary>
    /// Success sets the persisted restore flag and shows a tip; failure only logs and leaves the
    /// flag as it was.
    /// </summary>
    public void onTransactionsRestoredEvent(bool result)
    {
        if (result)
        {
            canRestoreFlag = result;
            MessageBox.ShowTip("Restore Purchase success!","OK",null);
            Debug.Log("Can Be Restore items");
        }            
        else
        {
            Debug.Log("Restore Transactions Fail");
        }            
    }

    #endregion



    #region Interface For Caller

    //檢查影片廣告是否可顯示
    public bool IsInterstitialAdReady()
    {
        return IronSourceAdsManagers.IsInterstitialAdReady();
    }

    /// <summary>
    /// House-ad readiness is also gated by isHouseadOpen, so closed house ads always report not
    /// ready.
    /// </summary>
    public bool IsInterstitialHouseAdReady()
    {
        return isHouseadOpen && PromotSystemManagers.Instance().IsPromotInterstitialReady();
    }

    public bool IsFullScreenInterstitialHouseAdReady()
    {
        return isHouseadOpen && PromotSystemManagers.Instance().IsPromotFullScreenInterstitialReady();
    }

    //檢查Banner廣告是否可顯示
    public bool IsBannerAdReady()
    {
        return IronSourceAdsManagers.IsBannerAdReady();
    }

    public bool IsBannerAdReady(BannerShowOptions options)
    {
        return IronSourceAdsManagers.IsBannerAdReady(options);
    }

    /// <summary>
    /// Unlike interstitial readiness, reward readiness also requires
    /// AdAllowableControl.adAllowable.
    /// </summary>
    public bool IsRewardAdReady()
    {
        return IronSourceAdsManagers.IsRewardAdReady() && AdAllowableControl.adAllowable;
    }


    /// <summary>
    /// The two Instance() calls are made only for their side effects, and their results are
    /// discarded. The Unibill prefab is loaded from Resources only when Unibiller is not
    /// initialised and no UnibillDemo is in the scene.
    /// </summary>
    public void CheckRequireItems()
    {
        IronSourceAdsManagers.Instance();
        
        if (!Unibiller.Initialised && FindObjectOfType<UnibillDemo>()==null)
        {
            Instantiate(Resources.Load("Unibill"));
        }

        PromotSystemManagers.Instance();
    }
    #endregion
    #region Public Function

    /// <summary>
    /// A stored value of 0 means off and any other value means on; the current field value is the
    /// default when a key is missing.
    /// </summary>
    void InitAd()
    {
        isAdmobBannerOpen = PlayerPrefs.GetInt("IsBannerOpen", isAdmobBannerOpen ? 1 : 0) == 0 ? false : true;
        isAdmobInterstitialOpen = PlayerPrefs.GetInt("IsInterstitialOpen", isAdmobInterstitialOpen ? 1 : 0) == 0 ? false : true;
        isHouseadOpen = PlayerPrefs.GetInt("IsHouseAdOpen", isHouseadOpen ? 1 : 0) == 0 ? false : true;

    }

    /// <summary>
    /// Each Close/Open pair persists its flag, so the choice survives restarts through InitAd.
    /// </summary>
    public void CloseAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsBannerOpen", 0);
        Debug.Log(GetType().ToString() + " - CloseAdMobeBannerAllTheTime() Fired");
        isAdmobBannerOpen = false;
    }

    public void OpenAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsBannerOpen", 1);
        Debug.Log(GetType().ToString() + " - OpenAdMobeBannerAllTheTime() Fired");
        isAdmobBannerOpen = true;
    }

    public void CloseAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsInterstitialOpen", 0);
        Debug.Log(GetType().ToString() + " - CloseAdMobeInterstitialAllTheTime() Fired");
        isAdmobInterstitialOpen = false;
    }

    public void OpenAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsInterstitialOpen", 1);
        Debug.Log(GetType().ToString() + " - OpenAdMobeInterstitialAllTheTime() Fired");
        isAdmobInterstitialOpen = true;
    }

    public void CloseHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsHouseAdOpen", 0);
        Debug.Log(GetType().ToString() + " - CloseHouseAdAllTheTime() Fired");
        isHouseadOpen = false;
    }

    public void OpenHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsHouseAdOpen", 1);
        Debug.Log(GetType().ToString() + " - OpenHouseAdAllTheTime() Fired");
        isHouseadOpen = true;
    }

	/// <summary>
	/// Calls FreashData on every SDKComponent that FindObjectsOfType returns, which by default
	/// covers only active objects.
	/// </summary>
	public void FreashSDKComponents()
	{
		SDKComponent[] allComponents = FindObjectsOfType<SDKComponent>();
        foreach (var component in allComponents)
        {
            component.FreashData();
        }
	}

    public void ShowInterstitialAds(InterstitialAdsType adType, bool checkIntervalLimit = false)
    {
        // Uses showHouseAdWhileNoInterstitialAds as the auto-detect switch.
        ShowInterstitialAds(adType, showHouseAdWhileNoInterstitialAds, checkIntervalLimit);

    }

    /// <summary>
    /// Checks run in this order: the cooldown (only if requested), adAllowable, then
    /// isAdmobInterstitialOpen. The show call is made even when the chosen ad is not ready. With
    /// auto-detect, isShowAdFlag means any type was ready; without it, only the chosen type counts.
    /// The cooldown restarts only when that flag is true.
    /// </summary>
    public void ShowInterstitialAds(InterstitialAdsType adType, bool autoDetectAdStateAndChangeType, bool checkIntervalLimit)
    {
        if (checkIntervalLimit && interstitialAdIntervalLimitLeft > 0)
        {
            Debug.Log("ShowInterstitialAds limit by adIntervalLimit " + interstitialAdIntervalLimit +
                      " adIntervalLimitLeft : " + interstitialAdIntervalLimitLeft + " -> " + Time.time);
            return;
        }
        if (!AdAllowableControl.adAllowable)
            return;
        Debug.Log($"ShowInterstitialAds : {isAdmobInterstitialOpen} --> ad type :{adType}, interstital Ad State: {IsInterstitialAdReady()}, autoDetectAdStateAndChangeType:{autoDetectAdStateAndChangeType} -> IntervalLimitLeft:{interstitialAdIntervalLimitLeft} --> Time : {Time.time}");
        if (isAdmobInterstitialOpen)
        {
            bool isShowAdFlag = false;
            if (autoDetectAdStateAndChangeType)
            {
                adType = DetectTargetAdType(adType, ref isShowAdFlag);
            }
            
            if (adType == InterstitialAdsType.InterstitialAd)
            {
                if(!autoDetectAdStateAndChangeType)
                    isShowAdFlag = IsInterstitialAdReady();
                IronSourceAdsManagers.Instance().ShowInterstitialAds();
            }
                
            else if(adType == InterstitialAdsType.InterstitialHouseAd || adType == InterstitialAdsType.FullScreenInterstitialHouseAd)
            {
                if (isHouseadOpen && PromotSystemManagers.Instance().enablePromot)
                {
                    if (adType == InterstitialAdsType.InterstitialHouseAd)
                    {
                        if(!autoDetectAdStateAndChangeType)
                            isShowAdFlag = IsInterstitialHouseAdReady();
                        PromotSystemManagers.Instance().ShowInterstitialAds();
                    }
                    else if (adType == InterstitialAdsType.FullScreenInterstitialHouseAd)
                    {
                        if(!autoDetectAdStateAndChangeType)
                            isShowAdFlag = IsFullScreenInterstitialHouseAdReady();
                        PromotSystemManagers.Instance().ShowFullScreenInterstitialAds();
                    }                    
                }
            }

            if (isShowAdFlag)
            {
                interstitialAdIntervalLimitLeft = interstitialAdIntervalLimit;
            }
        }

    }

    /// <summary>
    /// A requested type that is not ready falls back in a fixed order: InterstitialAd tries house,
    /// then full-screen house; house tries full-screen, then InterstitialAd; full-screen tries
    /// house, then InterstitialAd. adReadyFlag is true if any type is ready.
    /// </summary>
    InterstitialAdsType DetectTargetAdType(InterstitialAdsType sourceAdType, ref bool adReadyFlag)
    {
        InterstitialAdsType targetAdType = sourceAdType;

        var interstitialAdReady = IsInterstitialAdReady();
        var houseAdReady = IsInterstitialHouseAdReady();
        var fullScreenHouseAdReady = IsFullScreenInterstitialHouseAdReady();
        adReadyFlag = interstitialAdReady || houseAdReady ||  fullScreenHouseAdReady;

        if (sourceAdType == InterstitialAdsType.InterstitialAd && interstitialAdReady == false)
        {
            if (houseAdReady == true)
                targetAdType = InterstitialAdsType.InterstitialHouseAd;
            else if(fullScreenHouseAdReady == true)
                targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
        }
        else if(sourceAdType == InterstitialAdsType.InterstitialHouseAd && houseAdReady == false)
        {
            if (fullScreenHouseAdReady == true)
                targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
            else if (interstitialAdReady == true)
                targetAdType = InterstitialAdsType.InterstitialAd;
        }
        else if (sourceAdType == InterstitialAdsType.FullScreenInterstitialHouseAd && fullScreenHouseAdReady == false)
        {
            if (houseAdReady == true)
                targetAdType = InterstitialAdsType.InterstitialHouseAd;
            else if (interstitialAdReady == true)
                targetAdType = InterstitialAdsType.InterstitialAd;
        }

        if (targetAdType == InterstitialAdsType.FullScreenInterstitialHouseAd || targetAdType == InterstitialAdsType.InterstitialHouseAd)
        {
            // Range(0, 100) gives 0 to 99, so <= 50 matches 51 values. A house-ad result switches
            // to the other house type 51% of the time when that type is ready. Example: roll 30,
            // target full-screen and house ready gives InterstitialHouseAd.
            int randomV = UnityEngine.Random.Range(0, 100);
            if (randomV <= 50)
            {
                if ( targetAdType == InterstitialAdsType.FullScreenInterstitialHouseAd && houseAdReady == true)
                    targetAdType = InterstitialAdsType.InterstitialHouseAd;
                else if(targetAdType == InterstitialAdsType.InterstitialHouseAd && fullScreenHouseAdReady == true)
                    targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
            }
        }
        Debug.Log($"DetectTargetAdType: Ad State {interstitialAdReady}, {houseAdReady}, {fullScreenHouseAdReady}, SourceType{sourceAdType}, TargetType {targetAdType} -- -> Time : {Time.time}");
        return targetAdType;
    }

    /// <summary>
    /// Returns false without assigning sprite or link.
    /// </summary>
    public static bool GetPreLoadInterstitialAdsInfo(ref Sprite sprite, ref string link)
    {
        return false;
    }
    #endregion

    #region Banners

    SDKBannerAdComponent preSDKBannerAdComponent;
    /// <summary>
    /// Holds the GameObject of the latest registered component whose option is not Normal; it is
    /// passed to CheckPromotBannerState every frame, and a later registration replaces it.
    /// </summary>
    GameObject specialPromotBannerOptionBanenr;
    /// <summary>
    /// Components with the Normal option are ignored here.
    /// </summary>
    public void AddSpecialPromotBannerOptionComponent( SDKBannerAdComponent target)
    {
        Debug.Log($"AddSpecialPromotBannerOption {target.promotBannerOption} --> Pre Special{(specialPromotBannerOptionBanenr != null ? specialPromotBannerOptionBanenr.gameObject.name : " null")} --> Time {Time.time}");
        if (target.promotBannerOption != PromotBannerOptionType.Normal)
        {
            specialPromotBannerOptionBanenr = target.gameObject;
        }
    }

    /// <summary>
    /// Acts only when target is the current special item, releasing its IronSource lock before
    /// clearing the reference.
    /// </summary>
    public void RemoveSpecialPromotBannerOptionComponent( SDKBannerAdComponent target)
    {
        Debug.Log($"RemoveSpecialPromotBannerOption {target.promotBannerOption} --> Pre Special{(specialPromotBannerOptionBanenr != null ? specialPromotBannerOptionBanenr.gameObject.name : " null")} --> Time {Time.time}");
        if(specialPromotBannerOptionBanenr != null && specialPromotBannerOptionBanenr == target.gameObject)
        {
            UnLockBanner(specialPromotBannerOptionBanenr);
            specialPromotBannerOptionBanenr = null;
        }
    }

    /// <summary>
    /// Both load and show are skipped when banners are closed or ads are not allowable.
    /// </summary>
    public void LoadBannerAd(BannerShowOptions options, bool hide = false)
    {
        Debug.Log($"LoadBannerAd : {isAdmobBannerOpen} --> Hide : {hide} --> Time :{Time.time}");
        if (isAdmobBannerOpen && AdAllowableControl.adAllowable)
        {            
            IronSourceAdsManagers.Instance().LoadBanner(options, hide);          
        }
    }

    public void ShowBannerAd(BannerShowOptions options = null)
    {
        Debug.Log("ShowBanner : " + isAdmobBannerOpen + "--> Time :" + Time.time);
        if (isAdmobBannerOpen && AdAllowableControl.adAllowable)
        {            
            IronSourceAdsManagers.Instance().ShowBannerAd(options);
        }
    }

    /// <summary>
    /// Not gated by the enable flags, so a banner can still be hidden after ads are switched off.
    /// </summary>
    public void HideBannerAd()
    {   
        Debug.Log("HideBannerAd : " + "--> Time :" + Time.time);
        if (IronSourceAdsManagers.Instance() != null)
        {
            IronSourceAdsManagers.Instance().HideBannerAd();
        }
    }

    public void DestroyBannerAd()
    {
        Debug.Log("DestroyBannerAd : " + "--> Time :" + Time.time);
        IronSourceAdsManagers.Instance().DestroyBannerAd();
    }

    /// <summary>
    /// Hides the promo banner after locking. In CheckPromotBannerState the same pass then shows it
    /// again, because it is no longer showing.
    /// </summary>
    public static void LockBanner(GameObject item)
    {
       
        IronSourceAdsManagers.LockBanner(item);
        PromotSystemManagers.Instance().HideBannerAd();
    }

    public static void UnLockBanner(GameObject item)
    {
        IronSourceAdsManagers.UnLockBanner(item);
    }

    /// <summary>
    /// The target is overwritten by each call, and WatchRewardAdComplete reports to whichever
    /// target was stored last.
    /// </summary>
    public void WatchRewardAd(SDKComponent target)
    {
        rewardResultMessTarget = target;
        IronSourceAdsManagers.Instance().ShowRewardAd(WatchRewardAdComplete);
    }

    SDKComponent rewardResultMessTarget;
    public void WatchRewardAdComplete()
    {        
        if (rewardResultMessTarget != null)
        {
            rewardResultMessTarget.OnRewardAdCompleted();
        }
        else
        {
            Debug.LogError("Null Error rewardResultMessTarget" + Time.time);
        }
    }

    /// <summary>
    /// Cleared once a manager has been found or created, so creation from Resources happens at most
    /// once per run.
    /// </summary>
    static bool firstInit = true;
    /// <summary>
    /// Lookup order is the cached instance, then FindObjectOfType, then creation on the first call
    /// only: the Resources prefab named after the type, or a bare GameObject. After firstInit is
    /// cleared, a missing manager makes this return null.
    /// </summary>
    public static SDKManager Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<SDKManager>();
            if(instance != null)
                firstInit = false;
        }
        if (instance == null && firstInit)
        {
            firstInit = false;
            SDKManager prefab = Resources.Load<SDKManager>(typeof(SDKManager).ToString());
            if (prefab != null)
            {
                instance = Instantiate(prefab);
            }
            else
            {
                GameObject obj = new GameObject();
                obj.AddComponent<SDKManager>();
                instance = obj.GetComponent<SDKManager>();
            }
            instance.name = typeof(SDKManager).Name;
            return instance;
        }
        return instance;
    }

    /// <summary>
    /// Does nothing unless ads are allowable. It logs the keyword to analytics, then opens the
    /// publisher page when asked or when promotion is disabled, and the promo game list otherwise.
    /// </summary>
    public void OpenMoreGames(bool publisherPageFlag, string keyWrod = "")
    {	
		if(!AdAllowableControl.adAllowable)
			return;

        AnalyticsEvent.LogEvent(keyWrod + " Click OpenMoreGames  Button --> Publish Page ? " +  publisherPageFlag);

        if(publisherPageFlag || !PromotSystemManagers.Instance().enablePromot)
        {
            GoToPublisherPage();
        }
        else
        {
            OpenGameList();
        }
    }

    public void OpenGameList()
    {
        Debug.Log("OpenGameList");
        if (PromotSystemManagers.Instance().enablePromot)
        {
            PromotSystemManagers.Instance().OpenPromotMoreGames(false);
        }
    }

    /// <summary>
    /// Uses the promo publisher view only when promotion is enabled and account_url is set;
    /// otherwise it falls back to PublisherInfos.
    /// </summary>
    void GoToPublisherPage()
    {
        if (    !string.IsNullOrEmpty(PromotSystemManagers.Instance().promotFlag.account_url) &&
                PromotSystemManagers.Instance().enablePromot)
        {
            PromotSystemManagers.Instance().OpenPromotMoreGames(true);
        }
        else
        {
            publisherInfos.GoToPublisherPage();
        }
    }

    public void OpenTwitter()
    {
        AnalyticsEvent.LogEvent("OpenTwitterWebsite");
        publisherInfos.OpenTwitterWebsite();
    }

    public void OpenFacebook()
    {
        AnalyticsEvent.LogEvent("OpenFacebookWebsite");
        publisherInfos.OpenFacebookWebsite();
    }

    /// <summary>
    /// Prefers the promo market page whenever game_url is set, without checking enablePromot, and
    /// otherwise uses appInfos.
    /// </summary>
    public void ShowGameRatePage()
    {
    	if (!AdAllowableControl.adAllowable)
    		return;

        AnalyticsEvent.LogEvent("ShowGameRatePage");

        if (!string.IsNullOrEmpty(PromotSystemManagers.Instance().promotFlag.game_url))
        {
            PromotSystemManagers.Instance().OpenGameMarketPage();
        }
        else
        {
            appInfos.ShowGameRatePage();
        }
    }

	/// <summary>
	/// Both rate-me helpers pass straight through to appInfos.
	/// </summary>
	public bool IsRatemeDisabled()
	{
		return appInfos.IsRatemeDisabled;
	}

	public void ResetRateme()
	{
		appInfos.ResetRateme();
	}

    #endregion
}
