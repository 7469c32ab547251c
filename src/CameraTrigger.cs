/*
 * Switches the follow camera to cameraName when the object named ParkCube enters this hidden
 * trigger, and restores the camera it remembered when that object leaves.
 */
using UnityEngine;
/// <summary>
/// 进入停车场关卡摄像机的移动;
/// </summary>
public class CameraTrigger : MonoBehaviour {
    public SmoothFollow scamera;
    public string cameraName = "Cam2";

    public string oldCameraName = string.Empty;

	// Use this for initialization
	void Start () {
        scamera = CarParkGameRule.instanse.followCamera;
        GetComponent<MeshRenderer>().enabled = false;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerExit(Collider coll)
    {
        if(coll.name == "ParkCube")
        {
            scamera.ChangeCameraByName(oldCameraName);
        }

    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.name == "ParkCube") {
                // The current camera name must be saved before switching, because exit restores
                // whatever the latest enter recorded.
                oldCameraName = scamera.nowFollowData.name;
            scamera.ChangeCameraByName(cameraName);

        }

    }

}
