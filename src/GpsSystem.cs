/*
 * Runs the GPS time allowance and its UI. Remaining seconds and a permanent-unlock flag live in
 * PlayerPrefs, and CheckGpsState turns them into isReleaseGps, refreshes the button and tells
 * GpsControlCenter to show or hide navigation. While time remains, the freshGpsTime coroutine
 * counts down in freshTime steps and saves after each step. Coins, a rewarded ad, a once-per-day
 * grant or forceOpenGPS add seconds, and a real-money purchase makes GPS permanent; each of these
 * then calls CheckGpsState to restart the countdown and display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using eeGames.Widget;

/// <summary>
/// Gps系统的UI控制和接口设置
/// </summary>
public class GpsSystem : SDKComponent
{
    /// <summary>
    /// Seconds granted by the daily free button; buyAddTime is the amount added by coins, ads or
    /// forceOpenGPS.
    /// </summary>
    public float dailyFreeTime = 500f;
    public float buyAddTime = 300f;//5分钟 
    public int buyNeedCoins = 1000;//需要的金币  
    public float buyNeedRealMoney = 1.99f;//需要的真实钱 

    public Text coinPriceText;
    public Text purchasePriceText;
    public string key = "buyGPSKEY";

    public float freshTime = 0.1f;//GPS计时器时间精度
    public float gpsRemainTime = 0;//GPS计时器剩余时间
    public bool isReleaseGps;//是否启用GPS
    public bool isOpenGps = true; //导航是否强制开启，这里不使用！
    private bool isAlwaysGPS = false;//装备永久GPS

    public Image gpsButton;
    public Sprite gpsOpenSp;
    public Sprite gpsCloseSp;

    public int curretGpsMission = -1;
    public GpsControlCenter gpsCenter;

    /// <summary>
    /// Shown as a low-time warning while GPS is on and the remaining time is at or below
    /// gpslessTime.
    /// </summary>
    public GameObject gpsLess;  //Gps揭露了 
    public float gpslessTime = 30f; //Gps过时时间 
    public GameObject gpsTimePanel;
    public Text gpsTimeText;

    public GameObject dailyFreeButton;
    public GameObject dailyFreeButtonMask;

    public Text on;
    public Text off;

    public GameObject gpsAddTimePanelRoot;
    public System.Action complteAction;

    private string nowday = "gpsNowday";

    void Start()
    {
        if (gpsCenter == null)
        {
            gpsCenter = GpsControlCenter.single;
        }

        if (coinPriceText != null)
        {
            coinPriceText.text = buyNeedCoins.ToString();
        }

        if (purchasePriceText != null)
        {
            purchasePriceText.text = "$" + buyNeedRealMoney.ToString();
        }

        initgps();

        initDailyGPS();
        gpsAddTimePanelRoot.SetActive(false);
    }


    public void FreshGpsBtnState()
    {
        ToggleItem(on, isReleaseGps);
        ToggleItem(off, !isReleaseGps);
        gpsButton.sprite = isReleaseGps ? gpsOpenSp : gpsCloseSp;
        gpsButton.SetNativeSize();

        ToggleItem(gpsTimePanel, !isAlwaysGPS);

        if (!isAlwaysGPS)
        {
            parceToTimeText(gpsRemainTime);
        }


        ToggleItem(gpsLess, gpsRemainTime <= gpslessTime && isReleaseGps);
    }


    public void parceToTimeText(float time)
    {
        // Splits seconds into mm:ss. For example, 125.7 gives min 2 and sec 5, shown as 02:05;
        // minutes above 99 print with more digits.
        int min = (int)(time / 60f);
        int sec = (int)(time - min * 60);

        gpsTimeText.text = min.ToString("00") + ":" + sec.ToString("00");
    }

    public void initgps()
    {
        if (PlayerPrefs.GetInt("isAlwaysGPS", 0) == 0)
        {
            isAlwaysGPS = false;
        }
        else
        {
            isAlwaysGPS = true;
        }

        // If nothing is saved, the check uses the current value as its default, but the second
        // read then returns 0. A saved negative value leaves gpsRemainTime unchanged.
        if (PlayerPrefs.GetFloat("gpstime", gpsRemainTime) >= 0)
        {
            gpsRemainTime = PlayerPrefs.GetFloat("gpstime");
        }

        CheckGpsState();
    }


    public void CheckGpsState()
    {
        if (!isAlwaysGPS)
        {
            if (gpsRemainTime > 0f)
            {
                isReleaseGps = true;
                // Stopping by name first keeps a single countdown running when this is called
                // repeatedly.
                StopCoroutine("freshGpsTime");
                StartCoroutine("freshGpsTime");
            }
            else
            {
                isReleaseGps = false;
            }
        }
        else
        {
            isReleaseGps = true;
        }

        FreshGpsBtnState();
        toggleGps();
    }

    IEnumerator freshGpsTime()
    {
        while (isReleaseGps && !isAlwaysGPS)
        {
            // At zero, GPS stays on while a mission is in progress. It switches off only when no
            // mission runs, and the loop then ends because isReleaseGps is false.
            if (gpsRemainTime <= 0)
            {
                if (!MissionControlCenter.single.doingMisson)
                {
                    isReleaseGps = false;
                    toggleGps();
                    FreshGpsBtnState();
                    gpsRemainTime = 0;
                    PlayerPrefs.SetFloat("gpstime", gpsRemainTime);
                }
            }
            else
            {
                // The countdown subtracts freshTime, then waits freshTime of scaled game time, so
                // it slows or pauses with Time.timeScale. The value is clamped at 0.
                gpsRemainTime -= freshTime;

                if (gpsRemainTime <= 0)
                {
                    gpsRemainTime = 0;
                }

                PlayerPrefs.SetFloat("gpstime", gpsRemainTime);
            }
            parceToTimeText(gpsRemainTime);
            ToggleItem(gpsLess, gpsRemainTime <= gpslessTime && isReleaseGps);
            yield return new WaitForSeconds(freshTime);
        }
    }

    void toggleGps()
    {
        if (gpsCenter == null)
        {
            Debug.LogError("Error gpsCenter is null " + Time.time, gameObject);
        }
        gpsCenter.openNavigationSystem(isReleaseGps);
    }

    // 购买GPS的方式：金币
    public void clickBuyCoins()
    {
        // With too few coins, the shop panel is pushed instead and no time is added.
        if (Main.Sington().nowCoins >= buyNeedCoins) //如果当前金币足够
        {

            AnalyticsEvent.LogUnlockItemSuccessEvent("Gps", "ByCoins");
            Main.Sington().nowCoins -= buyNeedCoins;
            gpsRemainTime += buyAddTime;

            CheckGpsState();
            closeGpsPanel();
        }
        else
        {
            GoShop();
        }
    }

    private void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false);
    }

    // 购买GPS的方式：观看广告
    public void clickWatchAD()
    {
        SDKManager.Instance().WatchRewardAd(this);
    }

    // 购买GPS的方式：真实货币
    public void clickBuyRealMoney()
    {
        SDKManager.Instance().BillItem(this, key);
    }


    /// <summary>
    /// The permanent flag is saved so that initgps restores it on the next launch.
    /// </summary>
    public override void BuySucceeded()
    {
        AnalyticsEvent.LogUnlockItemSuccessEvent("Gps", "ByDollar");
        PlayerPrefs.SetInt("isAlwaysGPS", 1);
        isAlwaysGPS = true;
        CheckGpsState();
        base.BuySucceeded();

        closeGpsPanel();
    }

    public override void OnRewardAdCompleted()
    {
        AnalyticsEvent.LogUnlockItemSuccessEvent("Gps", "ByWatch Ad");
        gpsRemainTime += buyAddTime;
        CheckGpsState();

        base.OnRewardAdCompleted();

        closeGpsPanel();
    }

    public void forceOpenGPS()
    {
        gpsRemainTime += buyAddTime;
        CheckGpsState();
        UITween.HideTween("forcegpsPanel", true);

        if (complteAction != null)
        {
            complteAction();
        }
    }

    public void closeGpsPanel()
    {
        // The root is deactivated one second later. The tween id lets openGpsPanel kill this
        // pending call, so a quick reopen is not hidden.
        DOVirtual.DelayedCall(1f, () =>
        {
            gpsAddTimePanelRoot.SetActive(false);
        }).SetId("closeGpsPanel");

        UITween.HideTween("gps", true);
    }

    [ContextMenu("getday")]
    public void initDailyGPS()
    {
        // Only DayOfYear is stored, so the free grant becomes available again on any other day
        // number, including the same number in a later year.
        if (PlayerPrefs.GetInt(nowday, 0) == System.DateTime.Now.DayOfYear)
        {
            ToggleItem(dailyFreeButton, false);
            ToggleItem(dailyFreeButtonMask, true);
        }
        else
        {
            ToggleItem(dailyFreeButton, true);
            ToggleItem(dailyFreeButtonMask, false);
        }
    }

    public void freeOpenGPS()
    {
        PlayerPrefs.SetInt(nowday, System.DateTime.Now.DayOfYear);
        gpsRemainTime += dailyFreeTime;
        CheckGpsState();
        initDailyGPS();
        closeGpsPanel();
    }

    bool adstateFlag = true;

    /// <summary>
    /// With more than gpslessTime seconds left, the button toggles GPS and restarts the countdown;
    /// otherwise it opens the add-time panel.
    /// </summary>
    public void openGpsPanel()
    {
        if (gpsRemainTime > gpslessTime)
        {
            if (isReleaseGps)
            {
                isReleaseGps = false;
            }
            else
            {
                isReleaseGps = true;
            }
            FreshGpsBtnState();
            toggleGps();
            // After a switch-off, the restarted coroutine exits at once because its loop requires
            // isReleaseGps.
            StopCoroutine("freshGpsTime");
            StartCoroutine("freshGpsTime");
        }
        else
        {
            initDailyGPS();

            DOTween.Kill("closeGpsPanel");
            gpsAddTimePanelRoot.SetActive(true);
            UITween.ShowTween("gps", true);
        }
    }

    /// <summary>
    /// SetActive is called only when the state differs, and null items are ignored; the generic
    /// overload does the same for a component's GameObject.
    /// </summary>
    public void ToggleItem(GameObject item, bool active)
    {
        if (item != null && item.activeSelf != active)
        {
            item.SetActive(active);
        }
    }

    public void ToggleItem<T>(T item, bool active) where T : Component
    {
        if (item != null && item.gameObject.activeSelf != active)
        {
            item.gameObject.SetActive(active);
        }
    }
}
