// Stand-in for Input (UnityEngine): keys, axes, mouse and touches set by the host; Down/Up computed per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        // What the host set (current), what this frame sees, and what the previous frame saw.
        static readonly HashSet<KeyCode> s_keysSet = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_keysFrame = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_keysPrev = new HashSet<KeyCode>();
        static readonly bool[] s_mouseSet = new bool[7];
        static bool[] s_mouseFrame = new bool[7];
        static bool[] s_mousePrev = new bool[7];
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Touch[] s_touches = new Touch[0];
        static string[] s_joysticks = new string[0];

        // ---- host side ----------------------------------------------------------------------------

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_keysSet.Add(key); else s_keysSet.Remove(key);
        }

        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        public static void SetMouseButton(int button, bool down)
        {
            if (button >= 0 && button < s_mouseSet.Length) s_mouseSet[button] = down;
        }

        public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }

        public static void SetJoystickNames(params string[] names) { s_joysticks = names ?? new string[0]; }

        internal static void BeginFrame()
        {
            s_keysPrev = s_keysFrame;
            s_keysFrame = new HashSet<KeyCode>(s_keysSet);
            s_mousePrev = s_mouseFrame;
            s_mouseFrame = (bool[])s_mouseSet.Clone();
        }

        internal static void ResetState()
        {
            s_keysSet.Clear();
            s_keysFrame = new HashSet<KeyCode>();
            s_keysPrev = new HashSet<KeyCode>();
            for (int i = 0; i < s_mouseSet.Length; i++) s_mouseSet[i] = false;
            s_mouseFrame = new bool[7];
            s_mousePrev = new bool[7];
            s_axes.Clear();
            s_touches = new Touch[0];
            s_joysticks = new string[0];
            mousePosition = Vector3.zero;
        }

        // ---- game side ----------------------------------------------------------------------------

        public static bool GetKey(KeyCode key) => s_keysFrame.Contains(key);

        /// <summary>
        /// Unity smooths keyboard axes and throws an ArgumentException for an axis name not set up
        /// in its Input Manager, but this stub returns the value the host set, unchanged, and 0 for
        /// an unknown name.
        /// </summary>
        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>
        /// An index outside 0 to 6 gives false here, whereas Unity throws an ArgumentException for
        /// an invalid mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button >= 0 && button < s_mouseFrame.Length && s_mouseFrame[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < s_mouseFrame.Length && s_mouseFrame[button] && !s_mousePrev[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < s_mouseFrame.Length && !s_mouseFrame[button] && s_mousePrev[button];

        /// <summary>Pointer position in pixels (settable by the host).</summary>
        public static Vector3 mousePosition { get; set; }

        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index) => s_touches[index];

        public static string[] GetJoystickNames() => (string[])s_joysticks.Clone();
    }
}
