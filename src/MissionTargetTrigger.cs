/*
 * Takes a destination out of MissionControlCenter's target list while the bike's CarMainTrigger
 * collider is inside it, and puts it back on exit, except during level send-missions.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionTargetTrigger : MonoBehaviour
{
    public MissionTargetNode target;
    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!CarParkGameRule.instanse.hasLevelSendMissions && collider.name == "CarMainTrigger")
        {
            MissionControlCenter.single.missionTargetList.Remove(target);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (!CarParkGameRule.instanse.hasLevelSendMissions && collider.name == "CarMainTrigger")
        {
            // List.Add accepts duplicates, so each enter must pair with an exit to keep one entry.
            MissionControlCenter.single.missionTargetList.Add(target);
        }
    }
}
