/*
 * Keeps a named snapshot of follow-camera settings that can be read from the scene's SmoothFollow
 * and pushed back to one. ReadNowCameraData fills the snapshot from the current follow data, and
 * OverrideTargetData hands the stored settings to a given SmoothFollow.
 */
using UnityEngine;

public class OverrideLanvozaCamera : MonoBehaviour {
    public string cameraName;
    public SmoothFollowData cameraData;
    public void OverrideTargetData(SmoothFollow nowCamera)
    {
        nowCamera.OverrideCamera(cameraData);
    }

    [ContextMenu("获取当前的摄像机信息")]
    public void ReadNowCameraData()
    {
        // FindObjectOfType returns the first active SmoothFollow it finds, or null when there is
        // none, in which case the next line throws.
        SmoothFollow targetFollow = FindObjectOfType<SmoothFollow>();
        cameraName = targetFollow.nowFollowData.name;
        // Stores a copy, so later changes to the camera's live data do not alter this snapshot.
        cameraData = targetFollow.nowFollowData.Copy();
    }
}



/// <summary>
/// Serializable so that it is shown and saved as part of the component.
/// </summary>
[System.Serializable]
public class SmoothFollowData {
    public CameraMotionType motionType;
    public string name = "Camera";
    public float distance = 10f;
    public float distanceDamping = 5f;

    public Vector3 rotationVec3Damping = Vector3.one;

    public float singleRotationDamping = 1f;

    public bool usePositionDamping =false;

    public Vector3 positionDamping = Vector3.zero;

    public float distanceScale = 1f;

    public Vector3 angleOffset = Vector3.zero;

    public Vector3 positionOffset = Vector3.zero;

    public bool isDetectWall = false;

    public LayerMask cullLayer;

    public bool useJumpRoateEffect;
    public float jumpRotateValue = 1f;
    public float jumpMaxAngle = 20f;
    public float jumpMinAngle = -20f;


    public bool useShake;

    public bool useLineRotate;
    public bool useLineMove;
    public Vector3 rotateSpeed;
    public Vector3 lineMoveSpeed;
    /// <summary>
    /// Copies every field declared in this class into a new object. A field added to the class must
    /// also be added here, or copies get that field's initial value instead.
    /// </summary>
    public SmoothFollowData Copy() {
        return new SmoothFollowData {
            name = this.name,
            motionType = this.motionType,
            distance=this.distance,
            distanceDamping=this.distanceDamping,
            rotationVec3Damping=this.rotationVec3Damping,
            singleRotationDamping=this.singleRotationDamping,
            usePositionDamping=this.usePositionDamping,
            positionDamping=this.positionDamping,
            distanceScale=this.distanceScale,
            angleOffset=this.angleOffset,
            positionOffset=this.positionOffset,
            isDetectWall=this.isDetectWall,
            cullLayer=this.cullLayer,
            useJumpRoateEffect=this.useJumpRoateEffect,
            jumpRotateValue=this.jumpRotateValue,
            jumpMaxAngle=this.jumpMaxAngle,
            jumpMinAngle=this.jumpMinAngle,
            useShake=this.useShake,
            useLineRotate=this.useLineRotate,
            rotateSpeed=this.rotateSpeed,
            useLineMove=this.useLineMove,
            lineMoveSpeed=this.lineMoveSpeed
        };
    }
}
