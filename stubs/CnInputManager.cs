// Stand-in for the CnControls on-screen joystick asset: an axis holds the value that the joystick
// (the host program, as the device) last set for it, 0 before.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}
