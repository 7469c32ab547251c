/*
 * Steers a rigidbody along a chain of RoadPoint objects linked through next. Each frame it yaws
 * toward the current point at up to 100 degrees per second, and it switches to the next point once
 * within 3 units. Physics steps drive it forward at a fixed speed and press it downward.
 */
using UnityEngine;

/*AI测试脚本，让车辆自动寻路*/ 

public class AICar : MonoBehaviour {
    public RoadPoint point;
    Vector3 oldRotation;
    Vector3 saveangle;
    // Use this for initialization
    void Start () {
	

    }
	
	// Update is called once per frame
	void Update () {
        if (point == null)
            return;

        oldRotation = transform.eulerAngles;

        // LookAt only supplies a heading: the old angles are restored and x and z are zeroed, so
        // the turn stays a pure yaw.
        transform.LookAt(point.transform);
        saveangle = transform.eulerAngles;
        transform.eulerAngles = oldRotation;
        saveangle.x = 0;
        saveangle.z = 0;
        transform.rotation = Quaternion.RotateTowards( transform.rotation, Quaternion.Euler(saveangle), Time.deltaTime *  100f);

        if (Vector3.Distance(transform.position, point.transform.position)  < 3)
        {
            // When next is null, later frames return early and steering stops, but FixedUpdate
            // keeps pushing forward.
            point = point.next;
        }

    }

    private void FixedUpdate()
    {
        GetComponent<Rigidbody>().velocity = transform.forward * 10f;
        GetComponent<Rigidbody>().AddForce(-transform.up * 10000 );
    }
}
