/*
 * Treats watching an ad as a mission. Most lifecycle overrides do nothing; giving up only clears
 * isReceived. Start turns the whole object off when ads are not allowed, gives rotateItem its
 * click distance and hides the ad panel. completeMission clears the flags, refreshes the phone
 * list, removes the arrow, runs completeAction and closes the panel through watchAD.
 */
using UnityEngine;

public class WatchAdMission : MissionBaseNode
{
    public Transform compltePoint;
    public RotateMeat rotateItem;
    public WatchADBehavior watchAD;
    public GameObject watchADUI;
    [Header("任务点与玩家的可点击距离")]public float distanceToPlayer = 50.0f;
    void Start ()
    {
        if(!AdAllowableControl.adAllowable)
        {
            // Start keeps running after the deactivation, so the distance and panel are still set
            // this frame.
            this.gameObject.SetActive(false);
        }
        // With the default of 50, the item is clickable within 50 units of the player.
        rotateItem.distance = distanceToPlayer;
        hideWatchADUI();
    }

    public void hideWatchADUI()
    {
        watchADUI.gameObject.SetActive(false);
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

    public override void startMission()
    {
    }

    public override void initMission()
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
        CarParkGameRule.instanse.missionArrow.removeTarget();//箭头指向

        // completeAction is optional; a null action is skipped.
        if(completeAction != null)
        {
            completeAction();
        }

        watchAD.close();
    }

    public void moveCarToPoint()
    {
        // Sets the transform directly, placing the car exactly at the completion point's position
        // and rotation.
        CarParkGameRule.instanse.userCar.transform.position = compltePoint.position;
        CarParkGameRule.instanse.userCar.transform.rotation = compltePoint.rotation;
    }
}
