using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class RideTriger : MonoBehaviour
{
    public GameObject car;
    public bool havePeople;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // With someone in the trigger, V gets into the car and C gets out, each after a one-second
        // fade. The fade then calls DoRide or DoUnRide by name.
        if (Input.GetKeyDown(KeyCode.V) && havePeople && !car.GetComponent<VehicleController>().isCanUse)
        {
            FadeEffect.DoFade(1, this.gameObject, "DoRide");
            MasterAudio.PlaySound("Ride");
        }
        if (Input.GetKeyDown(KeyCode.C) && havePeople && car.GetComponent<VehicleController>() && car.GetComponent<VehicleController>().isCanUse)
        {
            FadeEffect.DoFade(1, this.gameObject, "DoUnRide");
            MasterAudio.PlaySound("Ride");
        }

    }
    void DoUnRide()
    {
        Hashtable ht = new Hashtable();
        ht.Add("RideCar", this);
        // Getting out disables the controller only if one exists; getting in needs a
        // VehicleController.
        if (car.GetComponent<VehicleController>())
        {
            car.GetComponent<VehicleController>().isCanUse = false;
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", ht);
    }
    void DoRide()
    {
        car.GetComponent<VehicleController>().isCanUse = true;
        Hashtable ht = new Hashtable();
        ht.Add("RideCar", this);
        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", ht);
    }
    void OnTriggerEnter(Collider other)
    {
        // Any collider sets or clears the flag. Overlapping colliders are not counted.
        havePeople = true;
    }

    void OnTriggerExit(Collider other)
    {
        havePeople = false;
    }
}
