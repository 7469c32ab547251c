using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen fade. DoFade darkens the screen over fadeTime, calls methodName on target by name
/// while it is black (nothing when the name is empty), holds for holdTime and clears it again over
/// fadeTime. It runs on unscaled time, so it also plays while the game is paused.
/// </summary>
public class FadeEffect : MonoBehaviour
{
    private static FadeEffect single;
    private Image black;

    public static void DoFade(float fadeTime, GameObject target, string methodName, float holdTime = 0f)
    {
        if (single == null)
        {
            single = new GameObject("FadeEffect", typeof(Canvas)).AddComponent<FadeEffect>();
            DontDestroyOnLoad(single.gameObject);
            single.black = new GameObject("Black", typeof(RectTransform)).AddComponent<Image>();
            single.black.transform.SetParent(single.transform, false);
            single.black.color = Color.clear;
        }
        Image black = single.black;
        black.DOColor(Color.black, fadeTime).SetUpdate(true).OnComplete(() =>
        {
            if (!string.IsNullOrEmpty(methodName))
                target.SendMessage(methodName);
            black.DOColor(Color.clear, fadeTime).SetDelay(holdTime).SetUpdate(true);
        });
    }
}
