using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The counter of a parcel job's shop: one item prefab for each kind of parcel. MissionGetThing
/// instantiates the one for its job, and the rider takes it at this loader's transform.
/// </summary>
public class ItemsLoader : MonoBehaviour {
    public List<Item> items = new List<Item>();

    public Item getMissionItem(typeId type) {
        return items.Find(item => item.id == type);
    }
}
