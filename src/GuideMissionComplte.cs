/*
 * Tutorial step that waits for the reward panel. On start, it records the current mission and
 * subscribes to CarParkGameRule.rewardPanelAction; when that fires, it completes half a second
 * later in unscaled time. MissionComplete unsubscribes before the base completion, so the handler
 * does not fire again.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 教程中的任务结束对象
/// </summary>
public class GuideMissionComplte : MissionNode
{
    /// <summary>
    /// 刷新任务结束状态
    /// </summary>
    bool startScan = false;
    //当前任务对象
    private MissionBaseNode currentMission;
    void Start()
    {

    }

    public override void MissionInit()
    {
        base.MissionInit();
    }

    public override void MissionStart()
    {
        base.MissionStart();
        currentMission = MissionControlCenter.single.currentMission;
        CarParkGameRule.instanse.rewardPanelAction += GuideMissionComplete;
        startScan = true;
    }

    private void GuideMissionComplete()
    {
        Debug.Log(gameObject.name + " --> GuideMissionComplete  , Time " + Time.time, gameObject);
        DOVirtual.DelayedCall(0.5f, () => { MissionComplete(); }, true);
    }



    public override void MissionComplete()
    {
        CarParkGameRule.instanse.rewardPanelAction -= GuideMissionComplete;
        base.MissionComplete();
    }
}
