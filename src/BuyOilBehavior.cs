using UnityEngine;

/// <summary>
/// The buttons of a BuyOilMission's 3D menu, which MissionStartTrigger opens when the bike drives
/// in.
/// </summary>
public class BuyOilBehavior : MonoBehaviour
{
    public BuyOilMission missionNode;
    public LevelUIControl leve3dUI;

    /// <summary>
    /// 点击3D的命令
    /// </summary>
    public void buyOilClickBy3dUI()
    {
        OilAdder.GetSington().FillUp();
        // A received job is finished with the fill, and closes the menu itself.
        if (missionNode.isReceived)
        {
            missionNode.completeMission();
        }
        else
        {
            close();
        }
    }

    /// <summary>
    /// 关闭交互面板
    /// </summary>
    public void close()
    {
        leve3dUI.hideUI();
        missionNode.buyOilUI.SetActive(false);
        missionNode.rotateItem.transform.parent.gameObject.SetActive(true);
        CarParkGameRule.instanse.reverseCarCamera();
        CarParkGameRule.instanse.userCar.forceStartMotor();
        CarParkGameRule.instanse.showUI();
    }
}
