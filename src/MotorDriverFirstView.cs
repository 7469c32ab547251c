/*
 * Every frame turns this object to face along its hierarchy root's forward, then adds a local
 * rotation offset; Start and Reset cache both transforms first.
 */
using UnityEngine;

public class MotorDriverFirstView : MonoBehaviour {

    public Vector3 targetRotationOffset;
	public Transform rootTransform;

	public Transform currentTransform;

	public void Reset(){
		Init();
	}

	public void Init(){
		rootTransform = transform.root;
		currentTransform = transform;
	}

	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		FreshRotation();
	}

	public void FreshRotation(){
		currentTransform.forward = rootTransform.forward;
		transform.Rotate(targetRotationOffset, Space.Self);
	}
}
