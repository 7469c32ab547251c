using UnityEngine;

public class DeadZone : MonoBehaviour {

    public Color color;


    void OnDrawGizmos()
    {

        Gizmos.color = color;

        Gizmos.DrawCube(transform.position, transform.localScale);

    }

    //碰撞重置摩托车;
    void OnTriggerEnter(Collider other)
    {

        // Only "ParkCube" triggers a reset; "OutSide" reaches the rule and the rider.
        if(other.gameObject.name == "ParkCube")
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OutSide");
        }




    }
	
}
