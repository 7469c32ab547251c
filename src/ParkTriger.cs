/*
 * Counts the "ParkCube" colliders inside this trigger. target holds the last one that entered and
 * is cleared on any exit.
 */
using UnityEngine;

public class ParkTriger : MonoBehaviour {

    public int hitCount;
    public Transform target;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount ++;
            target = other.transform;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount --;
            target = null;
        }
    }
}
