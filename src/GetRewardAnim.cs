using UnityEngine;
using DG.Tweening;

/// <summary>
/// The coin reward effect: PlayAnim shows it, and it hides again after animTime.
/// </summary>
public class GetRewardAnim : MonoBehaviour {
    public float animTime = 1.0f;

    public void PlayAnim() {
        gameObject.SetActive(true);
        DOVirtual.DelayedCall(animTime, () => {
            gameObject.SetActive(false);
        });
    }
}
