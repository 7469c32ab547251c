using UnityEngine;
using System;

/// <summary>
/// The "watch an ad" option of an unlock popup. The click hands this button to availableActionButton,
/// which starts the reward ad for it; finishWatchAdAction runs once the ad was watched.
/// </summary>
public class RewardWatchAdButton : SDKComponent
{
    public Action<RewardWatchAdButton> availableActionButton;
    public Action finishWatchAdAction;

    public void OnWatchAd()
    {
        availableActionButton(this);
    }

    public override void OnRewardAdCompleted()
    {
        finishWatchAdAction();
    }
}
