using UnityEngine;

/// <summary>
/// The banner ad follows this object: it is shown while the object is active and hidden while it is not.
/// </summary>
public class BannerToggler : MonoBehaviour {
    void OnEnable() {
        SDKManager.Instance().ShowBannerAd();
    }

    void OnDisable() {
        SDKManager.Instance().HideBannerAd();
    }
}
