using UnityEngine;

/// <summary>
/// A mission's parcel: the object the rider carries and hands over; id is its kind.
/// </summary>
public class Item : MonoBehaviour
{
    public typeId id;
}
