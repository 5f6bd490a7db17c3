// Stand-in for Unity's engine API (UnityEngine): touch, mouse and key input, set by the host for one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 lastPosition;

        // (host) A touch at a screen point (pixels) for the next frame.
        public static void AddTouch(Vector2 screenPos, TouchPhase phase)
        {
            current.Add(new Touch { position = screenPos, phase = phase, fingerId = current.Count, tapCount = 1 });
            lastPosition = screenPos;
        }

        // (host) A key pressed in the next frame.
        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame() { current.Clear(); keys.Clear(); }
        internal static void Reset() { EndFrame(); lastPosition = Vector3.zero; }

        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static Touch[] touches => current.ToArray();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Here GetKey and GetKeyDown both hold only in the frame a key was pressed, and GetKeyUp
        /// is always false. In Unity, GetKey holds while the key stays down, and GetKeyUp is true
        /// in the frame it is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool anyKeyDown => keys.Count > 0 || GetMouseButtonDown(0);

        // A touch counts as mouse button 0.
        public static bool GetMouseButton(int button) => button == 0 && current.Any(t => t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary);
        public static bool GetMouseButtonDown(int button) => button == 0 && current.Any(t => t.phase == TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => button == 0 && current.Any(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
        public static Vector3 mousePosition => lastPosition;
    }
}
