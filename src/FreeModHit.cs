/*
 * Shows short text hints one at a time from a static queue that any code can fill through ShowHit.
 * Each hint stays up for its own duration, then hides, and half a second later it leaves the queue
 * so the next one can start.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using eeGames.Widget;
public class FreeModHit : MonoBehaviour
{
    float nowtime;
    public string info;
    UITween showanim;
    /// <summary>
    /// Parallel lists: the hint at index 0 uses the duration at index 0, so every add and remove
    /// must touch both lists.
    /// </summary>
    static List<string> showinfos = new List<string>();
    static List<float> showtime = new List<float>();
    bool isShowing = false;
    Text showtext;
    public static void ShowHit(string info, float duration = 2)
    {
        // A hint that is already queued is ignored, so the same message cannot stack up.
        if (!showinfos.Contains(info))
        {
            showinfos.Add(info);
            showtime.Add(duration);
        }
        else
        {
        }
    }

    public static void ClearHit()
    {
        showtime.Clear();
        showinfos.Clear();
    }

    void Start()
    {
        // Hints queued before this Start are discarded.
        ClearHit();
        showtext = GetComponentInChildren<Text>();
        showanim = (showtext.GetComponent<UITween>());
        showanim.SetShow();
    }
    void FixedUpdate()
    {
        // The queue is checked only when the frame count is a multiple of five, and never while a
        // hint is still showing.
        if (Time.frameCount % 5 == 0 && !isShowing && showinfos.Count > 0)
          {
            StartShowHit();
          }
    }
    void StartShowHit()
    {
        isShowing = true;
        info = showinfos[0];
        nowtime = showtime[0];
        showtext.text = info;
        showanim.Show();
        DOVirtual.DelayedCall(nowtime, () =>
        {
            HideHit();
        });
    }
    void HideHit()
    {
        showanim.Hide();
        DOVirtual.DelayedCall(0.5f, () =>
        {
            RecoverHit();
        });
    }
    void RecoverHit()
    {
        showinfos.Remove(showinfos[0]);
        showtime.Remove(showtime[0]);
        isShowing = false;
    }
}
