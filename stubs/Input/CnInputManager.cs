// Stand-in for CnControls' input manager: its axes (the touch pad's "TX" and "TY", CameraTouchCtrl.cs:58-60)
// are the engine's input axes, which the host sets (EngineHost.SetAxis).
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
    }
}
