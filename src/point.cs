/*
 * Marks a single waypoint, drawn as a green sphere in the editor, with a context-menu action that
 * snaps it onto the ground below.
 */
using UnityEngine;

/// <summary>
/// 车辆路径的路径点/单独的路径点;
/// </summary>
public class point : MonoBehaviour {

    //方便射线地面对齐的层级;
    public LayerMask layer;

    // Use this for initialization
    void Start () {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }

    [ContextMenu("setGround")]
    public void setGround()
    {

        Ray ray = new Ray(transform.position, -transform.up);
        RaycastHit rayHit;

        // Casts along the point's own downward axis for up to 10 units against layer; on a miss,
        // the position stays unchanged.
        if(Physics.Raycast(ray,out rayHit, 10 ,layer))
        {
            transform.position = rayHit.point;

        }




    }
}
