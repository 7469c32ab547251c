using UnityEngine;

/// <summary>
/// The floating item over a special job's shop (movie, garage, oil). It spins while the player's
/// bike is in the shop's range (MissionTrigger sets isRun on enter and clears it on exit).
/// </summary>
public class RotateMeat : MonoBehaviour
{
    public bool isRun;
    // Degrees a second around the local Y axis.
    public float speed = 90f;
    // How near the player must be to click the item; its mission sets it (WatchAdMission.distanceToPlayer).
    public float distance;

    void Update()
    {
        if (isRun)
        {
            transform.Rotate(0f, speed * Time.deltaTime, 0f);
        }
    }
}
