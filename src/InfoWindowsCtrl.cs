using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message window (Resources/InfoWindow) opened over the game. Its buttons answer the object that
/// opened it by sending it the method names given; an empty name sends nothing. The watch-ad
/// window asks first: yes shows a rewarded ad, and okMethod is sent once the ad was watched.
/// </summary>
public class InfoWindowsCtrl : SDKComponent
{
    public Text titleText;
    public Text infoText;
    public GameObject cancelButton;

    private GameObject target;
    private string yesMethod;
    private string okMethod;
    private string cancelMethod;
    private bool watchAD;

    /// <param name="onlyOk">Shows the OK button alone.</param>
    public static void AddInfo(GameObject target, string info, string title, bool onlyOk, string okMethod, string cancelMethod)
    {
        InfoWindowsCtrl window = Open(target, info, title, okMethod, cancelMethod);
        window.cancelButton.SetActive(!onlyOk);
    }

    public static void AddWatchADInfo(GameObject target, string info, string title, string yesMethod, string okMethod, string cancelMethod)
    {
        InfoWindowsCtrl window = Open(target, info, title, okMethod, cancelMethod);
        window.yesMethod = yesMethod;
        window.watchAD = true;
    }

    private static InfoWindowsCtrl Open(GameObject target, string info, string title, string okMethod, string cancelMethod)
    {
        InfoWindowsCtrl window = Instantiate(Resources.Load<InfoWindowsCtrl>("InfoWindow"));
        window.titleText.text = title;
        window.infoText.text = info;
        window.target = target;
        window.okMethod = okMethod;
        window.cancelMethod = cancelMethod;
        return window;
    }

    public void OnOk()
    {
        if (watchAD)
        {
            // Kept (hidden) until the ad ends, since the ad answers this component.
            gameObject.SetActive(false);
            Send(yesMethod);
            SDKManager.Instance().WatchRewardAd(this);
            return;
        }
        Destroy(gameObject);
        Send(okMethod);
    }

    public void OnCancel()
    {
        Destroy(gameObject);
        Send(cancelMethod);
    }

    public override void OnRewardAdCompleted()
    {
        Destroy(gameObject);
        Send(okMethod);
    }

    private void Send(string method)
    {
        // The opener need not have every method it names (WatchADBehavior has no "BuyYes").
        if (method != "")
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }
}
