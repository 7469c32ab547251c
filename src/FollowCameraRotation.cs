using UnityEngine;

/// <summary>
/// Sits on the follow camera's rig. targetCamera is the camera that turns with the rig; it hangs under
/// normalTargetCameraParent except in the first-person view.
/// </summary>
public class FollowCameraRotation : MonoBehaviour {
    public Camera targetCamera;
    public Transform normalTargetCameraParent;
}
