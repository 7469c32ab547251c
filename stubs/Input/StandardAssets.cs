// Stand-in for Unity Standard Assets: CrossPlatformInputManager answers from the engine's input axes and
// buttons, which the host sets (EngineHost.SetAxis, SetButton). The Vehicles.Car namespace is only imported
// (CarMachineCtrl.cs:2, MotorSkidPath.cs:4), so it holds one internal type that makes it exist.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        // Releases a button held by the on-screen controls, as their button-up does.
        public static void SetButtonUp(string name) { Input.SetKeyName(name, false); }
    }
}

namespace UnityStandardAssets.Vehicles.Car
{
    internal static class NamespaceMarker { }
}
