// Stand-in for Control Freak 2's touch input (ControlFreak2.CF2Input): the device, whose axes,
// mouse button and position the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>Host's part: whether button 0 went down in this frame.</summary>
        public static bool MouseDown;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;
    }
}
