/*
 * Keeps a 3D arrow at the target transform and points it horizontally toward lookTarget. It hides
 * the arrow by scaling it to zero when there is no lookTarget, when the GPS is released, when the
 * flat distance is under 20 or over 50000, or when show is false. Each LateUpdate sets position
 * and yaw, then applies angleOffset. The tilt stored in angleOffset is recomputed at the end of
 * the frame and used on the next one. An optional button teleports the user car to lookTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionArrow : MonoBehaviour {

    public GpsSystem gpsSystem;
    public Transform target;
	public Transform lookTarget;
	public Vector3 angleOffset;
	public Material arrowMat;
	public float value1=15,value2=20; 
	public bool show=true;
    public Button userCarQuickMoveButton;
    private Vector3 point;
	private Vector3 point2;
    void Start () {
        CheckAndInitUserCarQuitMove();
    }

    public void ChangeColor(Color color)
    {
        arrowMat.SetColor("_Color",color);
    }
	
	public void addTarget(Transform target){
		lookTarget = target;
	}

	public void removeTarget(){
		lookTarget = null;
    }
	void LateUpdate () {
		if(lookTarget == null || (gpsSystem != null && gpsSystem.isReleaseGps)){
			transform.localScale = Vector3.zero;
			return;
		}
        transform.position = target.position;
		transform.LookAt(lookTarget.transform.position);
        // Keeps only the yaw from LookAt, dropping pitch and roll, before the tilt is applied.
        transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0);
		transform.Rotate(angleOffset);
		
		point = lookTarget.transform.position;
		// Measuring at the arrow's own height makes the 20 and 50000 limits horizontal distances.
		point.y = transform.position.y;
		if(Vector3.Distance(point,transform.position)<20 || Vector3.Distance(point,transform.position)>50000 ){
			transform.localScale = Vector3.zero;
		}else{
			transform.localScale = Vector3.one;
		}
		if(!show)	transform.localScale = Vector3.zero;
		point = target.forward;
		point.y=0;
		point = point.normalized;
		point2 = transform.forward;
		point2.y=0;
		point2 = point2.normalized;
		// Vector3.Angle gives 0..180, so angle is -90..90. If the arrow is perpendicular to the
		// target's forward, the factor is 0, giving x tilt 0 and z tilt value2 (20). If it is
		// parallel or opposite, the factor is 1, giving x tilt value1 (15) and z tilt 0.
		float angle = Vector3.Angle( point, point2 )-90;
		float blancefactor = Mathf.Abs(angle)/90;
		angleOffset.x = blancefactor*value1;
		angleOffset.z = (1-blancefactor)*value2;
	}

    public void CheckAndInitUserCarQuitMove()
    {
        if (userCarQuickMoveButton != null)
        {
            // Outside the editor, an active button is hidden and gets no listener. In the editor,
            // or when the button starts inactive, the teleport listener is added.
            if (!Application.isEditor && userCarQuickMoveButton.gameObject.activeSelf)
            {
                userCarQuickMoveButton.gameObject.SetActive(false);
            }
            else
            {
                userCarQuickMoveButton.onClick.AddListener(SetUserCarToTargetPosition);
            }
        }
    }

    [ContextMenu("SetUserCarToTargetPosition")]
    public void SetUserCarToTargetPosition()
    {
        if (!Application.isPlaying || this.lookTarget == null || CarParkGameRule.instanse == null || CarParkGameRule.instanse.userCar == null)
        {
            return;
        }

        // The velocities are zeroed first so the rigidbody does not carry its motion into the new
        // position, which is 2 units above lookTarget.
        CarParkGameRule.instanse.userCar.GetRigid.velocity = Vector3.zero;
        CarParkGameRule.instanse.userCar.GetRigid.angularVelocity = Vector3.zero;
        CarParkGameRule.instanse.userCar.transform.position = this.lookTarget.position + Vector3.up * 2;
    }
}
