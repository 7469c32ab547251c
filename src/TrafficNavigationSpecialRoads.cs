using UnityEngine;

/// <summary>
/// Marks roads that navigation treats apart; TrafficNavigationPoint keeps one as a field and
/// nothing reads it yet.
/// </summary>
public class TrafficNavigationSpecialRoads : MonoBehaviour
{
}
