/*
 * Shows a finished mission's reward. The number counts up from zero over two seconds; then the
 * side panel and reward button appear, the money is credited and the caller's action runs. DoAnim
 * keeps counting while TimeManager.scale is zero by switching to unscaled time.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class MissionRewardPanel : MonoBehaviour
{
    public Text rewardText;
    public Text missionInfo;
    public WatchAdButtonWithTwoStates watchad;
    public GameObject continueMissionButton;
    private bool inited = true;
    void Start()
    {
        if (!inited)
            ToggleActive(false);
    }

    public void ToggleActive(bool active)
    {
        inited = true;
        gameObject.SetActive(active);
    }
    public void initRewardPanel(int reward, string missionInfo, Action action)
    {
        watchad.enabled = true;
        watchad.CheckVidwoAdPreloadState();
        // The final value is written first, and the count-up started next overwrites it from zero.
        rewardText.text = reward + "";
        this.missionInfo.text = missionInfo + string.Empty;
        StartCoroutine(DoAnim(rewardText, 0, reward,2,delegate
        {
                eeGames.Widget.UITween.ShowTween("MissionRight", true);
                MasterAudio.PlaySound("level_star3", 1f, null, 0f, null, false, false);
                // Money is credited inside the completion callback, so only after the count-up has
                // finished.
                Main.EarnMoney(reward);

                eeGames.Widget.UITween.ShowTween("rewardBtn", true);
                if(action!=null)
                    action();
        }));
        MasterAudio.PlaySound("GetReward", 1f, null, 0f, null, false, false);
    }

    /// <summary>
    /// Example: counting from 0 to 200 over 2 s, a timer of 0.5 shows 50. timer usually ends
    /// slightly past time, so the text is set to exactly to after the loop.
    /// </summary>
    public IEnumerator DoAnim(Text numberText, int from, int to, float time = 2, Action callback = null)
    {
        float timer = 0f;
        while (timer <= time)
        {
            if(TimeManager.scale == 0f)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }
            numberText.text = ((int)(from + (timer / time) * (to - from))).ToString();
            yield return null;
        }
        numberText.text = to.ToString();

        if (callback!=null)
            callback();
    }
}
