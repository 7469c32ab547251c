using UnityEngine;

/// <summary>
/// Marks a vehicle that can be ridden; isCanUse is true while someone rides it (RideTriger).
/// </summary>
public class VehicleController : MonoBehaviour
{
    public bool isCanUse;
}
