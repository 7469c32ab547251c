/*
 * Tutorial mission step that completes itself delayTime seconds after it starts. GetExData
 * registers its two settings through RegisterValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

/// <summary>
/// 教程延时任务
/// </summary>
public class GuideDelayNode : MissionNode
{
    [Tooltip("是否使用游戏TimeScale以外的计时")]
    public bool ignoreTimeScale = false;
    public float delayTime = 0.5f;
    void Start()
    {

    }

    public override void GetExData()
    {
        base.GetExData();

        this.RegisterValue<float>(delayTime, "delayTime");
        this.RegisterValue<bool>(ignoreTimeScale, "ignoreTimeScale");
    }

    public override void MissionInit()
    {
        base.MissionInit();
    }

    public override void MissionStart()
    {
        base.MissionStart();
        // With ignoreTimeScale, a DOTween delayed call with its timescale-independent flag set is
        // used, so the delay still elapses when the game is paused. Otherwise, WaitForSeconds
        // follows Time.timeScale.
        if (ignoreTimeScale)
        {
            DOVirtual.DelayedCall(delayTime, () =>
            {
                MissionComplete();
            }, true);
        }
        else
        {
            StartCoroutine("delayComplete");
        }

    }

    IEnumerator delayComplete()
    {
        yield return new WaitForSeconds(delayTime);
        MissionComplete();
    }

    public override void MissionComplete()
    {
        base.MissionComplete();
    }
}
