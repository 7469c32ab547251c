/*
 * Tutorial step that finishes when CarParkGameRule raises continiuAction. It subscribes in
 * MissionStart and removes the handler once it completes.
 */
using UnityEngine;

/// <summary>
/// 任务奖励的引导
/// </summary>
public class GuideMissionRewardComplete : MissionNode
{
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
        CarParkGameRule.instanse.continiuAction += MissionComplete;
    }

    public override void MissionComplete()
    {
        base.MissionComplete();
        CarParkGameRule.instanse.continiuAction -= MissionComplete;
    }
}
