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

        // Only "ParkCube" triggers a reset through OutSide.
        if(other.gameObject.name == "ParkCube")
        {
            CarParkGameRule.instanse.OutSide();
        }




    }
	
}
