/*
 * Exposes inspector fields for an object, a hold point, a hold weight with its rate, and a pick-up
 * time.
 */
using UnityEngine;

using RootMotion.FinalIK;

public class PeoplePickUpHands : MonoBehaviour
{

    public GameObject obj;
    public Transform holdPoint;

    public float holdWeight = 0;

    public float holdWeightVel;

    public float pickUpTime = 0;
    void Start ()
    {
	
	}
	
	void LateUpdate ()
    {

	}
}
