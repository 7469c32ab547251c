/*
 * A singleton that drives offering, accepting, giving up, deleting and completing missions. It
 * keeps three lists: the pool of available missions (missionList), the missions offered on the
 * phone (mobileMissionList), and the delivery targets. Awake sets single and loads the saved
 * completion count. Outside level mode, Start picks a spawn point when the FirstEnterInGame pref
 * is 1 or in free mode. StartSendMissionMessage then starts the sendMessage coroutine, which
 * periodically offers a random, non-duplicate mission while there is room. Each offer sets a
 * target and reward through randomGiveMissionTarget before handing the node to mobileSystem. The
 * spawn point index and the completion count persist in PlayerPrefs.
 */
using DG.Tweening;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionControlCenter : MonoBehaviour
{

    public List<MissionBaseNode> missionList;
    public List<MissionBaseNode> mobileMissionList;
    public List<MissionTargetNode> missionTargetList;

    public int garageMissionStartLmitCount = 4;
    /// <summary>
    /// Counts missions sent by the coroutine, up to garageMissionStartLmitCount. Garage missions
    /// are held back until this count reaches the limit.
    /// </summary>
    private int garageMissionStartCurrentCount = 0;
    public GoGarageMission[] garageMissionList;

    public bool doingMisson;

    [GameDataEditor.ReadOnly]
    public MissionBaseNode preSelectMission;
    public MissionBaseNode currentMission;

    public static MissionControlCenter single;
    public MissionMobileSystem mobileSystem;
    public List<Sprite> missionIconList;

    /// <summary>
    /// The wait in seconds between coroutine passes, whether or not a pass sent anything.
    /// </summary>
    public float perSendMessageTime = 120f;

    public List<CarSpawnPoint> carSpawnPointList = new List<CarSpawnPoint>();

    public GameObject spawnPoints;

    [Header("正常任务奖励计算(  最低奖励 + （ 任务距离/基础范围）取值（1-3之间） * 任务奖励系数)")]
    [Header("任务奖励系数")]
    public int missionFixFactor = 2500;

    [Header("任务最低奖励")]
    public int missionMinReward = 1000;

    [Header("任务基础奖励")]
    public int missionBaseReward = 1000;

    [Header("获得任务的基础范围")]
    public int baseDistance = 150;

    [Header("特殊任务基础奖励--看广告")]
    public int missionSpecialReward = 7000;

    /// <summary>
    /// This limits the phone list for the coroutine and the ad-mission sender. The fixed-send
    /// methods add without checking it.
    /// </summary>
    public int maxMissionNum = 4;

    public int totalMissionCount = 0;

    /// <summary>
    /// Set only in Start when a spawn point is chosen. StartSendMissionMessage starts the coroutine
    /// only if it is true.
    /// </summary>
    private bool needSendMessageFlag = false;

    /// <summary>
    /// Stays false until StartSendMissionMessage runs. Until then, addMission never sends a mission
    /// by itself.
    /// </summary>
    private bool initedMissionList = false;

    void Awake ()
    {
        single = this;
        spawnPoints.SetActive (false);
        // The inspector value of the field is the fallback when no count has been saved.
        totalMissionCount = PlayerPrefs.GetInt ("totalMissionCount", totalMissionCount);
    }

    void Start ()
    {
        // Both lists are recreated here, so contents set in the inspector are discarded.
        // addMission fills the pool at run time.
        missionList = new List<MissionBaseNode> ();
        mobileMissionList = new List<MissionBaseNode> ();

        if (!ModeInfo.GetSington().IsInLevelMode)
        {
            // 当是第一次进入游戏时
            if (PlayerPrefs.GetInt ("FirstEnterInGame", 0) == 1 || ModeInfo.GetSington().IsInFreeMode)
            {
                spawnPoints.SetActive (true);
                needSendMessageFlag = true;
                getSpawnPoint ();
            }
        }
    }

    public void StartSendMissionMessage ()
    {
        if (needSendMessageFlag)
        {
            // The coroutine is started by name, so the string must match the method sendMessage.
            StartCoroutine ("sendMessage");
        }

        initedMissionList = true;
    }

    public void getSpawnPoint ()
    {
        int index = PlayerPrefs.GetInt ("CarSpawnPointIndex", -1);
        // -1 means no index was saved, and a random point is picked. With 5 points,
        // Random.Range(0, 5) gives 0..4 because the int upper bound is exclusive. A saved index is
        // used as it stands, so it must still fall inside carSpawnPointList.
        if (index == -1)
        {
            index = Random.Range (0, carSpawnPointList.Count);
        }
      
        CarParkGameRule.instanse.spawnPoint = carSpawnPointList[index];
        carSpawnPointList[index].init ();
    }

    public static void SaveSpawnPointIndex ()
    {
        // Does nothing when single or the user car is missing. An empty spawn list yields -1,
        // which getSpawnPoint later reads as no saved index.
        if (single != null && CarParkGameRule.instanse.userCar != null)
        {
            int index = single.GetNearstSpawnPointIndex (CarParkGameRule.instanse.userCar.transform.position);
            SaveSpawnPointIndex (index);
        }
    }

    public static void SaveSpawnPointIndex(int taragetIndex)
    {
        Debug.Log("SetNearstSpawnPointIndex : " + taragetIndex);
        PlayerPrefs.SetInt("CarSpawnPointIndex", taragetIndex);
    }

    public int GetNearstSpawnPointIndex(Vector3 carPosition)
    {
        int nearstIndex = -1;
        float minDis = float.MaxValue;

        Vector3 posDis = Vector3.zero;
        for (int i = 0; i < carSpawnPointList.Count; i++)
        {
            posDis = carPosition - carSpawnPointList[i].transform.position;
            // Height is ignored, so only horizontal distance counts. Because the comparison is
            // strict, a tie keeps the earlier index.
            posDis.y = 0;
            if (posDis.magnitude < minDis)
            {
                nearstIndex = i;
                minDis = posDis.magnitude;
            }
        }

        return nearstIndex;
    }

    public void initMissionIcons ()
    {
        MissionBaseNode[] missions = FindObjectsOfType<MissionBaseNode> ();
        for (int i = 0; i < missions.Length; i++)
        {
            // The enum's integer value is the icon index, so missionIconList must follow the
            // typeId order and cover every value used.
            missions[i].missionIcon = missionIconList[(int)missions[i].type];
        }
        // FindObjectsOfType returns only active objects, so inactive nodes get no icon and are not
        // counted.
        MapControlCenter.single.MaxMissionNum = missions.Length;
    }

    public void initgarageMissions ()
    {
        // As with the icons, garage missions on inactive objects are not collected, and
        // toggleGarageMissions cannot reach them.
        garageMissionList = FindObjectsOfType<GoGarageMission> ();
        if (ModeInfo.GetSington().IsInLevelMode)
        {
            toggleGarageMissions (false);
        }
    }

    public void toggleGarageMissions (bool isshow)
    {
        for (int i = 0; i < garageMissionList.Length; i++)
        {
            garageMissionList[i].gameObject.SetActive (isshow);
        }

    }

    public void sendMessageInGuide (MissionBaseNode missionNode, string targetName = "", int fixreward = 0)
    {
        sendFixMissionMessage(missionNode, targetName, fixreward);
    }

    /// <summary>
    /// 发送看广告任务
    /// </summary>
    public void sendFixWatchADMissionMessage()
    {
        // Nothing is sent when ads are not allowed.
        if (!AdAllowableControl.adAllowable)
        {
            return;
        }

        // Only sent when the phone has room and holds no ad mission yet; an ad mission already in
        // missionList is reused before adding a random one.
        if (mobileMissionList.Count < maxMissionNum && !mobileMissionList.Exists(m => m.type == typeId.movie))
        {
            // 优先检测已在missionList队列的看广告任务
            for (int i = 0; i < missionList.Count; i++)
            {
                if (missionList[i].type == typeId.movie)
                {
                    sendFixMissionMessage(missionList[i]);
                    return;
                }
            }

            // A random WatchAdMission from the scene joins the pool and is sent. If the scene has
            // none, nothing happens.
            WatchAdMission[] WatchAdMissions = FindObjectsOfType<WatchAdMission>();
            if (WatchAdMissions.Length > 0)
            {
                int index = Random.Range(0, WatchAdMissions.Length);
                missionList.Add(WatchAdMissions[index]);
                sendFixMissionMessage(WatchAdMissions[index]);
            }
        }
    }

    /// <summary>
    /// 发送随机任务
    /// </summary>
    /// <param name="missionNode"></param>
    public void sendFixMissionMessage (MissionBaseNode missionNode)
    {
        // Adds to the phone without checking maxMissionNum or duplicates. The target and reward
        // are set before mobileSystem receives the node.
        mobileMissionList.Add(missionNode);
        randomGiveMissionTarget(missionNode);
        mobileSystem.receiveMessage(missionNode);
        if (missionNode.missionGrade == MissionGrade.low)
        {
            missionNode.showMission();
        }
    }

    /// <summary>
    /// 自动新手任务发送
    /// </summary>
    /// <param name="missionNode"></param>
    /// <param name="targetName"></param>
    /// <param name="fixReward"></param>
    public void sendFixMissionMessage (MissionBaseNode missionNode, string targetName, int fixReward = 0)
    {
        mobileMissionList.Add(missionNode);


        // An empty name falls back to a random target. Otherwise every target with that name is
        // linked and priced, so the last match wins if names repeat.
        if (targetName == string.Empty)
        {
            randomGiveMissionTarget(missionNode);
        }
        else
        {
            bool gotTarget = false;

            for (int i = 0; i < missionTargetList.Count; i++)
            {
                if (missionTargetList[i].targetName == targetName)
                {
                    gotTarget = true;
                    missionNode.missionTarget = missionTargetList[i];
                    missionTargetList[i].missionStart = missionNode;
                    float navigationDistance = GpsControlCenter.single.getNavigationDistance(missionNode.transform, missionTargetList[i].transform);
                    missionNode.missionReward = calculateMissionReward(navigationDistance);
                    missionNode.missionDistance = (int)navigationDistance;
                }
            }

            if (gotTarget == false)
            {
                Debug.LogError(missionNode.GetMissionNodeInfoStr() +  " -> Can't Not Find TargetNode :" + targetName + " --> Time " + Time.realtimeSinceStartup, missionNode.gameObject);
            }
        }

        // A non-zero fixReward replaces the distance-based reward. Passing 0 keeps that reward.
        if (fixReward != 0)
        {
            missionNode.missionReward = fixReward;
        }

        if (mobileSystem == null)
        {
            Debug.LogError("Error Null mobileSystem " + Time.time, gameObject);
        }

        mobileSystem.receiveMessage(missionNode);

        if (missionNode.missionGrade == MissionGrade.low)
        {
            missionNode.showMission();
        }
    }
    IEnumerator sendMessage ()
    {
        // Loops for the life of the component, waiting perSendMessageTime once per pass. Nothing
        // is offered while a mission is in progress, while the pool is empty, or while the phone
        // holds maxMissionNum missions.
        while (true)
        {
            if (!doingMisson)
            {
                if (missionList.Count > 0)
                {
                    if (mobileMissionList.Count < maxMissionNum)
                    {
                        MissionBaseNode missionNode; 
                        // Draws random pool entries until one is not already on the phone. Each
                        // repeat is removed from the pool, so the loop ends on the first
                        // non-repeat or when the pool is empty.
                        while (true)
                        {
                            int rd = Random.Range (0, missionList.Count);
                            MissionGrade grade = missionList[rd].missionGrade;
                            missionNode = missionList[rd];
                            bool isSpecialMission = false;
                            if (grade == MissionGrade.high || grade == MissionGrade.medium)
                            {
                                isSpecialMission = true;
                            }

                            // For high and medium grades, any offered mission of the same grade
                            // and type counts as a repeat. For low grade, the id must match too.
                            if (findRepeatMission(grade, missionNode.type, missionNode.id, isSpecialMission) == true)
                            {
                                missionList.Remove(missionNode);
                                if (missionList.Count == 0)
                                    break;
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // 走到这说明任务还在
                        if (missionList.Count > 0)
                        {
                            // 以下情况不发送
                            // 1. 看广告的任务但广告不可用
                            if (missionNode.type == typeId.movie && SDKManager.Instance().IsRewardAdReady() == false)
                            {
                            }// 2. 车行任务在已发送任务数达到开启数量前不发送
                            else if (missionNode.type == typeId.garage && garageMissionStartCurrentCount < garageMissionStartLmitCount)
                            {
                                // A skipped ad or garage mission stays in missionList and can be
                                // drawn again on a later pass.
                                Debug.LogError("Garage Mission Limit : " + garageMissionStartCurrentCount  + " -> Target Count " + garageMissionStartLmitCount);
                            }
                            else
                            {
                                // 可以发送的情况
                                if (garageMissionStartCurrentCount < garageMissionStartLmitCount)
                                {
                                    // With the limit at 4, the first four sends raise the count to
                                    // 4, and garage missions can be sent from then on.
                                    garageMissionStartCurrentCount++;
                                }

                                mobileMissionList.Add(missionNode);
                                randomGiveMissionTarget(missionNode);
                                mobileSystem.receiveMessage(missionNode);
                                if (missionNode.missionGrade == MissionGrade.low)
                                {
                                    missionNode.showMission();
                                }

                            }
                        }
                        // The continue skips the wait at the bottom of the loop, so each pass
                        // waits only once.
                        yield return new WaitForSeconds(perSendMessageTime);
                        continue;
                    }

                }
            }
            
            yield return new WaitForSeconds(perSendMessageTime);
        }
    }

    public virtual bool findRepeatMission (MissionGrade missionGrade, typeId type, int missionId, bool isSpecial)
    {
        // An empty phone list never holds a repeat, so the result is false.
        if (mobileMissionList.Count > 0)
        {
            for (int i = 0; i < mobileMissionList.Count; i++)
            {
                MissionBaseNode node = mobileMissionList[i];
                if (node.missionGrade == missionGrade && node.type == type)
                {
                    // 任务id相同或者-》高级和中级没有限制 : 如果特殊任务那怕是不同任务ID 也认为是相同任务
                    if (isSpecial || node.id == missionId)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void addMission (MissionBaseNode missionNode)
    {
        // A node already in the pool is ignored.
        if (!missionList.Contains(missionNode))
        {
            missionList.Add(missionNode);

			// A low-grade mission added while the phone is empty and sending has started is sent
			// after 1 s, so the phone gets a mission without waiting for the coroutine.
			if (missionNode.missionGrade == MissionGrade.low && mobileMissionList.Count == 0 && initedMissionList)
            {
                DOVirtual.DelayedCall(1, delegate {
                    sendFixMissionMessage(missionNode);
                });
            }
		}        
    }

    public void removeMission (MissionBaseNode missionNode)
    {
        // A mission the player has accepted stays in the pool.
        if (!missionNode.isReceived)
        {
            missionList.Remove (missionNode);
        }
    }

    //玩家接受任务
    public void recieveMission ()
    {

        // The caller must set currentMission before calling. While it runs, every other offered
        // mission is hidden.
        currentMission.showMission ();
        for (int i = 0; i < mobileMissionList.Count; i++)
        {
            if (mobileMissionList[i] != currentMission)
            {
                mobileMissionList[i].hideMission ();
            }
            else
            {
                MapControlCenter mapCenter = MapControlCenter.single;
                GpsControlCenter gpsCenter = GpsControlCenter.single;

                // Navigation runs from the user car to the mission start. The GPS then takes the
                // node's path as its current path and refreshes it.
                gpsCenter.changeNavigationPoint (currentMission, CarParkGameRule.instanse.userCar.transform, currentMission.transform);

                gpsCenter.currentNavigationPath = currentMission.path;

                gpsCenter.currentNavigationPath.FreshPathNavigation ();

                gpsCenter.changeNavigationMap (MapControlCenter.single.mobileMap);

            }
        }

        // The arrow points at the mission start, and garage missions stay hidden until the mission
        // ends.
        CarParkGameRule.instanse.missionArrow.addTarget(currentMission.transform);
        toggleGarageMissions (false);
        currentMission.gameObject.SetActive (true);
    }

    //玩家删除任务
    public void deleteMission (MissionBaseNode missionNode)
    {
        // The node hides itself and its GPS path is removed before it leaves both lists.
        missionNode.deleteMission ();
        GpsControlCenter gpsCenter = GpsControlCenter.single;
        gpsCenter.deletenavigationPath (missionNode);
        missionList.Remove (missionNode);
        mobileMissionList.Remove (missionNode);
    }

    //玩家放弃任务
    public void giveUpMission ()
    {
        GpsControlCenter gpsCenter = GpsControlCenter.single;
        gpsCenter.deletenavigationPath (currentMission);
        CarParkGameRule.instanse.missionArrow.removeTarget();

        // Every other offered mission is shown again, and only currentMission is reset. The
        // currentMission field itself stays set.
        foreach (MissionBaseNode missionNode in mobileMissionList)
        {
            if (missionNode != currentMission)
            {
                missionNode.showMission ();
            }
            else
            {
                missionNode.giveUpMission ();
            }
        }

        gpsCenter.currentNavigationPath = null;

        toggleGarageMissions (true);
    }

    //为任务分配目标点并计算奖励和距离
    public void randomGiveMissionTarget (MissionBaseNode missionNode)
    {

        // A low-grade mission gets a random delivery target. Its reward comes from the GPS path
        // length between the start and that target, and its distance is that length truncated to
        // an int.
        if (missionNode.missionGrade == MissionGrade.low)
        {
            int rd = Random.Range (0, missionTargetList.Count);
            // missionTargetList must not be empty. A target already linked to another mission can
            // be drawn again, and its missionStart is overwritten.
            missionNode.missionTarget = missionTargetList[rd];
            missionTargetList[rd].missionStart = missionNode;
            float navigationDistance = GpsControlCenter.single.getNavigationDistance(missionNode.transform, missionTargetList[rd].transform);
            missionNode.missionReward = calculateMissionReward(navigationDistance);
            missionNode.missionDistance = (int)navigationDistance;
        }
        else if (missionNode.missionGrade == MissionGrade.high)
        {
            // For high grade, the GPS result is discarded. The reward is the fixed special reward,
            // and the distance is the straight line from the user car.
            GpsControlCenter.single.getNavigationDistance(CarParkGameRule.instanse.userCar.transform, missionNode.transform);
            missionNode.missionReward = missionSpecialReward;
            missionNode.missionDistance = (int)Vector3.Distance (CarParkGameRule.instanse.userCar.transform.position, missionNode.transform.position);
        }
        else
        {
            GpsControlCenter.single.getNavigationDistance(CarParkGameRule.instanse.userCar.transform, missionNode.transform);
            missionNode.missionReward = missionBaseReward;
            missionNode.missionDistance = (int)Vector3.Distance (CarParkGameRule.instanse.userCar.transform.position, missionNode.transform.position);
        }
    }

    /// <summary>
    ///  计算奖励
    /// </summary>
    /// <param name="distance"></param>
    /// <returns></returns>
    public int calculateMissionReward (float distance = 0)
    {
        int missionReward = 0;

        Debug.Log("distance" + distance);

        // With the defaults (baseDistance 150, missionMinReward 1000, missionFixFactor 2500), a
        // distance of 225 gives factor 1.5 and 1000 + 1250 = 2250. A distance of 600 gives 4,
        // clamped to 3, so 1000 + 5000 = 6000. Any distance up to 150 gives 1000.
        if (distance > baseDistance)
        {
            float fixFactor = distance / baseDistance;
            if (fixFactor > 3)
            {
                fixFactor = 3;
            }
            else if(fixFactor < 1)
            {
                fixFactor = 1;
            }
            missionReward = missionMinReward + (int)((fixFactor - 1) * missionFixFactor);
        }
        else
        {
            missionReward = missionMinReward;
        }

        return missionReward;
    }

    /// <summary>
    /// 任务完成后刷新手机界面，每完成4个任务发送一个看广告任务
    /// </summary>
    /// <param name="missionNode"></param>
    public virtual void completeFreashMobile (MissionBaseNode missionNode)
    {
        // The count persists across sessions. Every fourth completion (4, 8, 12...) sends an ad
        // mission, but only outside the guide and when a rewarded ad is ready.
        totalMissionCount++;
        PlayerPrefs.SetInt("totalMissionCount", totalMissionCount);
        if (totalMissionCount % 4 == 0 && !CarParkGameRule.instanse.isInGuide && SDKManager.Instance().IsRewardAdReady())
        {
            sendFixWatchADMissionMessage();

        }
        mobileSystem.freshBtnFromMission(missionNode);
        mobileSystem.freshMapPoints();
        // The node leaves the phone list last, after the phone buttons and map points have been
        // refreshed for it.
        missionNode.iscomplete = true;
        currentMission = null;

        if (!ModeInfo.GetSington().IsInLevelMode)
        {
            toggleGarageMissions(true);
        }

        mobileMissionList.Remove(missionNode);
    }

    /// <summary>
    /// 进行任务时更新
    /// </summary>
    /// <param name="missionNode"></param>
    public virtual void receiveMissionFreashMobile (MissionBaseNode missionNode)
    {
        // The node's index in mobileSystem.mobileMissions selects the matching button, so the node
        // must be in that list.
        mobileSystem.selectMissionBtn = mobileSystem.mobileButtons[mobileSystem.mobileMissions.IndexOf (missionNode)];
        mobileSystem.selectMissionBtn.clickChange ();
        mobileSystem.getMission ();


        if (ModeInfo.GetSington().IsInLevelMode)
        {
            MapControlCenter mapsingle = MapControlCenter.single;
            GpsControlCenter gpsCenter = GpsControlCenter.single;

            gpsCenter.changeNavigationMap(mapsingle.ingameMap);
        }
    }

    public static void ToggleItem(GameObject item, bool active)
    {
        // SetActive is called only when the state actually changes, and a null item is ignored.
        if (item != null && item.activeSelf != active)
        {
            item.SetActive(active);
        }
    }

    public static void ToggleItem<T>(T item, bool active) where T : Component
    {
        // Works the same way for a component, toggling the GameObject it sits on.
        if (item != null && item.gameObject.activeSelf != active)
        {
            item.gameObject.SetActive(active);
        }
    }
}
