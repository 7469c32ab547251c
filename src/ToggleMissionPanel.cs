/*
 * Flips a mission panel button between two states: each click swaps the button sprite, shows or
 * hides the "missionOpenIcon" tween, inverts isopen, and resizes the image to the new sprite.
 */
using UnityEngine;

public class ToggleMissionPanel : MonoBehaviour
{

    public UnityEngine.UI.Image openBtn;

    public Sprite opensp;

    public Sprite closesp;

    public    bool           isopen = true;
    // Use this for initialization
    void Start()
    {

    }

    public void clickOpenBtn()
    {
        if (isopen)
        {
            openBtn.sprite = closesp;
            eeGames.Widget.UITween.ShowTween("missionOpenIcon", true );
            isopen = false;
        }
        else
        {
            openBtn.sprite = opensp;
            eeGames.Widget.UITween.HideTween("missionOpenIcon", true );
            isopen = true;
        }
        openBtn.SetNativeSize();


    }
}
