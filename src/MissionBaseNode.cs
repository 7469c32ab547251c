/*
 * Holds the data and progress of one mission start point and the steps of its life: offered,
 * started, given up, deleted or completed. GetExData registers distance, reward, name, id, grade,
 * type and mobileInfo with the EasyPrefabExData base. SetExData lets the base apply the list, then
 * parses the two enum fields from their stored strings. Visibility means switching the trigger and
 * missionGetThing objects together. isReceived, iscomplete and trigger.isTrigger carry progress.
 * completeMission resets this node, then notifies MissionControlCenter, GpsControlCenter and
 * CarParkGameRule before running completeAction.
 */
using UnityEngine;

public class MissionBaseNode : EasyPrefabExData
{
    [Header("完成任务所获取的奖励")]
    public int missionReward;

    [Header("任务名称或者是商家名字")]
    public string missionName;

    [Header("每个任务赋予id提高后期程序运算效率,每个id是唯一的")]
    public int id;

    [Header("此任务映射到地图上的点")]
    public MapPoint mappingMapPoint;

    public MissionTargetNode missionTarget;
    public MissionStartTrigger trigger;
    public Sprite missionIcon;

    [Header("此任务是否被玩家接受成为正在执行的任务")]
    public bool isReceived;

    public bool iscomplete;

    [Header("任务所送物品的名字")]
    public string mobileInfo;

    [Header("任务所送物体的目标人物的名字")]
    public string mobileName;

    public MissionGetThing missionGetThing;

    [Header("任务的等级")]
    public MissionGrade missionGrade;

    [GameDataEditor.ReadOnly]
    public TrafficNavigationPath path;

    //任务计算的距离,在GPSsystem中计算距离返回值
    public int missionDistance = 2000;
    [Header("店家的种类")]
    public typeId type;

    public System.Action completeAction; // 任务完成时执行的回调

    void Start ()
    {
        // Only low-grade missions start hidden. MissionControlCenter shows them again when it
        // sends them to the phone.
        if (missionGrade == MissionGrade.low)
        {
            hideMission ();
        }
    }

    public override void GetExData ()
    {
        base.GetExData ();
        RegisterValue (missionDistance, "missionDistance");
        RegisterValue (missionReward, "missionReward");
        RegisterValue (missionName, "missionName");
        RegisterValue (id, "id");
        RegisterValue (missionGrade, "missionGrade");
        RegisterValue (type, "type");

        RegisterValue (mobileInfo, "mobileInfo");
    }

    public override void SetExData (System.Collections.Generic.List<EasyPrefabsStringData> list)
    {
        base.SetExData (list);
        // Both loops scan the whole list. If a name appears more than once, the last entry wins.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Name == "missionGrade")
            {
                missionGrade = GetEnumValue<MissionGrade> (list[i].value);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Name == "type")
            {
                type = GetEnumValue<typeId> (list[i].value);
            }
        }
    }

    //反映到地图上，头顶上的图标
    public virtual void hideMission ()
    {
        trigger.gameObject.SetActive (false);
        missionGetThing.gameObject.SetActive (false);
    }

    public virtual void deleteMission ()
    {
        hideMission ();
    }

    public virtual void showMission ()
    {
        trigger.gameObject.SetActive (true);
        missionGetThing.gameObject.SetActive (true);
    }

    public virtual void initMission ()
    {
        hideMission ();
        iscomplete = false;
        trigger.isTrigger = false;
        print ("initmission:" + type.ToString ());
    }

    /// <summary>
    /// Returns the node to an offered but unaccepted state. The trigger is reactivated, the target
    /// is hidden, and the carried bag, picked item and target people are destroyed. This needs
    /// CarParkGameRule.instanse with a user car that has a PartyBus.
    /// </summary>
    public virtual void giveUpMission ()
    {
        trigger.gameObject.SetActive (true);
        if (missionTarget != null)
            missionTarget.targetMain.SetActive (false);
        trigger.isTrigger = false;
        isReceived = false;
        CarParkGameRule.instanse.userCar.GetComponent<PartyBus> ().bagloader.destroyBag ();
        missionGetThing.destroyItem ();
        if (missionTarget != null)
            missionTarget.giveThing.destroyPeople ();
    }

    //反映到gps上，三个小人出现
    public virtual void startMission ()
    {
        // Only low-grade missions use a MissionTargetNode. The target is linked back to this node
        // before initMissionTarget runs.
        if (missionGrade == MissionGrade.low)
        {
            missionTarget.targetMain.SetActive (true);
            missionTarget.missionStart = this;
            missionTarget.initMissionTarget ();
        }

    }

    //反映到任务处理流程上
    public virtual void completeMission ()
    {
        // Clearing doingMisson lets the sendMessage coroutine in MissionControlCenter offer
        // missions again.
        MissionControlCenter.single.doingMisson = false;
        isReceived = false;

        trigger.isTrigger = false;

        // The target, if any, is switched off before the reference is cleared; after this,
        // missionTarget is null until a new target is assigned.
        if (missionTarget != null)
            missionTarget.targetMain.SetActive (false);

        missionTarget = null;

        CarParkGameRule.instanse.showGetRewardPanel (false);
        MissionControlCenter.single.completeFreashMobile (this);
        GpsControlCenter.single.deletenavigationPath (GpsControlCenter.single.currentNavigationPath);
        missionGetThing.destroyItem ();

        CarParkGameRule.instanse.missionArrow.removeTarget ();
        CarParkGameRule.instanse.showUI ();
        // completeAction runs last, after the phone, GPS path, item, arrow and UI have been reset.
        if (completeAction != null)
        {
            completeAction();
        }
        print ("completemission:" + type.ToString ());
    }

    public string GetMissionNodeInfoStr()
    {
        // For example, type movie, id 7 and name Shop give "movie:7:Shop".
        return type + ":" + id + ":" + missionName;
    }
}
