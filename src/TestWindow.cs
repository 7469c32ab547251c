/*
 * Button handlers for the menu windows. OpenHelp toggles the setting window by hand. When opening,
 * it marks the setting button active, hides the unlockbg tweens and passes callbacks that restore
 * both when the window closes. OpenGarage closes the shop and setting windows.
 */
using UnityEngine;

public class TestWindow : MonoBehaviour {
    public ClickChangeSprite settingobj;
    public GameObject Mask;
    private bool isOpen = false;
	// Use this for initialization
	void Start () {
	
	}
    public void OpenShop(GameObject but)
    {
            but.SetActive(false);
    }

    public void OpenHelp()
    {
         // GetWindow creates the window if it does not exist yet, so this check may instantiate
         // it.
         if (!GameWindowInterface.GetWindow(GameWindow.Setting).isActivate)
         {
            settingobj.ActivateState();
            eeGames.Widget.UITween.SetTweenHide("unlockbg");
            // The first callback is the close event and the second is the open event.
            GameWindowInterface.OpenWindow(GameWindow.Setting, false, ()=> {
                settingobj.NoActivateState();
                eeGames.Widget.UITween.SetTweenTarget("unlockbg");
            }, ()=> {
                eeGames.Widget.UITween.SetTweenHide("unlockbg");
                Debug.Log("关闭设置按钮");
                });
         }
         else
         {
                GameWindowInterface.CloseWindow(GameWindow.Setting);
         }
    }

    public void OpenLevelWindow()
    {

    }

    public void OpenDaily()
    {
        // toggle true makes a repeated call close the daily window. Mask is shown while that window
        // is open.
        GameWindowInterface.OpenWindow(GameWindow.DailyBonus, true, ()=> {
            Mask.SetActive(false);
        }, ()=> {
            Mask.SetActive(true);
        });
    }

    public void OpenGarage()
    {
        GameWindowInterface.CloseWindow(GameWindow.Shop);
        GameWindowInterface.CloseWindow(GameWindow.Setting);
    }
}
