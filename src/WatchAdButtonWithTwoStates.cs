using UnityEngine;

/// <summary>
/// The reward panel's "watch ad" button in one of two looks: readyState while a rewarded ad is ready,
/// notReadyState otherwise (an ad is ready when the ad service has one and ads are allowed). While
/// enabled it keeps the look up to date.
/// </summary>
public class WatchAdButtonWithTwoStates : MonoBehaviour
{
    public GameObject readyState;
    public GameObject notReadyState;

    void Update()
    {
        CheckVidwoAdPreloadState();
    }

    public void CheckVidwoAdPreloadState()
    {
        bool ready = IronSourceAdsManagers.IsRewardAdReady() && AdAllowableControl.adAllowable;
        readyState.SetActive(ready);
        notReadyState.SetActive(!ready);
    }
}
