// Stand-ins for the Realistic Motorcycle Controller's parts that the game touches: the scene's skidmark
// manager (it registers itself as SkidmarkManager when it wakes and keeps the mark width; it draws no
// marks), the per-wheel skidmark component (only found, MotorDriverAnimator.cs:598) and the police lights
// (only removed, PartyBus.cs:138).
using UnityEngine;

public class RMCSkidmarks : MonoBehaviour
{
    public static RMCSkidmarks SkidmarkManager;
    public float markWidth;

    void Awake() { SkidmarkManager = this; }
}

public class RMCWheelSkidmarks : MonoBehaviour { }

public class RMCPoliceLights : MonoBehaviour { }
