/*
 * Marks a parking spot that works in one of two modes. With busParkingArea set, Update times how
 * long the "ParkCube" stays over the center and side ParkTriger sensors and drives the ParkInfo
 * bar. Otherwise the area acts on entry: it registers its get-off or get-on component with
 * CarParkGameRule and can start the linked SendPeopleMission.
 */
using UnityEngine;
using DG.Tweening;

public class ParkArea : MonoBehaviour {
    public ParkTriger[] Sides;
    public ParkTriger center;
    public float angle;
    public float time;
    public float progress;

    public bool succeed;
    float targetSpeed;

    public ParkInfo bar;

    public ParkingGetOnArea parkingGetOnArea;
    public ParkingGetOffArea parkingGetOffArea;

    public bool finalPoint;

    Transform stopPoint;

    public float completeTime = 2.0f;
    public string ParkCompleteSendMessge = "ParkComplete";
    public bool busParkingArea = true;

    public MissionBaseNode missionNode;
	// Use this for initialization
	void Start () {
        if (!busParkingArea)
        {
            // Non-bus areas take both components from their own GameObject, replacing any set in
            // the inspector, and either one may end up null.
            parkingGetOnArea = gameObject.GetComponent<ParkingGetOnArea>();
            parkingGetOffArea = gameObject.GetComponent<ParkingGetOffArea>();
        }
	
	}

    /// <summary>
    /// A bus bay fills its bar while the vehicle covers the center and every side sensor. Held
    /// there for completeTime, it is parked: it posts ParkCompleteSendMessge and hands on to the
    /// stop's boarding (BusParkMission.ParkOK, with this bay's BusRoadInfo), or on the final bay
    /// ends the level.
    /// </summary>
    void Update () {
        // Once succeeded is set the timer stops, so the notification is sent only once.
        if (!busParkingArea || succeed) return;
        // Array.TrueForAll returns true for an empty array, so with no sides only the center
        // counts.
        bool inside = center.hitCount > 0 && System.Array.TrueForAll(Sides, side => side.hitCount > 0);
        // Leaving resets time to zero instead of pausing it. With completeTime 2, holding for 0.5
        // s gives progress 0.25.
        time = inside ? time + Time.deltaTime : 0;
        progress = Mathf.Clamp01(time / completeTime);
        bar.SetBar(progress);
        if (progress < 1) return;
        succeed = true;
        NotificationCenter.DefaultCenter.PostNotification(this, ParkCompleteSendMessge);
        if (finalPoint) complete(); else transform.parent.BroadcastMessage("ParkOK", gameObject);
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (!busParkingArea && collider.name == "ParkCube")
        { 
            if (parkingGetOffArea != null)
            {
                CarParkGameRule.instanse.currentGetOffArea = parkingGetOffArea;
                parkingGetOffArea.ParkngIn();
                if (stopPoint != null)
                {
                    stopPoint.gameObject.SetActive(false);
                }
            }

            if (parkingGetOnArea != null)
            {
                CarParkGameRule.instanse.currentMisiion = transform.parent.gameObject;
                CarParkGameRule.instanse.currentGetOnArea = parkingGetOnArea;
                // missionNode is cast to SendPeopleMission, so on a get-on area it must be one. A
                // mission that is already received starts while a mission is in progress. When no
                // mission is in progress and this one has not been received, it is received and
                // then started.
                if (collider.name == "ParkCube" && missionNode.isReceived && MissionControlCenter.single.doingMisson)
                {
                    ((SendPeopleMission)missionNode).startMission();
                }
                print("接任务了0"+missionNode.name);
                if (collider.name == "ParkCube" && !MissionControlCenter.single.doingMisson && !missionNode.isReceived)
                {
                    print("接任务了");
                    MissionControlCenter.single.receiveMissionFreashMobile(missionNode);
                    ((SendPeopleMission)missionNode).startMission();
                }
                // ParkngIn runs on every entry, whether or not a mission started.
                parkingGetOnArea.ParkngIn();
            }
        }
    }

    public void complete()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "MotorCompleteLevelSkid");
    }
}
