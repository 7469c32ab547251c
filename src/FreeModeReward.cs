/*
 * Plays the free-mode reward. It credits money through Main.EarnMoney, counts rewardText up from 0
 * to money over two seconds, then floats the panel up 40 units while fading its text and image.
 * After 2.5 s, reverseAnimationPosition hides the panel via UITween, restores full opacity and
 * moves it back down, so the next playback starts from the same spot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using DarkTonic.MasterAudio;
using eeGames.Widget;

/// <summary>
/// 自由模式下收集任务点的奖励点
/// </summary>
public class FreeModeReward : MonoBehaviour
{
    public Text rewardText;

    public int money;
    void Start()
    {

    }

    void Update()
    {

    }

    public void playAnimation()
    {
        MasterAudio.PlaySound("GetReward");

        Main.EarnMoney(money, false);

        StartCoroutine(DoAnim(0, money, 2, () =>
        {
            transform.DOBlendableMoveBy(new Vector3(0, 40, 0), 1);
            rewardText.DOColor(new Color(1, 1, 1, 0), 1.5f);
            GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 1.5f);
            Invoke("reverseAnimationPosition", 2.5f);
        }));
    }
    public void reverseAnimationPosition()
    {
        UITween.HideTween("freeModeReward", true);

        rewardText.color = new Color(1, 1, 1, 1);
        GetComponent<Image>().color = new Color(1, 1, 1, 1);
        transform.DOBlendableMoveBy(new Vector3(0, -40, 0), 0.1f);
    }

    public IEnumerator DoAnim(int from, int to, float time = 2, Action callback = null)
    {

        float timer = 0;
        while (timer <= time)
        {
            // When TimeManager.scale is 0, unscaled time is used, so the count still advances
            // while the game is paused.
            if (TimeManager.scale == 0)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }

            // Linear interpolation truncated to int; with from 0, to 100, time 2 and timer 1, the
            // text shows 50.
            rewardText.text = ((int)(from + (timer / time) * (to - from))).ToString();
            yield return null;
        }
        // The exact target is written after the loop, because the last step can stop short of or
        // overshoot the time fraction 1.
        rewardText.text = to.ToString();
        if (callback != null)
        {
            callback();
        }
    }
}
