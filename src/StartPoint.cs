using UnityEngine;

/// <summary>
/// Marks a start point of the driving scene; CarParkGameRule.SetStartPoint takes its transform.
/// </summary>
public class StartPoint : MonoBehaviour {
}
