/*
 * Runs the phone icon that opens and closes the mobile mission panel. Start loops a fill animation
 * on the hidden message badge and schedules the panel's deactivation one second later, tagged
 * "closeMobile". openMobile kills that tag so a pending close cannot hide a freshly opened panel.
 * Opening also zeroes TimeManager.scale when setTimeScale is on and points GPS navigation at the
 * mobile map. It then centres on the player or the first mission button and, after 0.1 s,
 * broadcasts "freshBtnState". Closing restores the scale, schedules the same tagged deactivation,
 * switches navigation back to the in-game map, hides the badge and refreshes the mission info
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using eeGames.Widget;

public class MobileIcon : MonoBehaviour {
    public Image mobileIcon;
    public Image message;
    public MissionMobileSystem mobileSystem;
    public GpsSystem gpsSystem;
    public GuideSystem guideSystem;
    public GameObject mobilePanelRoot;

    //info
    public Text distance;
    public Text reward;
    public Text missionInfo;
    public bool setTimeScale = true;
	void Start () {
        // Fills toward 1 over 1.8 s and loops forever; the tween keeps running while the badge
        // object is inactive.
        message.DOFillAmount(1, 1.8f).SetLoops(-1);
        message.gameObject.SetActive(false);

        if (gpsSystem == null)
        {
            gpsSystem = FindObjectOfType<GpsSystem>();
        }
        // With ignoreTimeScale false this delay follows Unity's time scale, unlike the one in
        // closeMobile.
        DOVirtual.DelayedCall(1, () => {
            mobilePanelRoot.SetActive(false);
        }, false).SetId("closeMobile");
    }

    public void shake()
    {
        // An icon hidden in the hierarchy shows no badge and does not vibrate.
        if (this.gameObject.activeInHierarchy == false)
        {
            return;
        }
        message.gameObject.SetActive(true);
        // A punch still running is completed first, so the new one starts from the rest pose.
        mobileIcon.transform.DOKill(true);
        // Rotates by -30 degrees on Z over 2 s with 10 vibrations and full elasticity.
        mobileIcon.transform.DOPunchRotation(new Vector3(0, 0, -30), 2, 10, 1);
        Handheld.Vibrate();
    }

    public void noMessage()
    {
        message.gameObject.SetActive(false);
    }

    public void openMobile()
    {

        // Opening is refused while the player's car cannot be controlled, unless the current guide
        // step says to ignore car control.
        if (!CarParkGameRule.instanse.userCar.canControl && !guideSystem.IngoreCarControlInNowGuide())
        {
            return;
        }
        if (setTimeScale)
        {
            TimeManager.scale = 0;
        }
        GpsControlCenter gps = GpsControlCenter.single;
        // Killing without completing drops the pending deactivation without running its callback.
        DOTween.Kill("closeMobile", false);
        mobilePanelRoot.SetActive(true);
        UITween.ShowTween("MobilePanel", true);
        gps.changeNavigationMap(MapControlCenter.single.mobileMap);
        // With no mission buttons the map centres on the player; otherwise the first button is
        // clicked only if CheckAutoSelectMissionButton approves it.
        if(mobileSystem.mobileButtons.Count==0)
        {
            MapControlCenter.single.autoDragPlayerPosition();
        }
        else
        {
            if(mobileSystem.CheckAutoSelectMissionButton(mobileSystem.mobileButtons[0]))
            mobileSystem.mobileButtons[0].clickChange();
        }
        // Ignores Unity's time scale, so the refresh still fires 0.1 s later; every
        // MobileMissionButton registered in InitMissionButton receives it.
        DOVirtual.DelayedCall(0.1f, () => {

            NotificationCenter.DefaultCenter.PostNotification(this, "freshBtnState");
        },true);
    }

    public void closeMobile()
    {
        if (setTimeScale)
        {
            TimeManager.scale = 1;
        }
        MapControlCenter mapControlCenter = MapControlCenter.single;
        GpsControlCenter gps = GpsControlCenter.single;
        UITween.HideTween("MobilePanel", true);
        // The panel stays active for one second so the hide tween can play, and the tag lets
        // openMobile cancel this.
        DOVirtual.DelayedCall(1, () => {
           mobilePanelRoot.SetActive(false);
        }, true).SetId("closeMobile");
        gps.changeNavigationMap(mapControlCenter.ingameMap);
        noMessage();

        freshMissionInfoPanel();
    }

    public void freshMissionInfoPanel()
    {
        if(MissionControlCenter.single.currentMission != null)
        {
            MissionBaseNode mission = MissionControlCenter.single.currentMission;
            this.distance.text = mission.missionDistance+"0米";
            this.reward.text = mission.missionReward+"";
            // A mission type that matches no branch leaves missionInfo showing its previous text.
            if(mission.type == typeId.movie)
            {
                missionInfo.text = "去看一场电影";
            }
            else if (mission.type == typeId.garage)
            {
                missionInfo.text = "前往车库";
            }
            else if (mission.type == typeId.oil)
            {
                missionInfo.text = "前往加油站";
            }
            else if (mission.type == typeId.backgoods)
            {
                missionInfo.text = "外卖递送";
            }
            else if (mission.type == typeId.dahezi)
            {
                missionInfo.text = "快件递送";
            }
            else if (mission.type == typeId.food)
            {
                missionInfo.text = "外卖递送";
            }
            else if (mission.type == typeId.gift)
            {
                missionInfo.text = "快件递送";
            }
            else if (mission.type == typeId.newspaper)
            {
                missionInfo.text = "报纸配送";
            }
            else if (mission.type == typeId.people)
            {
                missionInfo.text = "接送乘客";
            }
            else if (mission.type == typeId.pisa)
            {
                missionInfo.text = "披萨递送";
            }
            else if (mission.type == typeId.post)
            {
                missionInfo.text = "快件递送 ";
            }

            UITween.ShowTween("MissionPanel", true);
        }
        else
        {
            // With no current mission the info panel is hidden instead of filled.
            UITween.HideTween("MissionPanel", true);
        }
    }

}
