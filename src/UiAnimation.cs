using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's pointing hand: it taps, shrinking to tapScale of its size and back, for as long as
/// it lives, on unscaled time, so it also taps while the game is paused.
/// </summary>
public class UiAnimation : MonoBehaviour
{
    public float tapScale = 0.8f;
    public float tapTime = 0.4f;

    void Start()
    {
        transform.DOScale(transform.localScale * tapScale, tapTime).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }
}
