/*
 * Runs a passenger mission by overriding the MissionBaseNode lifecycle over a park area and a
 * ParkingGetOnArea pickup zone. showMission shows both and loads people. startMission hides the
 * pickup zone and binds this mission to missionTarget. giveUpMission restores the pickup zone with
 * a fixed set of people. completeMission hides the reward panel, clears the flags, refreshes the
 * phone list and removes the arrow. It also schedules the current passenger's destruction.
 */
using UnityEngine;
using DG.Tweening;

public class SendPeopleMission : MissionBaseNode
{
    public GameObject parkArea;
    public ParkingGetOnArea getOnArea;

    void Start()
    {
        // The park area stays hidden until showMission activates it.
        parkArea.gameObject.SetActive(false);
    }

    public override void showMission()
    {
        parkArea.gameObject.SetActive(true);
        getOnArea.gameObject.SetActive(true);
        getOnArea.enabled = true;
        getOnArea.loaderPeople();
    }

    public override void hideMission()
    {
        parkArea.gameObject.SetActive(false);
    }

    public override void deleteMission()
    {
        hideMission();
        getOnArea.destroyPeople();
    }

    public override void startMission()
    {
        missionTarget.targetMain.gameObject.SetActive(true);
        getOnArea.gameObject.SetActive(false);
        // missionStart is assigned before initMissionTarget so the target is set up with this
        // mission already bound.
        missionTarget.missionStart = this;
        missionTarget.initMissionTarget();
    }

    public override void initMission()
    {
        hideMission();
        iscomplete = false;

    }

    public override void giveUpMission()
    {
        parkArea.gameObject.SetActive(true);
        getOnArea.gameObject.SetActive(true);
        getOnArea.enabled = true;
        // Existing passengers are destroyed before loaderFixPeople loads the replacement set.
        getOnArea.destroyPeople();
        getOnArea.loaderFixPeople();
        missionTarget.targetMain.gameObject.SetActive(false);

        isReceived = false;
    }

    public override void completeMission()
    {
        CarParkGameRule.instanse.showGetRewardPanel(false);
            MissionControlCenter.single.doingMisson = false;
            this.isReceived = false;
            missionTarget.targetMain.gameObject.SetActive(false);
            MissionControlCenter.single.completeFreashMobile(this);
            CarParkGameRule.instanse.missionArrow.removeTarget();

           // A passenger without PasserFinalIK is left in the scene after completion.
           if (getOnArea.currentPasssager != null)
           {
              PasserFinalIK passerFinalIK = getOnArea.currentPasssager.GetComponent<PasserFinalIK>();
               if(passerFinalIK != null)
               {
                   passerFinalIK.destroy();
               }
           }

    }

}
