/*
 * Career mode button that is always unlocked and starts play directly by loading the ingame scene.
 */
using UnityEngine;

public class ModeSelect_Career : ModeSelectBaseButton
{
    public ModeSelect_Career()
      : base()
    {
    }

    public override bool isUnlock
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

    public override void PlayMode()
    {
        base.PlayMode();
        ModeInfo.GetSington().IsInFreeMode = false;
        ModeInfo.GetSington().IsInLevelMode = false;
        // The preference is set to 1 on the first entry, and later calls leave it unchanged.
        if (PlayerPrefs.GetInt("isFirstEnterGame", 0) == 0)
            PlayerPrefs.SetInt("isFirstEnterGame", 1);
        Loading.LoadScene("ingame", "Loading");
    }
}
