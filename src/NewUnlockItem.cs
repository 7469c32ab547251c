/*
 * Sets up an unlock row either for a money price plus an ad-watch option, or for a money price
 * plus a real-money purchase, and shows or hides the named UITween animations that belong to each
 * option.
 */
using UnityEngine;
using UnityEngine.UI;
using eeGames.Widget;
using System;
using DG.Tweening;
using SimpleJSON;

public class NewUnlockItem : MonoBehaviour
{
	public Text MoneyText;
	public RewardWatchAdButton watchbutton;
	public RealMoneyBuyButton realmoneybutton;
	public Action buyAction;
	public string UIAnimationName="ItemUnlock";
	public string RealUIAnimationName="RealBuy";
	public void BuyItem()
	{
		// Requires SetMoneyButton or SetRealMoneyButton to have been called first to assign
		// buyAction.
		buyAction.Invoke();
	}
	public void SetMoneyButton(string money, Action buyevent,Action  watchevent)
	{
		MoneyText.text = money;
		buyAction = buyevent;
		// The ad button first calls OnWatchVideo to start a rewarded ad through SDKManager;
		// watchevent is the action that runs once the ad has been watched.
		watchbutton.availableActionButton = OnWatchVideo;
		watchbutton.finishWatchAdAction = watchevent;
		UITween.SetTweenTarget(UIAnimationName);
		UITween.SetTweenShow(RealUIAnimationName);
	}
	void OnWatchVideo(RewardWatchAdButton target)
	{
		SDKManager.Instance().WatchRewardAd(target);
	}
	public void SetRealMoneyButton(string money,string key,string realmoney,Action buyevent,Action realbuy)
	{
		MoneyText.text = money;
		buyAction = buyevent;
		realmoneybutton.SetButtonInfo(realmoney, key, realbuy);
		UITween.SetTweenTarget(UIAnimationName);
		UITween.SetTweenTarget(RealUIAnimationName);

	}
	public void HideButton()
	{
		UITween.SetTweenHide(UIAnimationName);
		UITween.SetTweenHide(RealUIAnimationName);
	}
}
