/*
 * Opens the remove-ads purchase panel when the button is released. When interstitial ads are
 * already off, Start tints the button grey once and releases are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using eeGames.Widget;
using UnityEngine.UI;

public class RemoveAdButton : MonoBehaviour, IPointerUpHandler
{
    private void Start()
    {
        if (SDKManager.Instance().isAdmobInterstitialOpen == false)
        {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (SDKManager.Instance().isAdmobInterstitialOpen == false)
            return;

        // Before pushing the panel, TimeManager.scale is set back to 1. Afterwards,
        // "SetAllUnchoosed" is posted.
        TimeManager.scale = 1;
        WidgetManager.Instance.Push(WidgetName.PurchaseRemoveAdPanel, true, false, false, false);
        NotificationCenter.DefaultCenter.PostNotification(this, "SetAllUnchoosed");
    }
}
