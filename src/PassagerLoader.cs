using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the people of the jobs: a random passenger prefab for a pick-up bay
/// (ParkingGetOnArea), the fixed passenger that takes the bay again after a job is given up, and a
/// recipient standing at this loader for a parcel drop-off (MissionGiveThing).
/// </summary>
public class PassagerLoader : MonoBehaviour {
    public List<MotorPassagerAnimator> passagers = new List<MotorPassagerAnimator>();
    public MotorPassagerAnimator fixPassager;

    /// <summary>
    /// A prefab, not an instance: the caller instantiates it where it needs it.
    /// </summary>
    public MotorPassagerAnimator RandomPassager() {
        return passagers[Random.Range(0, passagers.Count)];
    }

    public GameObject loaderFixPeople() {
        return (GameObject)Instantiate(fixPassager.gameObject);
    }

    public GameObject loaderPeople() {
        return (GameObject)Instantiate(RandomPassager().gameObject, transform.position, transform.rotation);
    }
}
