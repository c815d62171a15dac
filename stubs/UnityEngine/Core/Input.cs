// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not rebuilt here). The host presses and releases keys and
// mouse buttons and moves the mouse (Host.Press/Release/PressMouse/ReleaseMouse/MoveMouse); a press or release shows
// in GetKeyDown/GetKeyUp during the next frame. Mouse buttons are KeyCode.Mouse0 + button, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, D = 100, E = 101, F = 102, I = 105, Q = 113, R = 114, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new(), down = new(), up = new(), pressed = new(), released = new();

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        /// <summary>-1, 0 or 1 from A/D and the left/right arrows ("Horizontal") or S/W and down/up ("Vertical").</summary>
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow),
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup."),
        };

        static float Axis(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;

        internal static void Press(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key)) released.Add(key);
        }

        internal static void Latch()
        {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            up.Clear(); up.UnionWith(released); released.Clear();
        }

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
