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
        /// <summary>
        /// The host clears the keys after every frame, so GetKey is true only in the frame the host
        /// pressed the key, just like GetKeyDown. Unity's GetKey stays true for as long as the key
        /// is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
    }

    public struct Touch
    {
        public int fingerId { get; }
        public TouchPhase phase { get; }
    }

    public enum TouchPhase { Began }

    public enum KeyCode { Escape = 27, A = 97, D = 100, F = 102, R = 114, S = 115 }
}
