using UnityEngine;

/// <summary>
/// The trigger round the load: totleGoods counts the goods inside it, and each change posts
/// "GoodChange" (CarParkGameRule.GoodChange fails the run when none are left).
/// </summary>
public class GoodTriger : MonoBehaviour {
    public GameObject[] goods;
    public int totleGoods;

    void OnTriggerEnter(Collider other) {
        CountGood(other, 1);
    }

    void OnTriggerExit(Collider other) {
        CountGood(other, -1);
    }

    void CountGood(Collider other, int change) {
        if (System.Array.IndexOf(goods, other.gameObject) < 0) {
            return;
        }
        totleGoods += change;
        NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
    }
}
