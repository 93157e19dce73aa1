// Stand-in for UnityEngine.Time, Input, KeyCode, Touch and TouchPhase: time and input move only when the host steps a frame
// or sets them through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(EngineHost.frame * (double)EngineHost.FrameTime);
        public static float deltaTime => EngineHost.FrameTime;
        public static float realtimeSinceStartup => time;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }
}
