using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The garage's unlock panel. Here so far: the static helpers that switch objects on and off.
/// </summary>
public class UnlockTypePanel : MonoBehaviour
{
    // The unlock panel itself (the members Garage and GarageUnlockCheck use, e.g. CoinUnlockAvailable,
    // WatchUnlockAvailable) comes with the garage.

    public static void ToggleOjectActive(GameObject obj, bool active)
    {
        if (obj != null)
            obj.SetActive(active);
    }

    public static void ToggleOjectActive(List<GameObject> objs, bool active)
    {
        foreach (GameObject obj in objs)
            ToggleOjectActive(obj, active);
    }

    public static void ToggleOjectActive<T>(T component, bool active) where T : Component
    {
        if (component != null)
            ToggleOjectActive(component.gameObject, active);
    }
}
