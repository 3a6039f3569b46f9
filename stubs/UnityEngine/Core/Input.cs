// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: keys and the mouse come from the contract's
// Simulate* extras (set by the player's typed commands or by tests) and are latched once a frame by Engine;
// there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; }

        public Vector2 deltaPosition { get; }

        public TouchPhase phase { get; }
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly bool[] s_MouseSet = new bool[3];
        private static readonly bool[] s_MouseHeld = new bool[3];
        private static readonly bool[] s_MouseDown = new bool[3];
        private static readonly bool[] s_MouseUp = new bool[3];
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        // Contract extra: the key is down during the next frame only.
        public static void SimulateKey(KeyCode key) { s_Pending.Add(key); }

        // Contract extra: the mouse button's state, held until changed.
        public static void SimulateMouse(int button, bool down, Vector3 position)
        {
            s_MouseSet[button] = down;
            mousePosition = position;
        }

        internal static void BeginFrame()
        {
            s_Up = s_Down;
            s_Down = s_Pending;
            s_Pending = new HashSet<KeyCode>();
            for (int b = 0; b < 3; b++)
            {
                s_MouseDown[b] = s_MouseSet[b] && !s_MouseHeld[b];
                s_MouseUp[b] = !s_MouseSet[b] && s_MouseHeld[b];
                s_MouseHeld[b] = s_MouseSet[b];
            }
        }

        internal static void Reset()
        {
            s_Pending = new HashSet<KeyCode>();
            s_Down = new HashSet<KeyCode>();
            s_Up = new HashSet<KeyCode>();
            for (int b = 0; b < 3; b++)
                s_MouseSet[b] = s_MouseHeld[b] = s_MouseDown[b] = s_MouseUp[b] = false;
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }

        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }

        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        // Virtual buttons of Unity's default input settings, on the simulated keys; others are never pressed.
        public static bool GetButtonDown(string buttonName) { return GetKeyDown(ButtonKey(buttonName)); }

        private static KeyCode ButtonKey(string buttonName)
        {
            switch (buttonName)
            {
                case "Cancel": return KeyCode.Escape;
                case "Submit": return KeyCode.Return;
                case "Jump": return KeyCode.Space;
                default: return KeyCode.None;
            }
        }

        // No axis device is simulated (no scroll wheel, no joystick): every axis rests at 0.
        public static float GetAxis(string axisName) { return 0f; }
    }
}
