using UnityEngine;

/// <summary>
/// A person waiting at the bus stop. WalkToTarget walks it along the waypoints in order, facing the
/// way it goes, and it leaves (its object turns inactive) at the last one.
/// </summary>
public class DancePeople : MonoBehaviour
{
    public float speed = 2f;
    private Transform[] waypoints;
    private int nowindex;

    public void WalkToTarget(Transform[] waypoints)
    {
        this.waypoints = waypoints;
        nowindex = 0;
    }

    void Update()
    {
        if (waypoints == null)
            return;
        Vector3 target = waypoints[nowindex].position;
        if (target != transform.position)
            transform.forward = target - transform.position;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target && ++nowindex == waypoints.Length)
        {
            waypoints = null;
            gameObject.SetActive(false);
        }
    }
}
