/*
 * Starts a mission when the player touches its pickup point. A low-grade order starts in two
 * cases: it is already accepted and running, or nothing is running and touching it accepts it.
 * Non-people orders also trigger the pickup and hand the bike to the target's MissionGiveThing.
 * isTrigger plus deactivating this object make that a one-time start. Higher grades stop the bike,
 * move the camera to the place's 3D panel and, half a second later, open that panel and move the
 * bike to its point.
 */
using DG.Tweening;
using eeGames.Widget;
using UnityEngine;

public class MissionStartTrigger : MonoBehaviour
{
    public MissionBaseNode missionNode;
    /// <summary>
    /// Set once a low-grade order has started from this trigger; nothing in this class resets it.
    /// </summary>
    public bool isTrigger = false;

    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        var gameRule = CarParkGameRule.instanse;
        if (missionNode.missionGrade == MissionGrade.low)
        {
            if (missionNode.type != typeId.people)
            {
                //只有低级的会触发

                if (collider.gameObject.tag == "Player" && missionNode.isReceived == true && MissionControlCenter.single.doingMisson == true && !isTrigger)
                {
                    // Already accepted and running: the mission starts without going through the
                    // phone.
                    missionNode.startMission();
                    missionNode.missionGetThing.triggetMission(collider.transform, missionNode.type);

                    // Copies the bike reference from the pickup to the target's giveThing after
                    // triggetMission has run; the target's facing step reads its
                    // MotorDriverAnimator from that reference.
                    missionNode.missionTarget.giveThing.userCar = missionNode.missionGetThing.userCar;


                    gameObject.SetActive(false);
                    isTrigger = true;
                    CarParkGameRule.instanse.hideUI();
                }

                // The isTrigger check stops a second start in the same call once the branch above
                // has fired.
                if (collider.gameObject.tag == "Player" && MissionControlCenter.single.doingMisson == false && missionNode.isReceived == false && !isTrigger)
                {
                    // Nothing is running and this order is not accepted:
                    // receiveMissionFreashMobile is called before startMission.
                    MissionControlCenter.single.receiveMissionFreashMobile(missionNode);
                    missionNode.startMission();
                    missionNode.missionGetThing.triggetMission(collider.transform, missionNode.type);
                    missionNode.missionTarget.giveThing.userCar = missionNode.missionGetThing.userCar;
                    gameObject.SetActive(false);
                    isTrigger = true;
                    CarParkGameRule.instanse.hideUI();
                }
            }
            else
            {
                //只有低级的会触发

                if (collider.gameObject.tag == "Player" && missionNode.isReceived == true && MissionControlCenter.single.doingMisson == true && !isTrigger)
                {
                    // People orders skip the pickup and the giveThing hand-off; their target
                    // enables peopleGetOffPoint instead of giveThing.
                    missionNode.startMission();

                    gameObject.SetActive(false);
                    isTrigger = true;
                    CarParkGameRule.instanse.hideUI();
                }

                if (collider.gameObject.tag == "Player" && MissionControlCenter.single.doingMisson == false && missionNode.isReceived == false && !isTrigger)
                {
                    MissionControlCenter.single.receiveMissionFreashMobile(missionNode);
                    missionNode.startMission();

                    gameObject.SetActive(false);
                    isTrigger = true;
                    CarParkGameRule.instanse.hideUI();
                }
            }
        }
        else
        {
            // Higher-grade places react to every player entry; there is no isTrigger check, and
            // this object stays active.
            if(collider.gameObject.tag == "Player")
            {
                CarParkGameRule.instanse. hideUI();
                switch (missionNode.type)
                {
                    //看广告任务
                    case typeId.movie:
                        // The cast requires a movie node to be a WatchAdMission; the garage and
                        // oil cases require GoGarageMission and BuyOilMission in the same way.
                        var targetMission = (WatchAdMission)missionNode;
                        targetMission.watchADUI.gameObject.SetActive(true);
                        targetMission.rotateItem.transform.parent.gameObject.SetActive(false);
                        gameRule.userCar.GetComponent<PartyBus>().SetFirstState(false);
                        gameRule.followCamera.ChangeCameraByName("Camera1", true);
                        gameRule.userCar.forceStopMotor();
                        gameRule.userCar.GetRigid.velocity = Vector3.zero;
                        CarParkGameRule.instanse.changeCamera(targetMission.watchADUI.transform, "3DuiCamera");
                        // After 0.5 s, the panel from this object's WatchADBehavior opens and the
                        // bike moves, but only when CheckIsMutipleShow returns false.
                        DOVirtual.DelayedCall(0.5f, () =>
                        {
                            var UI = GetComponent<WatchADBehavior>().leve3dUI;
                            if (!UI.CheckIsMutipleShow())
                            {
                                UI.showUI();
                                targetMission.moveCarToPoint();
                            }
                        });
                        break;
                    //去车库任务
                    case typeId.garage:
                        var targetMission2 = (GoGarageMission)missionNode;
                        targetMission2.goGarageUI.gameObject.SetActive(true);
                        targetMission2.rotateItem.transform.parent.gameObject.SetActive(false);
                        gameRule.userCar.GetComponent<PartyBus>().SetFirstState(false);
                        gameRule.followCamera.ChangeCameraByName("Camera1", true);
                        CarParkGameRule.instanse.userCar.forceStopMotor();
                        gameRule.userCar.GetRigid.velocity = Vector3.zero;
                        CarParkGameRule.instanse.changeCamera(targetMission2.goGarageUI.transform, "3DuiCamera");
                        DOVirtual.DelayedCall(0.5f, () =>
                        {
                            var UI = GetComponent<GoGarageBehavior>().leve3dUI;
                            if (!UI.CheckIsMutipleShow())
                            {
                                UI.showUI();
                                targetMission2.moveCarToPoint();
                            }
                        });
                        break;
                    //加油任务
                    case typeId.oil:
                        // Unlike the movie and garage cases, the oil case does not switch the
                        // follow camera to Camera1 before moving to the 3D UI camera.
                        var targetMission3 = (BuyOilMission)missionNode;
                        targetMission3.buyOilUI.gameObject.SetActive(true);
                        targetMission3.rotateItem.transform.parent.gameObject.SetActive(false);
                        gameRule.userCar.GetComponent<PartyBus>().SetFirstState(false);
                        CarParkGameRule.instanse.userCar.forceStopMotor();
                        gameRule.userCar.GetRigid.velocity = Vector3.zero;
                        CarParkGameRule.instanse.changeCamera(targetMission3.buyOilUI.transform, "3DuiCamera");
                        DOVirtual.DelayedCall(0.5f, () =>
                        {

                            var UI = GetComponent<BuyOilBehavior>().leve3dUI;
                            if (!UI.CheckIsMutipleShow())
                            {
                                UI.showUI();
                                targetMission3.moveCarToPoint();
                            }
                        });break;
                }

            }
        }
    }
}
