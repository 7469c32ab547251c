using UnityEngine;

/// <summary>
/// The "buy fuel" job, offered at half a tank or less (MissionTrigger). Its station opens a 3D menu
/// (BuyOilBehavior) instead of a pickup, so it has no trigger, pickup or target of its own to show
/// or hide; the menu fills the tank and finishing the job pays it.
/// </summary>
public class BuyOilMission : MissionBaseNode
{
    public Transform compltePoint;
    public RotateMeat rotateItem;
    public BuyOilBehavior buyOil;
    public GameObject buyOilUI;

    void Start ()
    {
        buyOilUI.SetActive(false);
    }

    public override void deleteMission()
    {
    }

    public override void showMission()
    {
    }

    public override void hideMission()
    {
    }

    public override void giveUpMission()
    {
        isReceived = false;
    }

    public override void completeMission()
    {
        CarParkGameRule.instanse.showGetRewardPanel(false);
        isReceived = false;
        MissionControlCenter.single.doingMisson = false;
        MissionControlCenter.single.completeFreashMobile(this);
        CarParkGameRule.instanse.missionArrow.removeTarget();
        if (completeAction != null)
        {
            completeAction();
        }
        buyOil.close();
    }

    public void moveCarToPoint()
    {
        CarParkGameRule.instanse.userCar.transform.position = compltePoint.position;
        CarParkGameRule.instanse.userCar.transform.rotation = compltePoint.rotation;
    }
}
