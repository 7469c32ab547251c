/*
 * Free-mode checkpoint. When an object named ParkCube enters the trigger while doOnce is set, it
 * spawns the effect, records the entering object's root, returns itself to the FreeModeRandomPoint
 * on its parent, notifies CarParkGameRule and plays the sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// 自由模式任务点脚本
/// </summary>
public class GuideNodeReward : MonoBehaviour
{
    public GameObject eatEffect;
    public GameObject playerObj;
    public bool useRotate = false;
    public string eatSound = "Checkpoint";
    public string EnterSendMassage = "EnterMessage";
    public bool useArrow = true;
    public bool doOnce = true;
    void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        BusEnter(other);
    }

    public void BusEnter(Collider other)
    {
        if (other.gameObject.name == "ParkCube" && doOnce)
        {
            // Cleared to block repeat triggers. removePoint, called just after this, sets it back
            // to true while deactivating the point, so the point is armed again when redrawn.
            doOnce = false;
            Instantiate(eatEffect, transform.position, transform.rotation);
            playerObj = other.transform.root.gameObject;
            SendEnterMessage();
            MasterAudio.PlaySound(eatSound);
        }

    }

    public void SendEnterMessage()
    {
        transform.parent.GetComponent<FreeModeRandomPoint>().removePoint(gameObject);
        CarParkGameRule.instanse.OnFreeModeCheckPointEnter();
    }
}
