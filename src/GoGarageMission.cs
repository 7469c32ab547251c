using UnityEngine;

/// <summary>
/// The "go to the garage" job. Its shop opens a 3D menu (GoGarageBehavior) instead of a pickup, so
/// it has no trigger, pickup or target of its own to show or hide; finishing it pays the job and
/// loads the garage once the reward panel closes.
/// </summary>
public class GoGarageMission : MissionBaseNode
{
    public Transform compltePoint;
    public RotateMeat rotateItem;
    public GoGarageBehavior goGarage;
    public GameObject goGarageUI;

    void Start ()
    {
        goGarageUI.SetActive(false);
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
        CarParkGameRule.instanse.showGetRewardPanel(true);
        isReceived = false;
        MissionControlCenter.single.doingMisson = false;
        MissionControlCenter.single.completeFreashMobile(this);
        CarParkGameRule.instanse.missionArrow.removeTarget();
        if (completeAction != null)
        {
            completeAction();
        }
        goGarage.close();
    }

    public void moveCarToPoint()
    {
        CarParkGameRule.instanse.userCar.transform.position = compltePoint.position;
        CarParkGameRule.instanse.userCar.transform.rotation = compltePoint.rotation;
    }
}
