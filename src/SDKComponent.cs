using UnityEngine;

/// <summary>
/// Base of every component that buys through SDKManager.BillItem or asks SDKManager.WatchRewardAd
/// for a reward; SDKManager answers it through these methods. Subclasses override the ones they use.
/// </summary>
public class SDKComponent : MonoBehaviour
{
    /// <summary>
    /// Called by SDKManager.OnBuy when the purchase this component started went through.
    /// </summary>
    public virtual void BuySucceeded()
    {
    }

    /// <summary>
    /// Called by SDKManager.WatchRewardAdComplete when the reward ad this component asked for was
    /// watched to the end.
    /// </summary>
    public virtual void OnRewardAdCompleted()
    {
    }

    /// <summary>
    /// Called on every SDKComponent half a second after any purchase, so each can show the new state.
    /// </summary>
    public virtual void FreashData()
    {
    }
}
