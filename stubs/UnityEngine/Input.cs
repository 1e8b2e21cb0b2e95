// Stand-in for the Unity engine's Input and KeyCode: keys and mouse fed by EngineHost.PressKey/SetMouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> pending = new(), down = new();
        internal static bool held, now, before;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is simulated here, so buttons 1 and 2 always read false, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && now;
        public static bool GetMouseButtonDown(int button) => button == 0 && now && !before;
        public static bool GetMouseButtonUp(int button) => button == 0 && !now && before;

        internal static void NextFrame()
        {
            down = pending;
            pending = new();
            before = now;
            now = held;
        }

        internal static void Reset()
        {
            pending.Clear(); down.Clear();
            held = now = before = false;
            mousePosition = default;
        }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119 }
}
