/*
 * Offers a mission while the bike's CarMainTrigger is inside the zone and withdraws it on exit. In
 * free or level mode only the spinning-item animation is toggled, and during level send-missions
 * nothing happens. Oil offers need fuel at or below half.
 */
using UnityEngine;

public class MissionTrigger : MonoBehaviour
{
    public MissionBaseNode missionNode;
    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!CarParkGameRule.instanse.hasLevelSendMissions && collider.name == "CarMainTrigger")
        {
            if(!CarParkGameRule.instanse.isInFreeMode && !CarParkGameRule.instanse.isInLevelMode)
            {
                if(missionNode.type == typeId.oil)
                {
                    var tempOilPresent = OilAdder.GetSington().OilPesent();
                    // Example: at 60 percent fuel the error is logged and the method returns
                    // before the item starts spinning; at 50 percent the offer goes through.
                    if(tempOilPresent > 50)
                    {
                        UnityEngine.Debug.LogError("Oil State Mission require oil less than 50% now is " + tempOilPresent+" --> "+Time.time,missionNode.gameObject);
                        //未接取到订单
                        return;
                    }

                }
                MissionControlCenter.single.addMission(missionNode);
            }
                //播放罐子的动画
            switch (missionNode.type)
            {
                //看广告任务
                case typeId.movie:
                    // Movie, garage and oil places spin their item while the bike is inside; each
                    // cast requires the matching mission subclass.
                    var targetMission = (WatchAdMission)missionNode;
                    targetMission.rotateItem.isRun = true;
                    break;
                //去车库任务
                case typeId.garage:
                    var targetMission2 = (GoGarageMission)missionNode;
                    targetMission2.rotateItem.isRun = true;
                    break;
                //加油任务
                case typeId.oil:
                    var targetMission3 = (BuyOilMission)missionNode;
                    targetMission3.rotateItem.isRun = true;
                    break;

            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (!CarParkGameRule.instanse.hasLevelSendMissions && collider.name == "CarMainTrigger")
        {
            if (!CarParkGameRule.instanse.isInFreeMode && !CarParkGameRule.instanse.isInLevelMode)
            {
                // Exit has no fuel check, so an oil offer refused on entry is still passed to
                // removeMission.
                MissionControlCenter.single.removeMission(missionNode);
            }

            //播放罐子的动画
            switch (missionNode.type)
            {
                //看广告任务
                case typeId.movie:
                    var targetMission = (WatchAdMission)missionNode;
                    targetMission.rotateItem.isRun = false;
                    break;
                //去车库任务
                case typeId.garage:
                    var targetMission2 = (GoGarageMission)missionNode;
                    targetMission2.rotateItem.isRun = false;
                    break;
                //加油任务
                case typeId.oil:
                    var targetMission3 = (BuyOilMission)missionNode;
                    targetMission3.rotateItem.isRun = false;
                    break;

            }
        }
    }
}
