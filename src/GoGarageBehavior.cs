using UnityEngine;

/// <summary>
/// The buttons of a GoGarageMission's 3D menu, which MissionStartTrigger opens when the bike drives
/// in.
/// </summary>
public class GoGarageBehavior : MonoBehaviour
{
    public GoGarageMission missionNode;
    public LevelUIControl leve3dUI;

    /// <summary>
    /// 点击3D的命令
    /// </summary>
    public void goGarageClickBy3dUI()
    {
        // A received job is finished first; its reward panel loads the garage when it closes.
        if (missionNode.isReceived)
        {
            missionNode.completeMission();
        }
        else
        {
            CarParkGameRule.instanse.OnLevelSelect();
        }
    }

    /// <summary>
    /// 关闭交互面板
    /// </summary>
    public void close()
    {
        leve3dUI.hideUI();
        missionNode.goGarageUI.SetActive(false);
        missionNode.rotateItem.transform.parent.gameObject.SetActive(true);
        CarParkGameRule.instanse.reverseCarCamera();
        CarParkGameRule.instanse.userCar.forceStartMotor();
        CarParkGameRule.instanse.showUI();
    }
}
