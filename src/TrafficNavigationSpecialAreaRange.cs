using UnityEngine;

/// <summary>
/// The base of a navigation special area: a place, such as a building, that a route leads to
/// through its own entrance.
/// </summary>
public class TrafficNavigationSpecialAreaRange : MonoBehaviour
{
}
