using UnityEngine;

/// <summary>The garage's top bar; its daily button opens the daily bonus window.</summary>
public class TopBarW : MonoBehaviour
{
    public void OnDailyClick()
    {
        GameWindowInterface.OpenWindow(GameWindow.DailyBonus);
    }
}
