/*
 * Connects rewarded ads to a WatchAdMission. watchADClickBy3dUI asks SDKManager to play an ad if
 * one is ready, otherwise shows an info message, and closes the 3D panel either way. When the ad
 * finishes, OnRewardAdCompleted runs WatchBuyOk. WatchBuyOk completes the mission if it was
 * received, adds Reward coins and moves the car to the mission's completion point.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WatchADBehavior : SDKComponent {
    public MissionBaseNode missionNode;
    public LevelUIControl leve3dUI;
    public int Reward = 1000;
	void Start ()
    {
		
	}

    public override void OnRewardAdCompleted()
    {
        WatchBuyOk();
        base.OnRewardAdCompleted();
    }

    /// <summary>
    /// 点击3D的命令
    /// </summary>
    public void watchADClickBy3dUI()
    {
        if (SDKManager.Instance().IsRewardAdReady())
        {
            SDKManager.Instance().WatchRewardAd(this);
        }
        else
        {
            InfoWindowsCtrl.AddInfo(this.gameObject, "没有广告可用！\n请检查您的网络连接", "", true, "", "");
        }
        // The panel closes right after the request, not after the ad ends.
        close();

    }

    /// <summary>
    /// 原UI的命令
    /// </summary>
    public void wathcADClick()
    {
        InfoWindowsCtrl.AddWatchADInfo(this.gameObject, "Watch a film to get " + Reward + "?", "", "BuyYes", "WatchBuyOk", "");
    }
    /// <summary>
    /// ADall承认
    /// </summary>
    public void WatchBuyOk()
    {
        // missionNode must be a WatchAdMission; the as-cast gives null for any other type and the
        // member access then throws.
        if ((missionNode as WatchAdMission).isReceived)
        {
            (missionNode as WatchAdMission).completeMission();
        }
        // Coins are added whether or not the mission was received; the default reward is 1000.
        Main.Sington().nowCoins += Reward;
        (missionNode as WatchAdMission).moveCarToPoint();//钱加完了再说
    }
    /// <summary>
    /// 关闭看广告交互面板
    /// </summary>
    public void close()
    {
        print("close");
        // Also re-shows the rotating item's parent, restores the car camera, restarts the motor
        // and shows the game UI.
        leve3dUI.hideUI();
        (missionNode as WatchAdMission).watchADUI.gameObject.SetActive(false);
        (missionNode as WatchAdMission).rotateItem.transform.parent.gameObject.SetActive(true);
        CarParkGameRule.instanse.reverseCarCamera();
        CarParkGameRule.instanse.userCar.forceStartMotor();
        CarParkGameRule.instanse.showUI();



    }
}
