// Stand-in for the Unity engine: Input (no device: no touches, mouse at the origin; keys as the host holds them,
// EngineHost.PressKey/ReleaseKey), Touch, KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
    }

    public class Input
    {
        static readonly Touch[] s_Touches = new Touch[0];
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < s_Touches.Length ? s_Touches[index] : throw new ArgumentException("Index out of bounds.");
        /// <summary>
        /// Always the origin in this stub, unlike Unity, which gives the mouse's current pixel
        /// position.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        // Keys the host holds: key -> the first frame on which it is down.
        static readonly Dictionary<KeyCode, int> s_Keys = new Dictionary<KeyCode, int>();
        /// <summary>
        /// Keys come only from the host; a key pressed now reads as held from the next frame on,
        /// and GetKeyDown is true on that frame only.
        /// </summary>
        internal static void Press(KeyCode key) { if (!s_Keys.ContainsKey(key)) s_Keys[key] = Time.frameCount + 1; }
        internal static void Release(KeyCode key) { s_Keys.Remove(key); }
        public static bool GetKey(KeyCode key) => s_Keys.TryGetValue(key, out int from) && from <= Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => s_Keys.TryGetValue(key, out int from) && from == Time.frameCount;
        /// <summary>
        /// Returns 0 for every name in this stub, where Unity gives the axis's current value and
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
        public static string[] GetJoystickNames() => new string[0];
    }
}
