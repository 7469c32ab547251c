using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The delivery bag on the bike: loadBag puts the bag for a parcel's kind at this transform when
/// the parcel is picked up, destroyBag takes it off when the parcel is handed over or the job is
/// given up.
/// </summary>
public class BagLoader : MonoBehaviour {
    public List<Item> bags = new List<Item>();
    public GameObject bag;

    public void loadBag(typeId type) {
        bag = (GameObject)Instantiate(bags.Find(item => item.id == type).gameObject, transform, false);
    }

    public void destroyBag() {
        if (bag != null) {
            Destroy(bag);
        }
    }
}
