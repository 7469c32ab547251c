// Stand-in for the publisher SDK's page settings (PublisherInfos: publisher, Twitter and Facebook pages;
// AppInfos: this game's rate page). Opening a page writes a log line.
using System;
using UnityEngine;

[Serializable]
public class PublisherInfos
{
    public void GoToPublisherPage() { Debug.Log("PublisherInfos: open publisher page"); }
    public void OpenTwitterWebsite() { Debug.Log("PublisherInfos: open Twitter page"); }
    public void OpenFacebookWebsite() { Debug.Log("PublisherInfos: open Facebook page"); }
}

[Serializable]
public class AppInfos
{
    /// <summary>Set once the player was sent to the rate page, so the game stops asking.</summary>
    public bool IsRatemeDisabled { get; private set; }

    public void ShowGameRatePage()
    {
        IsRatemeDisabled = true;
        Debug.Log("AppInfos: open rate page");
    }

    public void ResetRateme() { IsRatemeDisabled = false; }
}
