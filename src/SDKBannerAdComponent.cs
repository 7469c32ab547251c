using UnityEngine;
using PromotSystem;

/// <summary>
/// Put on an object that wants the house banner for itself while it is active. A Special option
/// registers it with SDKManager, which then shows the promo banner and holds the banner lock for it.
/// </summary>
public class SDKBannerAdComponent : MonoBehaviour
{
    public PromotBannerOptionType promotBannerOption = PromotBannerOptionType.Normal;

    void OnEnable()
    {
        SDKManager.Instance().AddSpecialPromotBannerOptionComponent(this);
    }

    void OnDisable()
    {
        SDKManager.Instance().RemoveSpecialPromotBannerOptionComponent(this);
    }
}
