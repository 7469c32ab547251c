using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's clock. scale sets the time scale the game asks for; while any requester holds a
/// FreezeTime (until its UnFreezeTime) time stands still, and then the asked scale comes back.
/// scale reads the time scale in force.
/// </summary>
public static class TimeManager
{
    private static float askedScale = 1f;
    private static List<GameObject> freezers = new List<GameObject>();

    public static float scale
    {
        get { return Time.timeScale; }
        set
        {
            askedScale = value;
            Apply();
        }
    }

    public static void FreezeTime(GameObject requester)
    {
        if (!freezers.Contains(requester))
            freezers.Add(requester);
        Apply();
    }

    public static void UnFreezeTime(GameObject requester)
    {
        freezers.Remove(requester);
        Apply();
    }

    private static void Apply()
    {
        Time.timeScale = freezers.Count > 0 ? 0f : askedScale;
    }
}
